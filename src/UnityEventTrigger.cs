/*
 * Forwards Unity mouse callbacks to inspector events. A press sets state_flg and a release clears
 * it. Hold fires on every frame the cursor is over the object while pressed. Exit fires only when
 * leaving during a press, and it clears the flag, which stops Hold.
 */
using UnityEngine;
using System.Xml.Serialization;

public class UnityEventTrigger : MonoBehaviour {
	
	[SerializeField]
	private UnityEngine.Events.UnityEvent On_Press;
	
	[SerializeField]
	private UnityEngine.Events.UnityEvent On_Release;
	
	[SerializeField]
	private UnityEngine.Events.UnityEvent On_Hold;
	
	[SerializeField]
	private UnityEngine.Events.UnityEvent On_Exit;
	
	private bool state_flg;
	
	private void OnMouseDown() {
		if(!state_flg)
		{
			state_flg = true;
		}
		On_Press.Invoke();
	}
	
	private void OnMouseUp() {
		if(state_flg)
		{
			state_flg = false;
		}
		On_Release.Invoke();
	}
	
	private void OnMouseOver() {
		// OnMouseOver runs each frame, so On_Hold can fire many times per press.
		if(state_flg){
			On_Hold.Invoke();
		}
	}
	
	private void OnMouseExit() {
		if(state_flg)
		{
			state_flg = false;
			On_Exit.Invoke();
		}
	}
}
