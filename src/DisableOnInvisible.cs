/*
 * Deactivates its object when it receives OnBecameInvisible.
 */
using UnityEngine;

public class DisableOnInvisible : MonoBehaviour
{
	void OnBecameInvisible()
	{
		gameObject.SetActive(false);
	}
}
