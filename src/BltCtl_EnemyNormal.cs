/*
 * Fires one enemy bullet along the spawner's downward axis, then destroys itself on the first
 * Update; Awake discards it early when CheckShot rejects its position.
 */
using UnityEngine;

public class BltCtl_EnemyNormal : MonoBehaviour {
	
	public GameObject Bullet;
	
	private bool bDelete;
	
	void Awake () {
		//弾発射条件を満たしていない場合は、削除する。
		if( CommonScript.CheckShot( transform.position ) == false ) {
			Destroy( gameObject );
		}
	}
	
	// Use this for initialization
	void Start () {
		
		GameObject MakeBullet = Instantiate( Bullet, transform.position, Quaternion.Euler( 0,0,0 ) ) as GameObject;
		float bullet_speed = MakeBullet.transform.GetComponent<Bullet_enemy_normal>().speed;
		// Negating transform.up sends the bullet opposite to the spawner's up axis, at the speed
		// set on the bullet prefab.
		MakeBullet.transform.GetComponent<Rigidbody2D>().velocity = ((-1.0f) * transform.up.normalized * bullet_speed);
		
		bDelete = true;
	}
	
	// Update is called once per frame
	void Update () {
		if( bDelete == true ) {
			Destroy( gameObject );
		}
	}
}
