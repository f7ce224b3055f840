/*
 * Timed pooled bomb: on spawn it shows the bomb child and hides the explosion child. After
 * shootDelay, or a random time up to it, it swaps the two, optionally triggers slow motion and
 * deactivates itself 0.2 seconds later. Any collision explodes it at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EnemyBomb : MonoBehaviour
{
	private GameObject bomb, bombExplode; 
	
	public float shootDelay;
	public bool shootDelayRandom;
	
	private AudioSource _audioGame;
	public AudioClip hitAudio;
	public bool enableSlowmo;
	
	private void OnSpawned()
	{
		_audioGame = PlayerManager.audioGame;
		
		bomb = this.transform.FindChild("bomb").gameObject;
		bombExplode = this.transform.FindChild("explosion").gameObject;
		
		bomb.SetActive(true);
		bombExplode.SetActive(false);
		
		StartCoroutine("activeBomb");
	}

	
	private IEnumerator activeBomb() 
	{
		yield return new WaitForSeconds((shootDelayRandom) ? UnityEngine.Random.Range(0f, shootDelay) : shootDelay);
		explode();
	}
	
	
	private void explode()
	{
		bomb.SetActive(false);
		bombExplode.SetActive(true);
		
		if(enableSlowmo)
		{
			PlayerManager.instance.enableSlowMo(0.1f);
		}
		
		StartCoroutine("deSpawnDelay");
	}
	
	private void OnCollisionEnter2D(Collision2D coll) 
	{
		// Stopping the timer by name keeps a collision explosion from being followed by a second
		// timed one.
		StopCoroutine("activeBomb");
		explode();
		
		if(hitAudio)
		{
			_audioGame.PlayOneShot(hitAudio);
		}
	}
	
	private IEnumerator deSpawnDelay()
	{
		yield return new WaitForSeconds(0.2f);
		
		this.gameObject.SetActive(false);
	}
	
}
