// Stand-in for Unity's UI (Image, Button), its events and its EventSystem: nothing is drawn; the EventSystem
// moves the selection with "Vertical" and clicks the selected Button with "Submit", as Unity's input module does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0, T1>( T0 arg0, T1 arg1 );

	public class UnityEvent
	{
		private List<UnityAction> calls = new List<UnityAction>();

		public void AddListener( UnityAction call ) => calls.Add( call );

		public void Invoke() {
			foreach( UnityAction call in calls.ToArray() ) {
				call();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();

		public void Select() => EventSystem.current.SetSelectedGameObject( gameObject );
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;

		private GameObject selected;
		private float prevVertical;
		private bool prevSubmit;

		void Awake() {
			current = this;
		}

		public void SetSelectedGameObject( GameObject selected ) => this.selected = selected;

		void Update() {
			float vertical = Input.GetAxisRaw( "Vertical" );
			bool submit = Input.GetButton( "Submit" );
			if( selected && selected.activeInHierarchy ) {
				if( prevVertical == 0f && vertical != 0f && selected.transform.parent != null ) {
					// Steps to the previous or next active Button sibling in child order, once per
					// press, unlike Unity, which navigates by position and repeats while the input
					// is held.
					List<GameObject> buttons = selected.transform.parent.children.Select( t => t.gameObject ).Where( o => o.activeInHierarchy && o.GetComponent<UI.Button>() ).ToList();
					int next = buttons.IndexOf( selected ) + ( vertical > 0f ? -1 : 1 );
					if( 0 <= next && next < buttons.Count ) {
						selected = buttons[next];
					}
				}
				if( submit && !prevSubmit ) {
					selected.GetComponent<UI.Button>()?.onClick.Invoke();
				}
			}
			prevVertical = vertical;
			prevSubmit = submit;
		}
	}
}
