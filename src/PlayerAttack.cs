using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
	// Seconds between basic shots; touches call attack() far more often.
	public float fireInterval = 0.15f;

	private float _nextFire;

	public void attack()
	{
		if (Time.time < _nextFire)
		{
			return;
		}
		_nextFire = Time.time + fireInterval;
		PlayerManager.poolGame.Spawn("attack_fire1", transform.position);
	}
}
