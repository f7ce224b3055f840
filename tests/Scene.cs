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

	protected static V field<V>(object target, string name)
	{
		return (V)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	protected static void near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + " but was " + actual);
	}
}
