/*
 * Pooled turret: on spawn the shoot coroutine waits its delay, spawns the optional muzzle effect
 * and bullet, and restarts itself unless shootOnce is set. When shootIntervalEnable is set,
 * interval flips the most recent bullet on and off every shootInterval seconds. When shootAtPlayer
 * is set, Update keeps the shooter facing the object tagged Player.
 */
using UnityEngine;
using System.Collections;

public class EnemyShooter : MonoBehaviour
{
	
	public GameObject bullet;
	public GameObject shootEffect;
	public Vector3 shootEffectOffset;
	
	public bool shootAtPlayer;
	
	public bool shootOnce;
	public bool shootStayInPlace;
	public float shootDelay;
	public bool shootDelayRandom;
	public bool shootIntervalEnable;
	
	private GameObject _player;
	
	private Transform _bullet;
	public float shootInterval = 1.0f;
	
	private void OnSpawned()
	{
		if(this.shootAtPlayer)
		{
			_player = GameObject.FindGameObjectWithTag("Player");
		}
		
		StartCoroutine("shoot");
		
		if(shootIntervalEnable)
		{
			StartCoroutine("interval");
		}
	}
	
	private void Update()
	{
		if(shootAtPlayer)
		{
			this.transform.LookAt(_player.transform);
		}
	}
	
	
	private IEnumerator shoot() 
	{
		yield return new WaitForSeconds((shootDelayRandom) ? UnityEngine.Random.Range(0f, shootDelay) : shootDelay);
		
		if(shootEffect)
		{
			// With shootStayInPlace, the effect and bullet are parented to the shooter and move
			// with it; otherwise they are left free in the scene.
			PlayerManager.poolGame.Spawn(shootEffect.transform, this.transform.position + (this.transform.forward + shootEffectOffset), this.transform.rotation, (shootStayInPlace) ? this.transform : null);
		}
		
		if(bullet)
		{
			_bullet = PlayerManager.poolGame.Spawn(bullet.transform, this.transform.position, this.transform.rotation, (shootStayInPlace) ? this.transform : null);
		}
		
		if(!shootOnce)
		{
			StartCoroutine("shoot");
		}
	}
	
	
	private IEnumerator interval()
	{
		yield return new WaitForSeconds(shootInterval);
		
		if(_bullet != null)
		{
			_bullet.gameObject.SetActive(!_bullet.gameObject.activeSelf);
		}
		
		StartCoroutine("interval");
	}
	
	
}
