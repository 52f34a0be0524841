/*
 * Forwards this object's 2D trigger entries to listeners: OnTriggerEnter2D invokes the serialized
 * triggerEntered UnityEvent with this GameObject and the entering collider, then raises the static
 * Triggered event with this component.
 */
using UnityEngine;
using UnityEngine.Events;

public class RemoteTrigger : MonoBehaviour {
	public delegate void OnTriggered (RemoteTrigger e);

	[System.Serializable]
	public class TriggerEnteredEvent : UnityEvent<GameObject,Collider2D> { }

	public TriggerEnteredEvent triggerEntered;

	public static event OnTriggered Triggered;

	public void AddListener (UnityAction<GameObject,Collider2D> method) {
		triggerEntered.AddListener (method);
	}


	public void RemoveListener (UnityAction<GameObject,Collider2D> method) {
		triggerEntered.RemoveListener (method);
	}

	public void TriggerEntered (GameObject gameObject, Collider2D collider) {
		triggerEntered.Invoke (gameObject, collider);
	}


	private void OnTriggerEnter2D (Collider2D otherCollider) {
		TriggerEntered (gameObject, otherCollider);
		// Skipped when nothing has subscribed, because invoking a null delegate throws.
		if (Triggered != null) {
			Triggered (this);
		}
	}
}
