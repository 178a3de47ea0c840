/*
 * Keeps this object at a fixed offset from a target on each enabled axis, with the offset measured
 * once at Start. If no target is set, it uses the Player-tagged object. StopFollowing parks the
 * target so LateUpdate does nothing, and StartFollowing brings it back.
 */
using DG.Tweening;
using UnityEngine;

public class Follower : MonoBehaviour
{
    Transform _tempTarget;
    [SerializeField] Transform target;

    Vector3 offset;

    [Header("Follow Axis")]
    [SerializeField] bool x = true;
    [SerializeField] bool y = true;
    [SerializeField] bool z = true;

    void Start()
    {
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }
        _tempTarget = target;
        // Example: at (0,0,-10) with the target at (2,1,0), the offset is (-2,-1,-10); with z off,
        // this object's z stays where it is.
        offset = transform.position - target.position;
    }

    void LateUpdate()
    {
        if (target == null)
            return;
        if(x && y && z)
        {
            transform.position = target.position + offset;
        }
        if (x)
        {
            transform.position = new Vector3(target.position.x + offset.x, transform.position.y, transform.position.z);
        }
        if (y)
        {
            transform.position = new Vector3(transform.position.x, target.position.y + offset.y, transform.position.z);
        }
        if (z)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, target.position.z + offset.z);
        }
    }

    public void StopFollowing()
    {
        _tempTarget = target;
        target = null;
    }

    public void StartFollowing()
    {
        if (_tempTarget != null)
        {
            target = _tempTarget;
        }
    }
}
