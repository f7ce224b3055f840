// The start: it does the engine's part and no more. GameScene builds the game scene in code, as the
// scene file would hold it (blank placeholders stand for art), and Program runs frames, touches the
// on-screen button now and then and, standing in for the physics engine, hands the player's shots
// to the enemies on screen.
// Usage: dotnet run --project example -- survival|STAGE [SECONDS]
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Object = UnityEngine.Object;

public static class GameScene
{
	public static SpawnPool pool;
	public static GameObject player, hud, cameraBG;
	public static OnscreenButton button;
	public static LevelSpawner spawner;
	static readonly HashSet<GameObject> _visible = new HashSet<GameObject>();
	static int _frame;

	/// <summary>Empties the engine and builds the game scene; the LevelSpawner starts with the first frame.</summary>
	public static void Build()
	{
		Engine.Reset();
		_visible.Clear();
		_frame = 0;
		Camera main = new GameObject("cam_main").AddComponent<Camera>();
		main.gameObject.tag = "MainCamera";
		main.orthographicSize = 1.2f;
		new GameObject("cam_gui1").AddComponent<Camera>().orthographicSize = 1.2f;
		cameraBG = new GameObject("cam_bg");
		cameraBG.AddComponent<Camera>();
		hud = new GameObject("ingameHud");
		child(child(hud, "score"), "total").AddComponent<TextMesh>().text = "0";

		pool = new GameObject("game").AddComponent<SpawnPool>();
		GameObject explosion = prefab("explosion");
		explosion.AddComponent<TimeLifeLimit>().TimeLimit = 0.5f;
		for (int i = 0; i <= 32; i++) enemy("enemies_" + i, 1 + i % 3, 10, explosion);
		for (int i = 1; i <= 4; i++) enemy("enemies_boss" + i, 100, 200, explosion);
		Enemies win = enemy("trigger_win", 1, 0, null);
		win.triggerWin = true;
		win.winDelay = 1;
		foreach (string name in new[] { "message_info", "message_warning", "message_motivation" }) child(prefab(name), "txt").AddComponent<TextMesh>();
		foreach (string name in new[] { "powerup_shooter2", "powerup_shooter3", "powerup_shooter4", "powerup_slowmo", "powerup_altattack", "powerup_addbomb", "powerup_coin" })
			prefab(name).AddComponent<TimeLifeLimit>().TimeLimit = 8;
		foreach (string name in new[] { "attack_fire1", "special_attack1" })
		{
			GameObject attack = prefab(name);
			attack.layer = 14;
			attack.AddComponent<TimeLifeLimit>().TimeLimit = 1;
		}

		player = new GameObject("player");
		player.SetActive(false);
		player.tag = "Player";
		player.transform.position = new Vector3(0, -0.8f, 0);
		player.AddComponent<AudioSource>();
		PlayerManager manager = player.AddComponent<PlayerManager>();
		manager.backgroundCamera = cameraBG.GetComponent<Camera>();
		manager.pool = pool;
		player.AddComponent<PlayerControls>();
		player.AddComponent<PlayerAttack>();
		player.AddComponent<PlayerSpecialAttack>();
		child(player, "attack_powerup");
		player.SetActive(true);

		button = new GameObject("button").AddComponent<OnscreenButton>();
		button.attack = button.bomb = true;
		spawner = new GameObject("spawner").AddComponent<LevelSpawner>();
		spawner.Level1 = new Material { name = "Level1" };
		spawner.Level2 = new Material { name = "Level2" };
		spawner.Level3 = new Material { name = "Level3" };
		Application.sceneBuilders["modal_win"] = buildWinModal;
	}

	static void buildWinModal()
	{
		GameObject modal = new GameObject("modal_win");
		modal.SetActive(false);
		for (int i = 1; i <= 3; i++)
		{
			GameObject star = child(modal, "star" + i);
			child(star, "0");
			child(star, "1").SetActive(false);
		}
		modal.AddComponent<SetStarsForWinModal>();
		modal.AddComponent<TimeAdjust>().pause = true;
		modal.SetActive(true);
	}

	public static GameObject child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>An asset the pool spawns by name, kept inactive.</summary>
	static GameObject prefab(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		pool.prefabs.Add(go.transform);
		return go;
	}

	static Enemies enemy(string name, int health, int score, GameObject deathEffect)
	{
		GameObject root = prefab(name);
		root.AddComponent<DisableOnInvisible>();
		GameObject body = child(root, "body");
		body.AddComponent<MeshRenderer>();
		Enemies enemies = body.AddComponent<Enemies>();
		enemies.health = health;
		enemies.score = score;
		enemies.releaseCoins = 1;
		enemies.deathEffect = deathEffect;
		enemies.deathAudio = new AudioClip();
		return enemies;
	}

	/// <summary>Live enemies whose group is on screen.</summary>
	public static Enemies[] enemiesOnScreen()
	{
		return Object.FindObjectsOfType<Enemies>().Where(e => _visible.Contains(e.transform.parent.gameObject)).ToArray();
	}

	/// <summary>
	/// Runs frames as the host: a drag on the button every 0.1 s (the player fires), a touch every 25 s
	/// (special attack and bomb), then the host's physics.
	/// </summary>
	public static void play(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Engine.frameTime); i++)
		{
			_frame++;
			if (_frame % 5 == 0) button.OnTouchMove(new Vector2(320, 200));
			if (_frame % 1250 == 0) button.OnTouchDown(new Vector2(320, 200));
			Engine.Run(Engine.frameTime);
			physics();
		}
	}

	/// <summary>
	/// The host's physics and visibility for one frame: groups that come on screen get OnBecameVisible,
	/// those that leave it OnBecameInvisible, and each live shot hits the first enemy on screen.
	/// </summary>
	static void physics()
	{
		foreach (DisableOnInvisible group in Object.FindObjectsOfType<DisableOnInvisible>())
		{
			Vector3 p = group.transform.position;
			bool onScreen = Math.Abs(p.x) < 0.7f && Math.Abs(p.y) < 1.25f;
			if (onScreen && _visible.Add(group.gameObject)) group.gameObject.BroadcastMessage("OnBecameVisible");
			if (!onScreen && _visible.Remove(group.gameObject)) group.gameObject.BroadcastMessage("OnBecameInvisible");
		}
		foreach (Transform shot in Object.FindObjectsOfType<Transform>().Where(t => t.name == "attack_fire1(Clone)"))
			foreach (Enemies target in enemiesOnScreen())
				if (shot.gameObject.activeSelf) target.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(shot.gameObject));
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		Game.LEVEL_SURVIVAL = args.Length > 0 && args[0] == "survival";
		if (args.Length > 0 && !Game.LEVEL_SURVIVAL) Game.GAME_STAGE_SELECTED = int.Parse(args[0]);
		float seconds = args.Length > 1 ? float.Parse(args[1]) : 60;
		GameScene.Build();
		for (int second = 1; second <= seconds; second++)
		{
			GameScene.play(1);
			Console.WriteLine("{0,3}s  enemies alive {1,3}  score {2,5}  levels [{3}]", second, Object.FindObjectsOfType<Enemies>().Length,
				GameScene.hud.transform.FindChild("score").FindChild("total").GetComponent<TextMesh>().text, string.Join(", ", Application.loadedLevels));
		}
	}
}
