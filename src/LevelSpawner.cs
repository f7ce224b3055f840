/*
 * Runs one stage of play. Awake publishes the component through the static instance and reads the
 * selected stage. Start then either loads the story outro scene, when the stage is past the
 * maximum, or sets the background and starts one level coroutine. The story coroutine paces the
 * stage with WaitForSeconds yields. It starts a separate spawn coroutine for each enemy, so movers
 * keep running while the next wait counts down. The constants hold the screen coordinates, the
 * delays and the pool prefab names that those spawns use.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public partial class LevelSpawner : MonoBehaviour
{	private const float TOP_OUT     = 1.6f;
	/// <summary>
	/// The OUT values lie beyond the on-screen positions below and serve as the start and end
	/// points of enemy and item paths.
	/// </summary>
	private const float BOTTOM_OUT  = -1.6f;
	private const float LEFT_OUT    = -1f;
	private const float RIGHT_OUT   = 1f;
	
	//positions
	private const float TOP         =  0.65f;
	private const float TOP_HALF    =  0.3f;
	private const float BOTTOM      = -0.85f;
	private const float BOTTOM_HALF = -0.5f;
	private const float LEFT        = -0.4f;
	private const float RIGHT       =  0.4f;
	private const float CENTER      =  0f;
	
	//time
	private const float TIME_START = 3f;
	/// <summary>
	/// TIME_START is the pause after the stage banner, before the first wave.
	/// </summary>
	private const float TIME_WIN  = 6f;
	private const float TIME_MESSAGE = 0.5f;
	private const float TIME_QUICK  = 3f;
	private const float TIME_DEFAULT = 5f;
	private const float TIME_LONG = 8f;
	
	//enemies
	private const string enemy0 = "enemies_0";
	/// <summary>
	/// The names run from enemies_0 to enemies_32, 33 in all, which matches the modulo 33 in
	/// startLevel that builds these names at run time.
	/// </summary>
	private const string enemy1 = "enemies_1";
	private const string enemy2 = "enemies_2";
	private const string enemy3 = "enemies_3";
	private const string enemy4 = "enemies_4";
	private const string enemy5 = "enemies_5";
	private const string enemy6 = "enemies_6";
	private const string enemy7 = "enemies_7";
	private const string enemy8 = "enemies_8";
	private const string enemy9 = "enemies_9";
	private const string enemy10= "enemies_10";
	private const string enemy11= "enemies_11";
	private const string enemy12= "enemies_12";
	private const string enemy13= "enemies_13";
	private const string enemy14= "enemies_14";
	private const string enemy15= "enemies_15";
	private const string enemy16= "enemies_16";
	private const string enemy17= "enemies_17";
	private const string enemy18= "enemies_18";
	private const string enemy19= "enemies_19";
	private const string enemy20 = "enemies_20";
	private const string enemy21 = "enemies_21";
	private const string enemy22 = "enemies_22";
	private const string enemy23 = "enemies_23";	
	private const string enemy24 = "enemies_24";	
	private const string enemy25 = "enemies_25";
	private const string enemy26 = "enemies_26";
	private const string enemy27 = "enemies_27";
	private const string enemy28 = "enemies_28";
	private const string enemy29 = "enemies_29";
	private const string enemy30 = "enemies_30";
	private const string enemy31 = "enemies_31";
	private const string enemy32 = "enemies_32";
	
	private const string enemyBoss1 = "enemies_boss1";
	private const string enemyBoss2 = "enemies_boss2";
	private const string enemyBoss3 = "enemies_boss3";
	private const string enemyBoss4 = "enemies_boss4";
	
	private const string powerup_shooter2 = "powerup_shooter2";
	private const string powerup_shooter3 = "powerup_shooter3";
	private const string powerup_shooter4 = "powerup_shooter4";
	private const string powerup_slowmo = "powerup_slowmo";
	private const string powerup_altattack = "powerup_altattack";
	private const string powerup_addBomb = "powerup_addbomb";
	
	private const string messageWarning = "message_warning";
	private const string messageMotivation = "message_motivation";
	private const string messageInfo = "message_info";
	
	public LevelSpawnerSplit _levelSplit;
	
	/// <summary>
	/// Color32 channels are bytes, so an alpha of 1 is out of 255.
	/// </summary>
	public static Color32 LEVEL_COLOR = new Color32(120, 120, 120, 1);
	
	private SpawnPool _poolGame;
	private GameObject _player; //for game over function
	
	public bool survival = false;
	//lvl backgrounds
	public Material Level1;
	public Material Level2;
	public Material Level3;
	
	/// <summary>
	/// Set in Awake, so a later LevelSpawner replaces an earlier one.
	/// </summary>
	public static LevelSpawner instance;
	
	private GameObject goForWin;
	private Enemies goForWinEnemyComponent;
	
	private Transform _spawnMessage;
	
	private const float _timeDecrease = 0.1f;
	private float _timeDelayMin = 0.75f;
	private float _timeDelay = TIME_DEFAULT;
	public int stage = 1; //stage of game
	
	private int _randomEnemies;
	private int _randomEnemiesLength = 27;
	
	
	private int _delayedDiff = 0;

	void Awake() {
	instance = this;
	// This runs in Awake so that stage is ready before Start compares it with the maximum.
	stage = Game.GAME_STAGE_SELECTED; //load game stage in here
	}
	
	void Start()
	{	_poolGame = PlayerManager.poolGame;
		_player   = GameObject.FindGameObjectWithTag("Player");
	
		// A stage past the maximum only loads the outro, and no background or level coroutine is
		// started.
		if (stage > Game.GAME_STAGE_MAX) {  //for story exit
		AutoFade.LoadLevel ("story_outro", 0.5f, 0.5f, Color.black);
		} else {
		setBackground ();
		// The static Game.LEVEL_SURVIVAL flag chooses the coroutine, not the survival field, and
		// the coroutine is started by its method name.
		StartCoroutine(Game.LEVEL_SURVIVAL ? "startLevelSurvival" : "startLevel");
		}
	}
	
	/// <summary>
	/// Runs a story stage: the banner, 3 waves plus one per world, an item after the first wave,
	/// a path wave, then the boss on every ninth stage or else the win trigger.
	/// </summary>
	IEnumerator startLevel()
	{
		var arrPath = new ArrayList();
		string[] items = { powerup_shooter2, powerup_shooter3, powerup_shooter4, powerup_slowmo, powerup_altattack, powerup_addBomb };
		string[] bosses = { enemyBoss1, enemyBoss2, enemyBoss3, enemyBoss4 };
		string enemy = enemy0;
		
		spawnMessage(messageInfo, "Stage " + stage, 8, new Vector2 (CENTER, -1.5f));
		yield return new WaitForSeconds (TIME_START);
		
		// The wave count grows by one every nine stages: stage 1 has 3 waves, stage 10 has 4, and
		// stage 19 has 5.
		for (int wave = 0; wave < 3 + (stage - 1) / 9; wave++) {
			// The enemy type shifts with both stage and wave and wraps at 33. For example, stage 5
			// wave 2 gives enemies_6, and stage 33 wave 1 gives enemies_0.
			enemy = "enemies_" + ((stage - 1 + wave) % 33);
			StartCoroutine (spawnEnemy (enemy, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, BOTTOM_OUT), default(Quaternion), 5, 3, 1, iTween.LoopType.none, true, false));
			StartCoroutine (spawnEnemy (enemy, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, BOTTOM_OUT), default(Quaternion), 5, 3, 1, iTween.LoopType.none, true, false));
			yield return new WaitForSeconds (TIME_DEFAULT);
			if (wave == 0) {
				// The item is given only after the first wave and cycles through the six powerups
				// by stage, so stages 1 and 7 both give powerup_shooter2.
				spawnItem (items[(stage - 1) % items.Length], new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, BOTTOM_OUT), TIME_LONG, iTween.LoopType.none);
			}
		}
		
		arrPath.Add (new Vector3 (RIGHT_OUT, TOP));
		arrPath.Add (new Vector3 (RIGHT, TOP_HALF));
		arrPath.Add (new Vector3 (LEFT, BOTTOM_HALF));
		arrPath.Add (new Vector3 (RIGHT, BOTTOM_OUT));
		// The path wave reuses the enemy type left from the last loop pass and follows the four
		// points above, which run from the right edge down and across.
		StartCoroutine (spawnEnemy (enemy, addPath (arrPath), default(Quaternion), 6, 3, 1, iTween.LoopType.none, iTween.EaseType.linear, true, false, true));
		spawnMessage (messageMotivation, TIME_MESSAGE);
		yield return new WaitForSeconds (TIME_LONG);
		
		if (stage % 9 == 0) {
			spawnMessage (messageWarning, "Boss", TIME_QUICK);
			yield return new WaitForSeconds (TIME_QUICK);
			// The boss index is stage / 9 - 1, so stage 9 gives enemies_boss1 and stage 18 gives
			// enemies_boss2.
			StartCoroutine (spawnEnemyForWin (bosses[stage / 9 - 1], new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, TOP_HALF), default(Quaternion), TIME_QUICK, iTween.LoopType.none, false, true));
		} else {
			// A stage without a boss ends on a fixed timer, with activeWin called after TIME_WIN.
			yield return new WaitForSeconds (TIME_WIN);
			activeWin ();
		}
	}
	
}
