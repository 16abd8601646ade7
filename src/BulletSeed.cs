/*
 * Controls a seed that grows and absorbs any enemy or player bullet touching it. After 10 seconds
 * it spawns FlowerCtl at its position and destroys its children and itself. Its displayed scale
 * combines a time-driven base_scale with the count of absorbed bullets.
 */
using UnityEngine;
using System;
using System.Collections;

public class BulletSeed : MonoBehaviour {

	public GameObject FlowerCtl;
	public GameObject Sprite;

	private float base_scale = 0.5f;
	private Vector2 set_pos;
	private int absorb_bullet_num;
	private bool bPlayerHit;
	private float set_speed;
	private bool bBlankFlag;
	private int nBlankCnt;

	void Awake() { 
	}

	// Use this for initialization
	void Start () {

		print( "make seed" );

		transform.localScale = new Vector3( base_scale, base_scale, base_scale );
		
		// This timer starts once, in Start, so the seed lasts 10 s no matter how many bullets it
		// absorbs.
		StartCoroutine(DelayMethod(10.0f, () => {
			Instantiate( FlowerCtl, transform.position, Quaternion.Euler( 0, 0, 0 ) );
			print( "destroy seed" );
			foreach(Transform childTransform in transform){
				Destroy(childTransform.gameObject);
			}
			
			Destroy (gameObject);
		}));
	}
	
	// Update is called once per frame
	void Update () {

		//生成後徐々に拡大
		if (base_scale < 2.0f) {
			// A new delayed increment is queued on every frame while base_scale is below 2.0.
			// Increments still pending when it crosses 2.0 still apply, so base_scale can end a
			// little above 2.0.
			StartCoroutine( DelayMethod(0.05f, () => { 
				base_scale += 0.1f;
			}));
		}
		
		//吸収した弾数によって表示サイズ大きく
		float fvalue = base_scale + (2.5f * (absorb_bullet_num / 300.0f));
		// Example: base_scale 2.0 with 120 absorbed bullets gives 2.0 + 2.5 × 0.4 = 3.0. The
		// result is capped at 4.5.
		if (fvalue > 4.5f) {//max4.5倍
			fvalue = 4.5f;
		}
		transform.localScale = new Vector3(fvalue, fvalue, fvalue);
		
		if (bBlankFlag == false) {
			StartCoroutine( DelayMethod(0.05f, () => {
				nBlankCnt++;
				// nBlankCnt rises about every 0.05 s. While nBlankCnt × 0.05 is under 7 (counts up
				// to 139) and the count is even, the sprite colour is set to white.
				if( (7.0f > (nBlankCnt*0.05f)) && ((nBlankCnt % 2)==0) ) {
					Color newColor1 = new Color(1.0f,1.0f,1.0f);
					Sprite.GetComponent<SpriteRenderer>().color = newColor1;
				}
				bBlankFlag = false;
			} ) );
			bBlankFlag = true;
		}
	}

	void OnTriggerEnter2D(Collider2D c) {
		string sLayerName = LayerMask.LayerToName( c.gameObject.layer );
		if( (sLayerName=="BulletEnemy") || (sLayerName=="BulletPlayer") ) {
			Destroy (c.gameObject);
			absorb_bullet_num++;
		}
	}
	
	IEnumerator DelayMethod(float waitTime, Action action) {
		yield return new WaitForSeconds(waitTime);
		action();
	}
}
