/*
 * Deactivates the object a set number of seconds after each time it is enabled, rather than
 * destroying it.
 */
using UnityEngine;
using System.Collections;

public class BrokenObject : MonoBehaviour
{
	[SerializeField] private float secondsUntilDestroy = 1f;

	private void OnEnable()
	{
		StartCoroutine(Deactivate());
	}

	private IEnumerator Deactivate()
	{
		yield return new WaitForSeconds(secondsUntilDestroy);
		gameObject.SetActive(false);
	}
}
