using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// Sits on the player. Awake hands the scene's camera, pool and sound to the other scripts through
/// the static fields.
/// </summary>
public class PlayerManager : MonoBehaviour
{
	public static PlayerManager instance;
	public static GameObject player1;
	public static Camera cameraBG;
	public static SpawnPool poolGame;
	public static AudioSource audioGame;
	public static bool alive;

	public Camera backgroundCamera;
	public SpawnPool pool;

	private int _score;

	void Awake()
	{
		instance = this;
		player1 = gameObject;
		cameraBG = backgroundCamera;
		poolGame = pool;
		audioGame = GetComponent<AudioSource>();
		alive = true;
	}

	/// <summary>
	/// The HUD's ingameHud/score/total text holds the score; SetStarsForWinModal reads it back.
	/// </summary>
	public void addScore(int value)
	{
		_score += value;
		GameObject.Find("ingameHud").transform.FindChild("score").FindChild("total").GetComponent<TextMesh>().text = _score.ToString();
	}

	public void triggerWin(float delay)
	{
		StartCoroutine(win(delay));
	}

	IEnumerator win(float delay)
	{
		yield return new WaitForSeconds(delay);
		// The modal pauses the game itself (TimeAdjust) and rates the score (SetStarsForWinModal).
		Application.LoadLevelAdditive("modal_win");
	}

	public void enableSlowMo(float duration)
	{
		Time.timeScale = 0.2f;
		StartCoroutine(slowMo(duration));
	}

	IEnumerator slowMo(float duration)
	{
		yield return new WaitForSeconds(duration);
		TimeAdjust.resetTime();
	}
}
