/*
 * Enemy script: a countdown spawns a copy of its Bullet object at its own position once a second.
 * A player-bullet contact costs hp while CommonScript.CheckEnemyHit accepts the enemy's position,
 * and the object is destroyed at zero hp or below.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	private const float SHOT_SPAN = 1.0f;	// 1秒間に１回弾発射

	public GameObject Bullet;
	public int hp = 100;

	private float fShotTime;

	void Update () {
		fShotTime -= Time.deltaTime;
		// fShotTime starts at 0 and drops below it on the first frame in which time passes, so the
		// first shot comes at once.
		if( fShotTime < 0.0f ) {
			Instantiate( Bullet, transform.position, Quaternion.Euler( 0,0,0 ) );
			fShotTime = SHOT_SPAN;
		}
	}

	void OnTriggerEnter2D(Collider2D c) {
		string sLayerName = LayerMask.LayerToName( c.gameObject.layer );
		if( sLayerName == "BulletPlayer" && CommonScript.CheckEnemyHit( transform.position ) ) {
			Bullet_thiko_normal normal = c.gameObject.GetComponent<Bullet_thiko_normal>();
			Bullet_thiko_lazer lazer = c.gameObject.GetComponent<Bullet_thiko_lazer>();
			if( normal ) {
				hp -= normal.attack;
				//弾を消す
				Destroy( c.gameObject );
			}
			else if( lazer ) {
				hp -= lazer.attack;
			}

			if( hp <= 0 ) {
				Destroy( gameObject );
			}
		}
	}
}
