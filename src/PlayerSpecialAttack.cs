using UnityEngine;
using System.Collections;

public class PlayerSpecialAttack : MonoBehaviour
{
	public static PlayerSpecialAttack instance;

	// Enemies drop a bomb powerup only while this is true.
	public bool powerupBombReleaseAllowed = true;
	public float powerupReleaseWait = 10f;

	void Awake()
	{
		instance = this;
	}

	public void attack()
	{
		PlayerManager.poolGame.Spawn("special_attack1", transform.position);
	}

	public void bomb()
	{
		foreach (Enemies enemy in FindObjectsOfType<Enemies>())
		{
			// A kill disables the enemy's whole group, so the rest of that group is not hit again.
			if (enemy.gameObject.activeInHierarchy)
				enemy.damageEnemy();
		}
	}

	public void powerupReleaseTimer()
	{
		StartCoroutine(powerupRelease());
	}

	IEnumerator powerupRelease()
	{
		powerupBombReleaseAllowed = false;
		yield return new WaitForSeconds(powerupReleaseWait);
		powerupBombReleaseAllowed = true;
	}
}
