using UnityEngine;

public class Bullet_thiko_normal : MonoBehaviour {
	
	public float speed = 10.0f;
	public int attack = 50;

	// Use this for initialization
	void Start () {
		GetComponent<Rigidbody2D>().velocity = transform.up.normalized * speed;     
		// Lifetime 0.75 s, so the range is about 10 * 0.75 = 7.5 units.
		Destroy (gameObject,0.75f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
