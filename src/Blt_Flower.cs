/*
 * Drives a flower-shaped bullet: it grows in three timed steps, drifts for 10 seconds and is
 * destroyed. Each enemy bullet that touches it is removed and may drop Item, and it breaks on the
 * third such hit. Its sprite child gets a random tint in Start.
 */
using UnityEngine;

public class Blt_Flower : MonoBehaviour {

	private const float BLT_FLOWER_DELETE_TIME = 10.0f;

	enum eBLT_FLOWER_STATE {
		FIRST,
		MOVE,
	}

	enum eBLT_FLOWER_SCALE {
		SMALL,
		MIDDLE,
		BIG,
	}

	public GameObject Item;
	public float speed = 4.0f;
	
	private int iHp = 2;
	private float fActionTime;
	private eBLT_FLOWER_STATE eState;
	private eBLT_FLOWER_SCALE eScale;

	// Use this for initialization
	void Start () {
		foreach( Transform childTransform in transform ) {
			if( childTransform.name == "BulletFlowerSprite" ) {
				print( ("color="+childTransform.gameObject.GetComponent<SpriteRenderer>().color) );
				// Red is fixed at full, green and blue each fall between 0.3 and 1.0, and alpha is
				// 0.7. Only the first child named BulletFlowerSprite is tinted.
				Color NewColor = new Color( 1.0f, Random.Range( 0.3f, 1.0f), Random.Range( 0.3f, 1.0f ), 0.7f );
				childTransform.gameObject.GetComponent<SpriteRenderer>().color = NewColor;
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( eState == eBLT_FLOWER_STATE.FIRST ) {
			fActionTime += Time.deltaTime;
			// Only one scale step can advance per frame. Until 0.1 s has passed the prefab's own
			// scale stays, then it becomes 0.2, then 0.5 after 0.2 s, then a random size from 0.8
			// to 1.2 after 0.3 s. After that the timer is reset for the MOVE phase.
			switch( eScale ) {
			case eBLT_FLOWER_SCALE.SMALL :
				if( fActionTime > 0.1f ) {
					transform.localScale = new Vector3( 0.2f, 0.2f );
					eScale = eBLT_FLOWER_SCALE.MIDDLE;
				}
				break;
			case eBLT_FLOWER_SCALE.MIDDLE :
				if( fActionTime > 0.2f ) {
					transform.localScale = new Vector3( 0.5f, 0.5f );
					eScale = eBLT_FLOWER_SCALE.BIG;
				}
				break;
			case eBLT_FLOWER_SCALE.BIG :
				if( fActionTime > 0.3f ) {
					float fRandScale = Random.Range( 0.8f, 1.2f );
					transform.localScale = new Vector3( fRandScale, fRandScale );
					fActionTime = 0.0f;
					eState = eBLT_FLOWER_STATE.MOVE;
				}
				break;
			}
		} else if( eState == eBLT_FLOWER_STATE.MOVE ) {
			fActionTime += Time.deltaTime;
			// The timer counts again from zero in MOVE, so the total life is about 0.3 s of growth
			// plus 10 s.
			if( fActionTime > BLT_FLOWER_DELETE_TIME ) {
				Destroy( gameObject );
			}
		}
	}

	void OnTriggerEnter2D(Collider2D c) {
		string sLayerName = LayerMask.LayerToName( c.gameObject.layer );
		if( sLayerName == "BulletEnemy" ) {
			//花粉射出
			if( Item ) {
				Instantiate( Item, transform.position, Quaternion.Euler( 0,0,0 ) );
			}
			//弾を消す
			Destroy( c.gameObject );
			//生命力をが無くなったら消す
			iHp--;
			// iHp starts at 2 and drops once per enemy-bullet hit: 1, then 0, then -1. The flower
			// is destroyed only on the third hit.
			if( iHp < 0 ) {
				Destroy( gameObject );
			}
		} else if( sLayerName == "Enemy" ) {
			//do nothing 
		}
	}
}
