/*
 * Player script: while Shot is held, it spawns its Bullet at the player's position at most every
 * 0.1 s. An enemy-bullet contact takes one hp from the GameController unless invincibility is on,
 * either timed or forever. ResetPlayerObj puts the player back where Start found it and ends both
 * kinds of invincibility.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	private const float SHOT_SPAN = 0.1f;	// 0.1秒間に１回弾丸発射

	public GameObject Bullet;

	private GameController GameCtrl;
	private Vector3 StartPosVec3;		// ステージに置かれた位置
	private float fInvincibleTime;		// 無敵の残り時間
	private bool bInvincibleForever;	// ずっと無敵
	private float fShotTime;

	void Start () {
		GameCtrl = CommonScript.GetGameController();
		StartPosVec3 = transform.position;
	}

	void Update () {
		fInvincibleTime -= Time.deltaTime;

		fShotTime -= Time.deltaTime;
		// The timer keeps falling while Shot is released, so a fresh press fires on that same
		// frame.
		if( Input.GetButton( "Shot" ) && fShotTime < 0.0f ) {
			Instantiate( Bullet, transform.position, Quaternion.Euler( 0,0,0 ) );
			fShotTime = SHOT_SPAN;
		}
	}

	void OnTriggerEnter2D(Collider2D c) {
		string sLayerName = LayerMask.LayerToName( c.gameObject.layer );
		if( sLayerName == "BulletEnemy" && GetInvincibleState() == false ) {
			GameCtrl.SubPlayerHp( 1 );
			//弾を消す
			Destroy( c.gameObject );
		}
	}

	public void EnableInvincible( float fTime ) {
		fInvincibleTime = fTime;
	}

	public void EnableInvincibleForever() {
		bInvincibleForever = true;
	}

	public void DisableForceInvincible() {
		bInvincibleForever = false;
	}

	public bool GetInvincibleState() {
		// fInvincibleTime keeps falling below zero after it runs out, which still reads as not
		// invincible.
		return( bInvincibleForever || fInvincibleTime > 0.0f );
	}

	public bool CheckPlayerEnableState() {
		return( GameCtrl.GetPlayerHp() > 0 );
	}

	public void ResetPlayerObj() {
		transform.position = StartPosVec3;
		fInvincibleTime = 0.0f;
		bInvincibleForever = false;
	}
}
