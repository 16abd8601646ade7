/*
 * Emits bursts of ten bullets in random directions, each burst 0.1 s after it is scheduled, and
 * destroys itself after the fifth burst. bShotFlag lets only one delayed burst be pending at a
 * time.
 */
using UnityEngine;
using System.Collections;

public class BltCtl_SeedFlower : MonoBehaviour {
	
	private const int SEEDFLOWER_BULLET_NUM = 10;
	
	private const int SEEDFLOWER_SHOTCNT_MAX = 5;
	private const float SEEDFLOWER_SHOT_SPAN = 0.1f;	//0.1秒間に１回弾丸発射
	
	public GameObject Bullet;
	
	private bool bDelete;
	private bool bShotFlag;
	private int iShotCnt;

	// Use this for initialization
	void Awake () {
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		int i;
		
		GameObject MakeBullet;
		float speed = 0.0f;
		int SetAngle = 0;
		
		if( bShotFlag == false ) {
			// The flag is cleared inside the delayed callback, so the next burst is scheduled on
			// the following Update. Bursts are therefore 0.1 s plus about a frame apart.
			StartCoroutine(DelayMethod(SEEDFLOWER_SHOT_SPAN, () => {
				
				for( i=0; i<SEEDFLOWER_BULLET_NUM; i++ ) {
					MakeBullet = Instantiate( Bullet, transform.position, Quaternion.Euler( 0,0,0 ) ) as GameObject;
					speed = MakeBullet.transform.GetComponent<Blt_Flower>().speed;
					// The int overload excludes 360, so angles are whole degrees from 0 to 359.
					SetAngle = Random.Range( 0, 360 );
					Vector2 CalcSpeed;
					CalcSpeed.x = Mathf.Cos( Mathf.Deg2Rad*SetAngle ) * speed;
					CalcSpeed.y = Mathf.Sin( Mathf.Deg2Rad*SetAngle ) * speed;
					MakeBullet.transform.GetComponent<Rigidbody2D>().velocity = CalcSpeed;
				}
				
				iShotCnt++;
				if( iShotCnt >= SEEDFLOWER_SHOTCNT_MAX ) {
					// Destroy takes effect at the end of the frame, so the lines after it in the
					// callback still run.
					Destroy( gameObject );
				}
				bShotFlag = false;
				
			}));
			bShotFlag = true;
		}
	}
	
	IEnumerator DelayMethod(float waitTime, System.Action action) {
		yield return new WaitForSeconds(waitTime);
		action();
	}
}
