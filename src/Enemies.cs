/*
 * Pooled enemy behaviour: each spawn adds the enemy's score to the stage target, then init resets
 * health, tint, coin rules and per-ship damage values. Layer-14 collisions go through checkAttack,
 * which subtracts damage by projectile name, flashes the sprite and calls checkhealth. At zero
 * health, checkhealth runs the death path: win trigger, coins, score, effect, powerup, sound,
 * camera punch and deactivation. FixedUpdate launches a repeating close-range attack while the
 * player is near, and the iTween helpers pause and resume motion on the enemy group or on the
 * enemy itself.
 */
using UnityEngine;
using System.Collections;

public class Enemies : MonoBehaviour 
{

	private PlayerManager _playerManager;
	private AudioSource _audioGame;
	
	private Camera _bgCam;

	public GameObject deathEffect;
	public AudioClip entranceAudio;
	public AudioClip deathAudio;

	public int health = 1;
	public int score = 5;

	public int releaseCoins;
	public bool releaseCoinsRandomAmount;
	/// <summary>
	/// Percent chance: coinRelease passes when this is at least a roll of 0 to 99, so 100 always
	/// drops and 20 drops on 21 of 100 rolls.
	/// </summary>
	public int releaseCoinsChance = 100; //   /100
	
	public bool releasePowerupRandom;
	public int releasePowerupChance = 20; //   /100
	public string releasePowerup = string.Empty;
	public string[] powerups;
	private string[] releasePowerup_shooters = {"powerup_shooter2", "powerup_shooter3", "powerup_shooter4"};
	
	public bool triggerWin;
	public float winDelay;
	
	private bool _alive = true;
	/// <summary>
	/// Health snapshot taken in Start after stage scaling; init copies it back into health, and
	/// while it is still 0 init leaves health as set.
	/// </summary>
	private int _health;
	
	public float nearbyDistance = 0.5f;
	public GameObject nearbyAttack;
	public float nearbyAttackRate = 1.0f;
	public bool nearbyAttackActive;
	private bool _nearbyAttackDone;

	private bool _hasParent;
	private GameObject _parent;
	
	private int specialAttackPower = 1;
	private int rocketAttackPower = 2;
	private int altAttackPower = 5;
	private int normalAttackPower = 1;
	
	private void Start()
	{
		if(Game.LEVEL_SURVIVAL == false)
		{
			// Campaign stages from 28 up scale enemies, truncating to int: health 3 becomes 4,
			// health 40 becomes 50, health 60 or more stays the same, and score is quadrupled.
			if(Game.GAME_STAGE_SELECTED >= 28 )
			{
				if(health < 20)
				{
					this.health = (int)(this.health * 1.5f);
				}
				else if(health < 60)
				{
					this.health = (int)(this.health * 1.25f);
				}
				
				this.score = this.score * 4;
			}
		}
		
		// The health each reuse from the pool starts with; Start runs after the first init.
		_health = health;
	}
	
	private void OnSpawned()
	{
		// Raises the stage target by this enemy's score on every spawn, so a reused enemy counts
		// again.
		Game.GAME_CURRENT_STAGE_TARGET_SCORE += this.score;
		init();
	}
	
	private void init()
	{
		if(_playerManager == null)
		{
			_playerManager = PlayerManager.instance;
		}
		
		if(_bgCam == null)
		{
			_bgCam = PlayerManager.cameraBG;
		}
		
		if(_audioGame == null)
		{
			_audioGame = PlayerManager.audioGame;
		}
		
		if(!_hasParent)
		{
			// Reads transform.parent.name, so the spawned object needs a parent; a parent named
			// with enemies_ marks the enemy as part of a group.
			_hasParent = this.transform.parent.name.Contains("enemies_");
		}
		
		if(_parent == null)
		{
			// The group object, or this object when ungrouped, is what the iTween pause and resume
			// calls act on.
			_parent = (_hasParent == true) ? this.transform.parent.gameObject : this.gameObject;
		}
		
		_alive = true;
		_nearbyAttackDone = false;
		if(_health > 0)
		{
			health = _health;
		}
		// Resets the tint in case the previous use died during a damage flash.
		this.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
		
		
		// Survival forces a sure drop: 0 or fewer coins becomes 1, 1 to 5 becomes 5, and more
		// stays; the amount is then drawn at random, so 3 becomes 5 and drops 1 to 5 coins.
		if(Game.LEVEL_SURVIVAL)
		{
			releaseCoinsChance = 100;
			if(releaseCoins <= 0)
			{
				releaseCoins = 1;
			} 
			else if(releaseCoins <= 5)
			{
				releaseCoins = 5;
			}
			
			releaseCoinsRandomAmount = true;
		}
		
		
		// Sets per-ship damage values that checkAttack reads; specialAttackPower counts only
		// when a player manager exists.
		if(Game.UPGRADES_SELECTED_SHIP_1)
		{
			specialAttackPower = 1;
			altAttackPower = 5;
			rocketAttackPower = 2;
			normalAttackPower = 1;
		} 
		else if(Game.UPGRADES_SELECTED_SHIP_2)
		{
			specialAttackPower = 1;
			altAttackPower = 4;
			rocketAttackPower = 2;
			normalAttackPower = 1;
		} 
		else if(Game.UPGRADES_SELECTED_SHIP_3)
		{
			specialAttackPower = 2;
			altAttackPower = 5;
			rocketAttackPower = 3;
			normalAttackPower = 2;
		} 
		else if(Game.UPGRADES_SELECTED_SHIP_4)
		{
			specialAttackPower = 2;
			altAttackPower = 6;
			rocketAttackPower = 4;
			normalAttackPower = 2;
		}
	}
	
	private void OnBecameVisible()
	{
		if(entranceAudio && _audioGame)
		{
			_audioGame.PlayOneShot(entranceAudio);
		}
	}
	
	private void FixedUpdate()
	{
		if(this.nearbyAttackActive == true)
		{
			// The flag is set as soon as the coroutine starts, so only one attack is pending at a
			// time; while the player stays within nearbyDistance, a new one is queued every
			// nearbyAttackRate seconds.
			if(_nearbyAttackDone == false)
			{
				if(Vector3.Distance(this.transform.position, PlayerManager.player1.transform.position) <= this.nearbyDistance)
				{
					StartCoroutine("doNearbyAttack");
				}
			}
		}
	}
	
	private IEnumerator doNearbyAttack()
	{
		_nearbyAttackDone = true;
		yield return new WaitForSeconds(this.nearbyAttackRate);
		// Spawns the attack parented to this enemy, at the position it holds after the wait.
		PlayerManager.poolGame.Spawn(this.nearbyAttack.transform, this.transform.position, new Quaternion(), this.transform);
		_nearbyAttackDone = false;
	}
	
	
	private void OnCollisionEnter2D(Collision2D coll) 
	{
		if(_alive == true)
		{
			if(coll.gameObject.layer == 14)
			{
				// Ordinary projectiles are used up on contact; names containing special stay
				// active, deal damage on entry and keep hitting through OnCollisionStay2D.
				if(coll.gameObject.name.Contains("special") == false)
				{
					coll.gameObject.SetActive(false);
				}
				
				checkAttack(coll.gameObject.name);
			}
		}
	}
	
	
	private void OnCollisionStay2D(Collision2D coll) 
	{
		
		if(_alive == true)
		{
			if(coll.gameObject.layer == 14)
			{
				if(coll.gameObject.name.Contains("special"))
				{
					checkAttack(coll.gameObject.name);
				}
			}
		}
	}
	
	
	private void checkAttack(string collName)
	{
		// The first matching name wins, so attack_fire2 is tested before attack_fire1; any other
		// layer-14 name deals 1.
		if(collName.Contains("special_attack1"))
		{
			if(_playerManager != null)
			{
				health = health - specialAttackPower;
			}
		}
		else if(collName.Contains("attack_fire2"))
		{
			health = health - altAttackPower;
		}
		else if(collName.Contains("attack_rocket1"))
		{
			health = health - rocketAttackPower;
		}
		else if(collName.Contains("attack_fire1"))
		{
			health = health - normalAttackPower;
		}
		else
		{
			health = health - 1;
		}
		
		checkhealth();
		
		// Only a survivor flashes; a killed enemy has already been deactivated by checkhealth.
		if(_alive == true)
		{
			StartCoroutine(showDamage());
		}
	}
	
	
	private IEnumerator showDamage()
	{
		// Each step rechecks _alive, so a death during the 0.1 second red flash leaves the colour
		// for init to reset.
		if(_alive == true)
		{
			this.GetComponent<Renderer>().material.color = new Color(1f, 0f, 0f, 1f);
		}
		
		if(_alive == true)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		if(_alive == true)
		{
			this.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
		}
	}
	
	
	private void checkhealth()
	{
		if(health <= 0)
		{
			if(triggerWin)
			{
				// The win is requested only while the enemy is still marked alive, before _alive
				// is cleared below.
				if(_alive == true)
				{
					PlayerManager.instance.triggerWin(winDelay);
				}
			}
			
			_alive = false;
			
			coinRelease();
			
			if (_playerManager)
			{
				_playerManager.addScore(score);
			}
			
			if (deathEffect && PlayerManager.poolGame)
			{
				PlayerManager.poolGame.Spawn(deathEffect.transform, this.transform.position, new Quaternion(), null);
			}
			
			if ((releasePowerup != string.Empty || releasePowerupRandom) && PlayerManager.poolGame)
			{
				powerupRelease();
			}
			
			
			if(deathAudio && _audioGame)
			{
				_audioGame.PlayOneShot(deathAudio);
			}
			
			if(_bgCam)
			{
				// Stops running tweens on the background camera before the punch, so punches do
				// not stack.
				iTween.Stop(this._bgCam.gameObject);
				iTween.PunchRotation(this._bgCam.gameObject, new Vector3(0f, 1f, 0f), 0.4f);
			}
			
			// A parent named with enemies hides the whole group; otherwise only this enemy is
			// hidden.
			if(this.transform.parent != null && this.transform.parent.name.Contains("enemies"))
			{
				this.gameObject.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				this.gameObject.SetActive(false);
			}
			
		}
	}
	
	public void suicide()
	{
		// Quiet removal: enemies that trigger the win ignore it, and the others vanish with the
		// death effect but give no score, coins, powerup or sound.
		if(!triggerWin)
		{
			_alive = false;
			
			if (deathEffect && PlayerManager.poolGame)
			{
				PlayerManager.poolGame.Spawn(deathEffect.transform, this.transform.position, new Quaternion(), null);
			}
			
			if(this.transform.parent != null && this.transform.parent.name.Contains("enemies"))
			{
				this.gameObject.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}
	}
	
	public void damageEnemy()
	{
		// Takes 30 health like any other hit: a killed enemy pays once and triggers the win when
		// it carries one; a survivor stays hittable.
		health = health - 30;
		checkhealth();
	}
	
	private void coinRelease()
	{
		if(releaseCoins > 0)
		{
			if((releaseCoinsChance >= UnityEngine.Random.Range(0, 100)))
			{
				if(!releaseCoinsRandomAmount)
				{
					for(int i=0; i<releaseCoins; i++)
					{
						PlayerManager.poolGame.Spawn("powerup_coin", this.transform.position, new Quaternion(), null);
					}
				}
				else
				{
					// Drawn once: 1 to releaseCoins coins.
					for(int j=0, coins=UnityEngine.Random.Range(1, releaseCoins + 1); j < coins; j++)
					{
						PlayerManager.poolGame.Spawn("powerup_coin", this.transform.position, new Quaternion(), null);
					}
				}
			}
		}
	}
	
	private void powerupRelease()
	{
		if(!releasePowerupRandom)
		{
			if(releasePowerup != string.Empty)
			{
				PlayerManager.poolGame.Spawn(releasePowerup, this.transform.position, new Quaternion(), null);
			}
		}
		else
		{
			// Random mode rolls up to three times in turn: a chance roll for the powerups list,
			// then a second chance roll for a shooter powerup, then 40 against 0 to 99 for a bomb.
			// The first roll that passes decides, even when its inner condition then spawns
			// nothing.
			if((releasePowerupChance >= UnityEngine.Random.Range(0, 100)) )
			{
				//random release
				if(powerups.Length > 0)
				{
					PlayerManager.poolGame.Spawn(powerups[UnityEngine.Random.Range(0, powerups.Length)], this.transform.position, new Quaternion(), null);
				}
			}
			else if((releasePowerupChance >= UnityEngine.Random.Range(0, 100)) )
			{
				if(Game.LEVEL_SURVIVAL == false)
				{
					if(Game.GAME_STAGE_SELECTED <= 22)
					{
						// Shooter drops fade with the stage: at stage 5 with a maximum of 30, the
						// roll of 0 to 29 passes 25 of 30 times.
						if(Game.GAME_STAGE_SELECTED <= UnityEngine.Random.Range(0, Game.GAME_STAGE_MAX))
						{
							PlayerManager.poolGame.Spawn(releasePowerup_shooters[UnityEngine.Random.Range(0, releasePowerup_shooters.Length)], this.transform.position, new Quaternion(), null);
						}
					}
				}
			}
			else if((40 >= UnityEngine.Random.Range(0, 100) ))
			{
				//powerup bomb
				if(PlayerSpecialAttack.instance.powerupBombReleaseAllowed)
				{
					PlayerSpecialAttack.instance.powerupReleaseTimer();
					PlayerManager.poolGame.Spawn("powerup_addbomb", this.transform.position, new Quaternion(), null);
				}
			}
		}
	}
	
	public void pauseITween()
	{
		// _parent is set in init, so these calls need a spawn first.
		iTween.Pause(_parent.gameObject);
	}
	
	public void resumeITween()
	{
		iTween.Resume(_parent.gameObject);
	}
	
	public void resumeITweenDelay(float delay)
	{
		StartCoroutine(resumeITweenDelayCo(delay));
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled game time before resuming.
	/// </summary>
	IEnumerator resumeITweenDelayCo(float delay)
	{
		yield return new WaitForSeconds(delay);
		resumeITween();
	}
	
}
