using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene
{
	protected Scene()
	{
		Game.LEVEL_SURVIVAL = false;
		Game.GAME_STAGE_SELECTED = 1;
		Game.GAME_CURRENT_STAGE_TARGET_SCORE = 0;
		Game.PLAYER_COINS = 0;
		Game.OPTIONS_CONTROLS_CLASSIC = true;
		Game.UPGRADES_SHIP_2 = Game.UPGRADES_SHIP_3 = false;
		Game.UPGRADES_SELECTED_SHIP_1 = true;
		Game.UPGRADES_SELECTED_SHIP_2 = Game.UPGRADES_SELECTED_SHIP_3 = Game.UPGRADES_SELECTED_SHIP_4 = false;
		UnityEngine.Random.InitState(1);
		Engine.Reset();
	}

	/// <summary>The game scene, with the level spawner held back unless asked for.</summary>
	protected static void game(bool spawner = false)
	{
		GameScene.Build();
		GameScene.spawner.enabled = spawner;
	}

	/// <summary>Every instance the game pool made of a prefab, active or not.</summary>
	protected static Transform[] spawned(string prefab)
	{
		Transform pool = GameScene.pool.transform;
		return Enumerable.Range(0, pool.childCount).Select(pool.GetChild).Where(t => t.name == prefab + "(Clone)").ToArray();
	}

	protected static Transform[] active(string prefab) { return spawned(prefab).Where(t => t.gameObject.activeSelf).ToArray(); }

	/// <summary>An asset listed on the game pool.</summary>
	protected static Transform prefab(string name) { return GameScene.pool.prefabs.First(p => p.name == name); }

	/// <summary>The Enemies on the body of an enemy asset listed on the game pool.</summary>
	protected static Enemies enemyPrefab(string name) { return prefab(name).GetChild(0).GetComponent<Enemies>(); }

	/// <summary>The text of the first message of that kind the pool spawned.</summary>
	protected static string message(string prefab) { return spawned(prefab)[0].FindChild("txt").GetComponent<TextMesh>().text; }

	protected static string score() { return GameScene.hud.transform.FindChild("score").FindChild("total").GetComponent<TextMesh>().text; }

	protected static Enemies enemy(string prefab, Vector3 position)
	{
		return GameScene.pool.Spawn(prefab, position).GetChild(0).GetComponent<Enemies>();
	}

	/// <summary>A player attack from the pool touches the enemy, as the physics engine would report it.</summary>
	protected static void hit(Enemies target, string attack = "attack_fire1")
	{
		target.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(GameScene.pool.Spawn(attack, Vector3.zero).gameObject));
	}

	/// <summary>An object with components, set up while inactive and then woken, as a loaded scene would be.</summary>
	protected static T make<T>(string name, System.Action<T> setUp = null) where T : Component, new()
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T component = go.AddComponent<T>();
		if (setUp != null) setUp(component);
		go.SetActive(true);
		return component;
	}

	/// <summary>An inactive asset that a script's prefab field points at.</summary>
	protected static GameObject asset(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>Spawns from the game pool an asset carrying one component, set up first.</summary>
	protected static T spawn<T>(string name, System.Action<T> setUp, Vector3 position = default(Vector3)) where T : Component, new()
	{
		GameObject prefab = asset(name);
		setUp(prefab.AddComponent<T>());
		return GameScene.pool.Spawn(prefab.transform, position, Quaternion.identity, null).GetComponent<T>();
	}

	/// <summary>An enemies_0 group that attacks when the player is near, spawned at an offset from the player.</summary>
	protected static Enemies nearbyAttacker(float above)
	{
		Enemies body = enemyPrefab("enemies_0");
		body.nearbyAttackActive = true;
		body.nearbyAttack = asset("nearby_attack");
		body.nearbyAttackRate = 0.5f;
		return enemy("enemies_0", GameScene.player.transform.position + new Vector3(0, above, 0));
	}

	protected static V field<V>(object target, string name)
	{
		return (V)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	protected static void near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + " but was " + actual);
	}
}
