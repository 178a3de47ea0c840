/*
 * Draws a trail by appending the object's position to a LineRenderer whenever it has moved at
 * least 0.1 units since the last point.
 */
using UnityEngine;

public class KnobTrail : MonoBehaviour
{
    Vector3 lastPos;
    [SerializeField] LineRenderer rend;

    void Update()
    {
        if (Vector3.Distance(lastPos, transform.position) >= 0.1f)
        {
            rend.positionCount++;
            rend.SetPosition(rend.positionCount - 1, transform.position);
            lastPos = transform.position;
        }
    }

    public void StopFollowing()
    {
        GetComponent<Follower>().enabled = false;
    }
}
