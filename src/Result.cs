/*
 * Shows or hides all direct children of its object together, by the given state.
 */
using UnityEngine;

public class Result : MonoBehaviour {

	public enum eRESULT_STATE {
		CLOSE = 0,
		VIEW
	}

	// VIEWで子を表示、CLOSEで非表示
	public void SetResultState( eRESULT_STATE eState ) {
		foreach(Transform child in transform){
			child.gameObject.SetActive( eState == eRESULT_STATE.VIEW );
		}
	}
}
