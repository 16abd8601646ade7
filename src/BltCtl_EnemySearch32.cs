/*
 * Fires one enemy bullet in a fixed direction taken from the SetAngle field, not toward the
 * player, and destroys itself on the next Update. The angle is snapped to 10-degree steps and
 * measured counterclockwise from +x.
 */
using UnityEngine;

public class BltCtl_EnemySearch32 : MonoBehaviour {

	public GameObject Bullet;
	public float SetAngle;

	private bool bDelete;

	void Awake () {
		//弾発射条件を満たしていない場合は、削除する。
		if( CommonScript.CheckShot( transform.position ) == false ) {
			Destroy( gameObject );
		}
	}

	// Use this for initialization
	void Start () {
		
		//あえてゲーム画面は'scan_block'間隔で発射位置の角度を変えることにする
		//これに伴い他オブジェとの軋轢が想定されるが、オブジェ側で調整することでうまくいくようにはしていくつもり。
		//つまりゲーム的に作りやすくする。
		int iScanBlock = 10;
		// The int cast truncates toward zero: SetAngle 47.5 gives (int)4.75 = 4, so 40 degrees,
		// and -47.5 gives -4, so -40. An angle of 270 points straight down.
		int iCalcAngle = ( (int)(SetAngle/iScanBlock)*iScanBlock );
		GameObject MakeBullet;
		MakeBullet = Instantiate( Bullet, transform.position, Quaternion.Euler( 0,0,0 ) ) as GameObject;
		//今回はあえて直滑降とした。
		float bullet_speed = MakeBullet.transform.GetComponent<Bullet_enemy_normal>().speed;
		Vector2 CalcSpeed;
		CalcSpeed.x = Mathf.Cos( Mathf.Deg2Rad*iCalcAngle ) * bullet_speed;
		CalcSpeed.y = Mathf.Sin( Mathf.Deg2Rad*iCalcAngle ) * bullet_speed;
		MakeBullet.transform.GetComponent<Rigidbody2D>().velocity = CalcSpeed;
		
		bDelete = true;
	}
	
	// Update is called once per frame
	void Update () {
		if( bDelete == true ) {
			Destroy( gameObject );
		}
	}
}
