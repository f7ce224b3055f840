/*
 * Deactivates its object after TimeLimit seconds, optionally plus up to two random seconds; the
 * timer starts in Start without pooling, or in OnSpawned when pooled.
 */
using System;
using System.Collections;
using UnityEngine;
public class TimeLifeLimit : MonoBehaviour
{
	public float TimeLimit = 3f;
	public bool randomTimeAfterLimit;
	public bool usePoolManager = true;
	private GameObject _go;
	private void Start()
	{
		if (!this.usePoolManager)
		{
			this._go = base.gameObject;
			base.StartCoroutine("lifeLimit");
		}
	}
	private void OnSpawned()
	{
		if (this.usePoolManager)
		{
			this._go = base.gameObject;
			base.StartCoroutine("lifeLimit");
		}
	}
	private IEnumerator lifeLimit()
	{
		// WaitForSeconds uses scaled time, so a zero time scale halts this countdown.
		yield return new WaitForSeconds((!this.randomTimeAfterLimit) ? this.TimeLimit : (this.TimeLimit + UnityEngine.Random.Range(0f, 2f)));
		if (this._go.activeSelf)
		{
			this._go.SetActive(false);
		}
		yield break;
	}
}
