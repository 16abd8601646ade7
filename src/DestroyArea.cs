using UnityEngine;

public class DestroyArea : MonoBehaviour {

	/// <summary>
	/// Destroys whatever leaves this trigger, whatever its layer or tag.
	/// </summary>
	private void OnTriggerExit2D(Collider2D c) {
		Destroy (c.gameObject);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
