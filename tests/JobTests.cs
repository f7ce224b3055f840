/*
 * Xunit tests that run the game's scripts on the stub engine, one job at a time. Each test sets
 * the static Game switches it needs and builds a scene through the Scene base class with game(),
 * make or spawn. It then advances game time with Engine.Run or GameScene.play and checks objects,
 * private fields read through field<T>, loaded levels, played clips and Time.timeScale. Static
 * state such as Game flags and Time.timeScale is shared by all tests, so each switch is set before
 * game() runs. RuleTests also uses the enemyBomb helper.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins.Demo;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test a job of shared/JOBS.md, run as the program joins it.</summary>
public class JobTests : Scene
{
	[Fact]
	public void SurvivalMode()
	{
		// Survival is switched on before game(). After 220 s of play there must be more than 43
		// waves, a spawn delay down to 0.7 (checked to three decimals) and over 30 pooled objects.
		Game.LEVEL_SURVIVAL = true;
		game(true);
		GameScene.play(0.1f);
		Assert.Equal("Survival", message("message_info"));
		GameScene.play(220);
		int waves = field<int>(GameScene.spawner, "_delayedDiff");
		Assert.True(waves > 43, "waves " + waves);
		Assert.Equal(0.7f, field<float>(GameScene.spawner, "_timeDelay"), 3);
		Assert.True(GameScene.pool.transform.childCount > 30);
		// Once the player is dead, another 10 s may add at most one wave.
		PlayerManager.alive = false;
		GameScene.play(10);
		Assert.InRange(field<int>(GameScene.spawner, "_delayedDiff"), waves, waves + 1);
	}

	[Fact]
	public void StoryStage()
	{
		// Stage 2 played for 35 s must spawn all three enemy kinds, exactly one shooter power-up
		// and one win trigger, and end with modal_win as the only loaded level.
		Game.GAME_STAGE_SELECTED = 2;
		game(true);
		GameScene.play(0.1f);
		Assert.Equal("Stage 2", message("message_info"));
		GameScene.play(35);
		Assert.NotEmpty(spawned("enemies_1"));
		Assert.NotEmpty(spawned("enemies_2"));
		Assert.NotEmpty(spawned("enemies_3"));
		Assert.Single(spawned("powerup_shooter3"));
		Assert.NotEmpty(spawned("message_motivation"));
		Assert.Single(spawned("trigger_win"));
		Assert.Equal(new[] { "modal_win" }, Application.loadedLevels);
	}

	[Fact]
	public void StageLook()
	{
		// Stage 15 must pick the Level2 skybox, the colour 120, 100, 60 with alpha 1, and a
		// background camera turned 30 degrees on x and y.
		Game.GAME_STAGE_SELECTED = 15;
		game(true);
		Engine.Run(0.02f);
		Assert.Equal("Level2", RenderSettings.skybox.name);
		Color32 color = LevelSpawner.LEVEL_COLOR;
		Assert.Equal(new byte[] { 120, 100, 60, 1 }, new[] { color.r, color.g, color.b, color.a });
		near(new Vector3(30, 30, 0), GameScene.cameraBG.transform.eulerAngles);
	}

	[Fact]
	public void ShootingEnemies()
	{
		game();
		Engine.Run(0.02f);
		Enemies target = enemy("enemies_2", Vector3.zero);
		Engine.Run(0.02f);
		// The enemy has 3 health. The first hit leaves 2 and the third kills it, which scores 10
		// and leaves one coin, one explosion, the death clip and a shake tween on the background
		// camera.
		hit(target);
		Assert.Equal(2, target.health);
		Assert.Empty(active("attack_fire1"));
		hit(target);
		hit(target);
		Assert.Equal("10", score());
		Assert.Single(active("powerup_coin"));
		Assert.Single(active("explosion"));
		Assert.Equal(new[] { target.deathAudio }, PlayerManager.audioGame.played);
		Assert.NotNull(GameScene.cameraBG.GetComponent<iTween>());
		// The dead enemy's group is deactivated, not destroyed. Asking for the same kind again
		// gives back that very object with its health reset to 3.
		Assert.False(target.transform.parent.gameObject.activeSelf);
		Assert.Same(target, enemy("enemies_2", Vector3.zero));
		Assert.Equal(3, target.health);
		// The drop settings are changed on the prefab before the next enemy is taken from it. A
		// chance of 100 with a single power-up name makes the slow-motion drop the one expected.
		Enemies dropper = enemyPrefab("enemies_3");
		dropper.releasePowerupRandom = true;
		dropper.releasePowerupChance = 100;
		dropper.powerups = new[] { "powerup_slowmo" };
		hit(enemy("enemies_3", Vector3.zero));
		Assert.Single(active("powerup_slowmo"));
	}

	[Fact]
	public void Bomb()
	{
		game();
		Engine.Run(0.02f);
		((GameObject)Object.Instantiate(enemyPrefab("enemies_0").gameObject, Vector3.zero, new Quaternion())).transform.parent = prefab("enemies_0");
		Enemies weak = enemy("enemies_0", new Vector3(-0.3f, 0.5f, 0));
		Enemies boss = enemy("enemies_boss1", new Vector3(0.3f, 0.5f, 0));
		// The bomb touch at (320, 200) removes the weak enemy for a score of 10 and leaves the
		// boss at 70 health. A normal hit afterwards still takes exactly 1.
		GameScene.button.OnTouchDown(new Vector2(320, 200));
		Assert.False(weak.gameObject.activeInHierarchy);
		Assert.Equal("10", score());
		Assert.Equal(70, boss.health);
		hit(boss);
		Assert.Equal(69, boss.health);
	}

	[Fact]
	public void Win()
	{
		game();
		Engine.Run(0.02f);
		// With a target of 100 and 90 points, triggerWin(2) has loaded nothing by 1.9 s but has
		// loaded modal_win by 2.1 s. All three stars are lit, and the next frame sets timeScale to
		// 0. RuleTests covers scores of 80 and 55.
		Game.GAME_CURRENT_STAGE_TARGET_SCORE = 100;
		PlayerManager.instance.addScore(90);
		PlayerManager.instance.triggerWin(2);
		Engine.Run(1.9f);
		Assert.Empty(Application.loadedLevels);
		Engine.Run(0.2f);
		Assert.Equal(new[] { "modal_win" }, Application.loadedLevels);
		Transform modal = GameObject.Find("modal_win").transform;
		Assert.All(new[] { "star1", "star2", "star3" }, star => Assert.True(modal.FindChild(star).FindChild("1").gameObject.activeSelf));
		Engine.Run(0.02f);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void EnemyBombJob()
	{
		game();
		// With a 1 s delay, the bomb child is showing at 0.9 s. By 1.1 s the explosion is showing
		// and slow motion has brought timeScale below 1. By 1.9 s the bomb object is off and
		// timeScale is back at 1.
		EnemyBomb bomb = enemyBomb(1, true);
		Engine.Run(0.9f);
		Assert.True(bomb.transform.FindChild("bomb").gameObject.activeSelf);
		Engine.Run(0.2f);
		Assert.True(bomb.transform.FindChild("explosion").gameObject.activeSelf);
		Assert.True(Time.timeScale < 1);
		Engine.Run(0.8f);
		Assert.False(bomb.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	/// <summary>A pooled enemy bomb with its two children, spawned in the game scene.</summary>
	internal static EnemyBomb enemyBomb(float delay, bool slowmo)
	{
		// The tests look up the two children, bomb and explosion, with FindChild. hitAudio gets a
		// fresh clip so the played list can be compared against it. The bomb is placed at (0, 0.5,
		// 0).
		return spawn<EnemyBomb>("enemy_bomb", bomb =>
		{
			GameScene.child(bomb.gameObject, "bomb");
			GameScene.child(bomb.gameObject, "explosion");
			bomb.shootDelay = delay;
			bomb.enableSlowmo = slowmo;
			bomb.hitAudio = new AudioClip();
		}, new Vector3(0, 0.5f, 0));
	}

	[Fact]
	public void EnemyShooterJob()
	{
		game();
		Transform spawned = spawn<EnemyShooter>("shooter", s =>
		{
			s.bullet = asset("bullet");
			s.shootDelay = 0.5f;
			s.shootAtPlayer = true;
		}, new Vector3(0.5f, 0.5f, 0)).transform;
		// A 0.5 s delay over 1.05 s gives two bullets. shootAtPlayer leaves the shooter's forward
		// axis pointing along the line to the player.
		Engine.Run(1.05f);
		Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "bullet(Clone)"));
		near((GameScene.player.transform.position - spawned.position).normalized, spawned.forward);
	}

	[Fact]
	public void EnemySpawnerJob()
	{
		game();
		Engine.Run(0.02f);
		// Without the pool, a spawn comes every 0.5 s up to a limit of 3. The first enemy exists
		// by 0.6 s and has turned (nonzero z angle) by 0.7 s. By 3.2 s all three are out and the
		// first has reached the exit point moving at speed 1.
		EnemySpawner spawner = make<EnemySpawner>("spawner", s =>
		{
			s.enemy = prefab("enemies_0").gameObject;
			s.usePoolManager = false;
			s.spawnDelay = 0.5f;
			s.spawnLimit = 3;
			s.moveSpawndedRandomly = true;
			s.MoveSpeed = 1;
			s.ExitPoint = new Vector3(0, -2, 0);
			s.lookAtPlayer = true;
		});
		Engine.Run(0.6f);
		Transform first = active("enemies_0")[0];
		Engine.Run(0.1f);
		Assert.NotEqual(0, first.eulerAngles.z);
		Engine.Run(2.5f);
		Assert.Equal(3, active("enemies_0").Length);
		near(spawner.ExitPoint, first.position);
		// Here the spawner sits on a pooled asset with a limit of 2. Each round spawns it from the
		// pool, runs 1.2 s and despawns it. The total rises by two per round (2, then 4), so the
		// limit counts afresh after each reuse.
		GameObject pooled = asset("pooled_spawner");
		EnemySpawner setUp = pooled.AddComponent<EnemySpawner>();
		setUp.enemy = prefab("enemies_1").gameObject;
		setUp.spawnDelay = 0.5f;
		setUp.spawnLimit = 2;
		foreach (int round in new[] { 1, 2 })
		{
			Transform reused = GameScene.pool.Spawn(pooled.transform, Vector3.zero, Quaternion.identity, null);
			Engine.Run(1.2f);
			GameScene.pool.Despawn(reused);
			Assert.Equal(2 * round, spawned("enemies_1").Length);
		}
	}

	[Fact]
	public void NearbyAttackAndTweenControl()
	{
		game();
		// An attacker at 0.3 has two children and has set _nearbyAttackDone by 1.15 s. After its
		// group is deactivated, the pool hands back the same enemy, which attacks again and has a
		// third child 0.6 s later.
		Enemies near = nearbyAttacker(0.3f);
		Engine.Run(1.15f);
		Assert.Equal(2, near.transform.childCount);
		Assert.True(field<bool>(near, "_nearbyAttackDone"));
		near.transform.parent.gameObject.SetActive(false);
		Assert.Same(near, nearbyAttacker(0.3f));
		Engine.Run(0.6f);
		Assert.Equal(3, near.transform.childCount);
		Transform group = near.transform.parent;
		// A 1 s MoveTo is paused at once, so the group stays put for 0.3 s. After
		// resumeITweenDelay(0.2) it is still in place at 0.1 s and has moved up by 0.3 s.
		iTween.MoveTo(group.gameObject, iTween.Hash("y", 1, "time", 1));
		near.pauseITween();
		Vector3 at = group.position;
		Engine.Run(0.3f);
		Assert.Equal(at, group.position);
		near.resumeITweenDelay(0.2f);
		Engine.Run(0.1f);
		Assert.Equal(at, group.position);
		Engine.Run(0.2f);
		Assert.True(group.position.y > at.y);
	}

	[Fact]
	public void TouchControls()
	{
		game();
		GameScene.button.move = true;
		GameScene.button.bomb = false;
		Engine.Run(0.02f);
		// One touch at (480, 852) moves the player within 0.5 s to that point in cam_gui1's world
		// space, plus 0.1 up, and fires one special attack. A hold fires one shot, and another
		// hold 0.2 s later fires a second.
		GameScene.button.OnTouchDown(new Vector2(480, 852));
		Engine.Run(0.5f);
		near(GameObject.Find("cam_gui1").GetComponent<Camera>().ScreenToWorldPoint(new Vector2(480, 852)) + Vector3.up * 0.1f, GameScene.player.transform.position);
		Assert.Single(spawned("special_attack1"));
		GameScene.button.OnTouchMove(new Vector2(480, 852));
		GameScene.button.OnTouchHold(new Vector2(480, 852));
		Assert.Single(spawned("attack_fire1"));
		Engine.Run(0.2f);
		GameScene.button.OnTouchHold(new Vector2(480, 852));
		Assert.Equal(2, spawned("attack_fire1").Length);
	}

	[Fact]
	public void Pause()
	{
		game();
		AudioSource music = new GameObject("music").AddComponent<AudioSource>();
		// A TimeAdjust with pause set stops time within one frame and mutes both the new music
		// source and the game audio. setUnPause undoes both at once.
		make<TimeAdjust>("pause", t => t.pause = true);
		Engine.Run(0.02f);
		Assert.Equal(0, Time.timeScale);
		Assert.True(music.mute && PlayerManager.audioGame.mute);
		TimeAdjust.setUnPause();
		Assert.Equal(1, Time.timeScale);
		Assert.False(music.mute || PlayerManager.audioGame.mute);
	}

	[Fact]
	public void LifeLimit()
	{
		// This runs without game(). A TimeLimit of 1 keeps the object active at 0.96 s and has
		// deactivated it by 1.06 s.
		TimeLifeLimit limit = make<TimeLifeLimit>("shot", t => { t.TimeLimit = 1; t.usePoolManager = false; });
		Engine.Run(0.96f);
		Assert.True(limit.gameObject.activeSelf);
		Engine.Run(0.1f);
		Assert.False(limit.gameObject.activeSelf);
	}

	[Fact]
	public void StayInPlaceJob()
	{
		StayInPlace stay = make<StayInPlace>("turret");
		Rigidbody2D body = stay.gameObject.AddComponent<Rigidbody2D>();
		// The place held is the one from the first frame. After the object is moved and pushed,
		// one frame puts it back at (0.2, 0.4) and zeroes both velocities.
		stay.transform.localPosition = new Vector3(0.2f, 0.4f, 0);
		Engine.Run(0.02f);
		body.velocity = new Vector2(3, 1);
		body.angularVelocity = 5;
		stay.transform.localPosition = new Vector3(1, 1, 0);
		Engine.Run(0.02f);
		near(new Vector3(0.2f, 0.4f, 0), stay.transform.localPosition);
		Assert.True(body.velocity == Vector2.zero && body.angularVelocity == 0);
	}

	[Fact]
	public void UpgradesShop()
	{
		// Ship 2 is owned, so its coin price is hidden. Selecting it stores 1 under
		// UPGRADES_SELECTED_SHIP_2, moves the selection frame and shows only the second ship
		// model.
		Game.UPGRADES_SHIP_2 = true;
		Game.PLAYER_COINS = 300;
		Upgrades shop = ShopScene.build();
		Engine.Run(0.02f);
		Assert.False(shop.buyShips[1].transform.FindChild("coins").gameObject.activeSelf);
		Assert.True(shop.buyShips[0].transform.FindChild("frame_selected").gameObject.activeSelf);
		shop.setSelectedShip(2);
		Engine.Run(0.02f);
		Assert.True(Game.UPGRADES_SELECTED_SHIP_2 && !Game.UPGRADES_SELECTED_SHIP_1);
		Assert.Equal(1, PlayerPrefs.GetInt("UPGRADES_SELECTED_SHIP_2"));
		Assert.False(shop.buyShips[0].transform.FindChild("frame_selected").gameObject.activeSelf);
		Assert.True(shop.buyShips[1].transform.FindChild("frame_selected").gameObject.activeSelf);
		Assert.Equal(new[] { false, true, false }, ShopScene.ships.ships.Select(s => s.activeSelf));
		// Ship 3 is not owned. With 300 coins the choice opens modal_confirm and leaves ship 2
		// selected, while RuleTests shows 299 coins opening modal_invalid.
		shop.setSelectedShip(3);
		Engine.Run(0.5f);
		Assert.Equal(new[] { "modal_confirm" }, Application.loadedLevels);
		Assert.NotNull(GameObject.Find("modal/holder/purchaseItem"));
		Assert.True(Game.UPGRADES_SELECTED_SHIP_2);
	}

	[Fact]
	public void ScreenPlacement()
	{
		// Orthographic size 1 shows 2 world units of height. At 500 by 1000 pixels the aspect is
		// 0.5, so the width is 1 unit and the top left corner is (-0.5, 1).
		Camera camera = make<Camera>("camera", c => { c.orthographicSize = 1; c.pixelWidth = 500; c.pixelHeight = 1000; });
		camera.gameObject.tag = "MainCamera";
		setPosition left = make<setPosition>("left", p => { p.left = true; p.top = true; });
		near(new Vector3(-0.5f, 1, 0), left.transform.position);
		// A middle fill keeps x at 0.3 and sets y to 0. The expected scale (2, 4) is the 1 by 2
		// unit screen divided by a sprite size of 0.5.
		setPosition fill = make<setPosition>("fill", p =>
		{
			p.middle = true;
			p.sizeFillScreen = true;
			p.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(new Vector3(0.5f, 0.5f, 0)) };
			p.transform.position = new Vector3(0.3f, 0.9f, 0);
		});
		near(new Vector3(0.3f, 0, 0), fill.transform.position);
		near(new Vector3(2, 4, 1), fill.transform.localScale);
	}

	[Fact]
	public void ScreenshotUtility()
	{
		// One frame of Utility saves one screenshot named Screenshot.png, and GetScreenshotPath
		// puts that name under persistentDataPath.
		make<Utility>("utility");
		Engine.Run(0.02f);
		Assert.Equal(new[] { "Screenshot.png" }, Application.screenshots);
		Assert.Equal(Path.Combine(Application.persistentDataPath, "Screenshot.png"), Utility.GetScreenshotPath());
	}

	[Fact]
	public void DisabledFeatureDemoScreens()
	{
		// After one frame, the two demo screens must give two NPDisabledFeatureDemo components on
		// the object.
		GameObject screen = new GameObject("demo");
		screen.AddComponent<AddressBookDemo>();
		screen.AddComponent<CloudServicesDemo>();
		Engine.Run(0.02f);
		Assert.Equal(2, screen.GetComponents<NPDisabledFeatureDemo>().Length);
	}
}
