/*
 * Fires five pairs of bullets, 0.2 s apart, toward the player position recorded in Start. Each
 * pair spawns on either side of the spawner, offset from the player direction, and then the
 * spawner destroys itself. Awake discards it early when CheckShot rejects its position.
 */
using UnityEngine;

public class BltCtl_Kukuru2wayStraight : MonoBehaviour {

	private const float SHOT_SPAN = 0.2f;
	private const int SHOT_MAX_NUM = 5;
	
	public GameObject Bullet;
	
	private float fShotTime;
	private int iShotCnt;
	private bool bDelete;
	private Vector3 PlayerPosVec3;

	void Awake () {
		//弾発射条件を満たしていない場合は、削除する。
		if( CommonScript.CheckShot( transform.position ) == false ) {
			Destroy( gameObject );
		}
	}
	
	// Use this for initialization
	void Start () {
		GameObject[] tmpPlayerObj = CommonScript.GetPlayerObject();
		if( tmpPlayerObj.Length > 0 ) {
			// The target is captured once here and never updated, so later volleys aim at where
			// the player was. With no player it stays at the default zero vector.
			PlayerPosVec3 = tmpPlayerObj[0].transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () {

		fShotTime -= Time.deltaTime;
		// fShotTime starts at 0, so the first pair fires on the first Update; after that it is
		// reset to SHOT_SPAN.
		if( fShotTime < 0.0f ) {

			GameObject[] MakeBullet = new GameObject[2];
			float bullet_speed = 0;
			Vector3 MakeBltPos = new Vector3();
			
			//基準となる角度（プレイヤーへの向き）

			Vector3 localTargetPos = PlayerPosVec3 - transform.position;
			// Atan2 gives the player direction in radians. The two spawn points sit SHOT_SPAN
			// (0.2) units away, rotated by plus and minus the same fixed radian offset.
			float fBaseAngle = Mathf.Atan2( localTargetPos.y, localTargetPos.x );

			//弾その１
			float fMvCos0 = SHOT_SPAN * Mathf.Cos( fBaseAngle + 0.8726647f );
			float fMvSin0 = SHOT_SPAN * Mathf.Sin( fBaseAngle + 0.8726647f );
			float fMvCos1 = SHOT_SPAN * Mathf.Cos( fBaseAngle - 0.8726647f );
			float fMvSin1 = SHOT_SPAN * Mathf.Sin( fBaseAngle - 0.8726647f );

			MakeBltPos = new Vector3( transform.position.x + fMvCos0, transform.position.y + fMvSin0 );
			MakeBullet[0] = Instantiate( Bullet, MakeBltPos, Quaternion.Euler( 0,0,0 ) ) as GameObject;
			bullet_speed = MakeBullet[0].transform.GetComponent<BulletTornado>().speed;
			// Velocity is computed from the spawner's position, not from the bullet's spawn point,
			// so both bullets of a pair get the same velocity and travel side by side.
			MakeBullet[0].GetComponent<Rigidbody2D>().velocity = CommonScript.GetSearchVelocity( transform.position, PlayerPosVec3, bullet_speed, 0.0f );

			MakeBltPos = new Vector3( transform.position.x + fMvCos1, transform.position.y + fMvSin1 );
			MakeBullet[1] = Instantiate( Bullet, MakeBltPos, Quaternion.Euler( 0,0,0 ) ) as GameObject;
			bullet_speed = MakeBullet[1].transform.GetComponent<BulletTornado>().speed;
			MakeBullet[1].GetComponent<Rigidbody2D>().velocity = CommonScript.GetSearchVelocity( transform.position, PlayerPosVec3, bullet_speed, 0.0f );

			iShotCnt += 1;
			// After the fifth pair, iShotCnt is 5, the timer is left alone, and the object is
			// destroyed in this same Update.
			if( iShotCnt >= SHOT_MAX_NUM ) {
				bDelete = true;
			} else {
				fShotTime = SHOT_SPAN;
			}
		}

		if( bDelete == true ) {
			Destroy( gameObject );
		}
	}
}
