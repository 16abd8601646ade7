/*
 * Keeps the laser 1.9 units above the player each frame for 300 frames, then destroys its children
 * and itself. It plays a start sound on creation and a second sound 60 frames in.
 */
using UnityEngine;

public class Bullet_thiko_lazer : MonoBehaviour {

	public int attack = 10;
	private AudioSource StartSound;
	private AudioSource AfterSound;
	private int move_cnt;


	// Use this for initialization
	void Start () {
		move_cnt = 300;
		AudioSource[] audios = GetComponents<AudioSource>();
		// Needs at least two AudioSource components: index 1 is the start sound and index 0 the
		// later one.
		StartSound = audios[1];
		StartSound.PlayOneShot(StartSound.clip);

		//発射後60frm時点
		AfterSound = audios[0];
	}
	
	// Update is called once per frame
	void Update () {

		GameObject[] PlayerObj = CommonScript.GetPlayerObject();
		if (PlayerObj.Length > 0) {
			transform.position = PlayerObj[0].transform.position;
			Vector2 tmpvec2 = transform.position;
			tmpvec2.y += 1.9f;
			transform.position = tmpvec2;
		}
		move_cnt--;
		// Lifetime is counted in frames, not seconds, so its real duration depends on the frame
		// rate. With no player present, the laser stays where it is.
		if (move_cnt == 240) {
			AfterSound.PlayOneShot(AfterSound.clip);
		}
		if (move_cnt <= 0) {
			print ("destroy lazer");

			foreach(Transform childTransform in transform){
				Destroy(childTransform.gameObject);
			}
			
			Destroy (gameObject);
		}
	}
}
