/*
 * Fires rings of eight bullets at the player position recorded in Start, one ring every 0.25 s
 * after an initial 0.25 s wait, then destroys itself. Awake removes it when CheckShot rejects its
 * position.
 */
using UnityEngine;

public class BltCtl_Kukuru8way : MonoBehaviour {

	private const float SHOT_SPAN = 0.25f;
	private const int SHOT_MAX_NUM = 4;
	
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
			PlayerPosVec3 = tmpPlayerObj[0].transform.position;
		}

		//生成後少し待ち弾発射
		fShotTime = SHOT_SPAN;
	}
	
	// Update is called once per frame
	void Update () {
		fShotTime -= Time.deltaTime;
		if( fShotTime < 0.0f ) {

			GameObject MakeBullet;
			float bullet_speed = 0;
			int iShotDeg = 0;
			for( int i=0; i<8; ++i ) {
				iShotDeg = (i*45);
				MakeBullet = Instantiate( Bullet, transform.position, Quaternion.Euler( 0,0,0 ) ) as GameObject;
				bullet_speed = MakeBullet.transform.GetComponent<BulletTornado>().speed;
				// (iShotDeg/45) is integer division that gives back i, so the offsets run from
				// 157.5 down to -157.5 in 45-degree steps. They spread around the player
				// direction, leaving no bullet aimed straight at the player.
				MakeBullet.GetComponent<Rigidbody2D>().velocity = CommonScript.GetSearchVelocity( MakeBullet.transform.position, PlayerPosVec3, bullet_speed, (157.5f-((iShotDeg/45)*45.0f)) );
			}
			
			fShotTime = SHOT_SPAN;
			iShotCnt += 1;
			// The check is strictly greater than 4, so the flag is set after the fifth ring.
			if( iShotCnt > SHOT_MAX_NUM ) {
				bDelete = true;
			}
		}
		
		if( bDelete == true ) {
			Destroy( gameObject );
		}
	}
}
