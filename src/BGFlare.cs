/*
 * Gives a background flare a random drift, size and transparency, and bounces it off boundary
 * colliders by flipping one velocity component. Only the object named exactly "BGFlare" spawns
 * extra copies, so the clones do not spawn more.
 */
using UnityEngine;

public class BGFlare : MonoBehaviour
{
	private Rigidbody2D rb;
	private SpriteRenderer sr;

	// Use this for initialization
	void Start ()
	{
		rb = GetComponent<Rigidbody2D>();
		sr = GetComponent<SpriteRenderer>();
		rb.velocity = new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f));
		var size = Random.Range(0.3f, 0.7f);
		transform.localScale = new Vector2(size, size);
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, Random.Range(0.2f, 0.7f));
		// Unity names copies "BGFlare(Clone)", so this test stops clones from multiplying. The
		// loop bound is re-rolled each pass, so the copy count varies.
		if(name == "BGFlare")
		{
			for(int i = 0; i < Random.Range(5, 8); i ++)
			{
				var item =  Instantiate(gameObject, new Vector2(Random.Range(-3.5f, 3.5f), Random.Range(-6f, 6f)), Quaternion.identity);
				item.transform.parent = transform.parent;
			}
		}
	}

	private void OnCollisionEnter2D(Collision2D col)
	{
		if(col.collider.name == "FlareBoundariesH")
			rb.velocity = new Vector2(-rb.velocity.x, rb.velocity.y);
		if(col.collider.name == "FlareBoundariesV")
			rb.velocity = new Vector2(rb.velocity.x, -rb.velocity.y);
	}
}
