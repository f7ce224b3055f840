/*
 * Xunit tests for the limits, branches and error paths behind the JobTests scenarios, such as
 * score thresholds, coin prices, enemy scaling, input while paused, win triggers and the variants
 * of the bomb, shooter, spawner and life-limit scripts. Like JobTests, each test changes Game
 * flags or prefabs first, builds its scene through the Scene base class, advances time and then
 * asserts. Tests that loop over several cases call game() again on each pass.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Scene
{
	[Fact]
	public void StarsAtTheThresholds()
	{
		// With a target of 100, 80 points must light two stars and 55 must light one. Since 90
		// gives three in JobTests.Win, the step from two to three stars lies between 80 and 90.
		foreach (int[] scoreAndStars in new[] { new[] { 80, 2 }, new[] { 55, 1 } })
		{
			game();
			Engine.Run(0.02f);
			Game.GAME_CURRENT_STAGE_TARGET_SCORE = 100;
			PlayerManager.instance.addScore(scoreAndStars[0]);
			Application.LoadLevelAdditive("modal_win");
			Transform modal = GameObject.Find("modal_win").transform;
			Assert.Equal(scoreAndStars[1], Enumerable.Range(1, 3).Count(i => modal.FindChild("star" + i).FindChild("1").gameObject.activeSelf));
		}
	}

	[Fact]
	public void LockedItemWithTooFewCoins()
	{
		// 299 coins, one short of the 300 that buy ship 3 in JobTests, opens modal_invalid and
		// keeps ship 1 selected.
		Game.PLAYER_COINS = 299;
		Upgrades shop = ShopScene.build();
		Engine.Run(0.02f);
		shop.setSelectedShip(3);
		Engine.Run(0.5f);
		Assert.Equal(new[] { "modal_invalid" }, Application.loadedLevels);
		Assert.True(Game.UPGRADES_SELECTED_SHIP_1 && !Game.UPGRADES_SELECTED_SHIP_3);
	}

	[Fact]
	public void SurvivalCoinCounts()
	{
		Game.LEVEL_SURVIVAL = true;
		game();
		// Each pair gives releaseCoins before and after the game adjusts it in survival: 0 becomes
		// 1, 3 becomes 5 and 8 stays 8. The chance of 10 becomes 100 with a random amount.
		int[][] coinsBeforeAndAfter = { new[] { 0, 1 }, new[] { 3, 5 }, new[] { 8, 8 } };
		Enemies[] enemies = coinsBeforeAndAfter.Select((c, i) =>
		{
			Enemies prefab = enemyPrefab("enemies_" + i);
			prefab.releaseCoins = c[0];
			prefab.releaseCoinsChance = 10;
			return enemy("enemies_" + i, Vector3.zero);
		}).ToArray();
		Assert.Equal(coinsBeforeAndAfter.Select(c => c[1]), enemies.Select(e => e.releaseCoins));
		Assert.All(enemies, e => Assert.True(e.releaseCoinsRandomAmount && e.releaseCoinsChance == 100));
	}

	[Fact]
	public void StageTwentyEightScaling()
	{
		Game.GAME_STAGE_SELECTED = 28;
		game();
		// At stage 28, health 10 becomes 15, 40 becomes 50 and 60 stays 60, and the first enemy is
		// worth 40 points.
		int[][] healthBeforeAndAfter = { new[] { 10, 15 }, new[] { 40, 50 }, new[] { 60, 60 } };
		Enemies[] enemies = healthBeforeAndAfter.Select((h, i) =>
		{
			Enemies prefab = enemyPrefab("enemies_" + i);
			prefab.health = h[0];
			return enemy("enemies_" + i, Vector3.zero);
		}).ToArray();
		Engine.Run(0.02f);
		Assert.Equal(healthBeforeAndAfter.Select(h => h[1]), enemies.Select(e => e.health));
		Assert.Equal(40, enemies[0].score);
	}

	[Fact]
	public void ShipThreeHitsHarder()
	{
		Game.UPGRADES_SELECTED_SHIP_1 = false;
		Game.UPGRADES_SELECTED_SHIP_3 = true;
		game();
		Engine.Run(0.02f);
		// With ship 3 selected, a single hit leaves the boss at 98 health.
		Enemies boss = enemy("enemies_boss1", Vector3.zero);
		hit(boss);
		Assert.Equal(98, boss.health);
	}

	[Fact]
	public void TouchesIgnoredWhilePaused()
	{
		game();
		GameScene.button.move = true;
		Engine.Run(0.02f);
		// Touches made while paused must neither move the player nor spawn anything, even after
		// unpausing and 0.5 s of play.
		TimeAdjust.setPause();
		Vector3 at = GameScene.player.transform.position;
		GameScene.button.OnTouchDown(new Vector2(0, 0));
		GameScene.button.OnTouchMove(new Vector2(0, 0));
		GameScene.button.OnTouchHold(new Vector2(0, 0));
		TimeAdjust.setUnPause();
		Engine.Run(0.5f);
		Assert.Equal(at, GameScene.player.transform.position);
		Assert.Equal(0, GameScene.pool.transform.childCount);
	}

	[Fact]
	public void JoystickDeadZone()
	{
		Game.OPTIONS_CONTROLS_CLASSIC = false;
		game();
		GameScene.button.move = true;
		GameScene.button.attack = GameScene.button.bomb = false;
		Engine.Run(0.02f);
		Vector3 at = GameScene.player.transform.position;
		// With the classic controls off, a 40 px drag stays inside the dead zone. A 100 px drag
		// moves the player 1.5 units in 1 s, and lifting the touch leaves it there.
		GameScene.button.OnTouchDown(new Vector2(300, 300));
		GameScene.button.OnTouchMove(new Vector2(340, 300));
		Engine.Run(0.5f);
		Assert.Equal(at, GameScene.player.transform.position);
		GameScene.button.OnTouchMove(new Vector2(400, 300));
		Engine.Run(1);
		near(at + new Vector3(1.5f, 0, 0), GameScene.player.transform.position);
		GameScene.button.OnTouchUp();
		Engine.Run(0.5f);
		near(at + new Vector3(1.5f, 0, 0), GameScene.player.transform.position);
	}

	[Fact]
	public void WinTriggerEnemies()
	{
		// Both the bomb and a hit kill the win-trigger enemy at once. With winDelay 1, nothing has
		// loaded by 0.9 s and modal_win has loaded by 1.1 s.
		foreach (bool bombed in new[] { true, false })
		{
			game();
			Engine.Run(0.02f);
			Enemies boss = enemyPrefab("enemies_boss1");
			boss.triggerWin = true;
			boss.winDelay = 1;
			boss.health = 25;
			Enemies win = enemy(bombed ? "enemies_boss1" : "trigger_win", Vector3.zero);
			if (bombed) GameScene.button.OnTouchDown(new Vector2(320, 200));
			else hit(win);
			Assert.False(win.gameObject.activeInHierarchy);
			Engine.Run(0.9f);
			Assert.Empty(Application.loadedLevels);
			Engine.Run(0.2f);
			Assert.Equal(new[] { "modal_win" }, Application.loadedLevels);
		}
	}

	[Fact]
	public void BossStage()
	{
		Game.GAME_STAGE_SELECTED = 9;
		game(true);
		GameScene.play(30);
		// Stage 9 must bring exactly one boss group within 30 s, along with a Boss warning. Its
		// enemy carries triggerWin and is gone 25 s later, with modal_win loaded.
		Enemies boss = active("enemies_boss1").Single().GetChild(0).GetComponent<Enemies>();
		Assert.Equal("Boss", message("message_warning"));
		Assert.True(boss.triggerWin);
		GameScene.play(25);
		Assert.False(boss.gameObject.activeInHierarchy);
		Assert.Equal(new[] { "modal_win" }, Application.loadedLevels);
	}

	[Fact]
	public void StoryOutroPastTheLastStage()
	{
		// Stage 37 loads story_outro within 5 s, pools nothing and sets no skybox.
		Game.GAME_STAGE_SELECTED = 37;
		game(true);
		Engine.Run(5);
		Assert.Equal(new[] { "story_outro" }, Application.loadedLevels);
		Assert.Equal(0, GameScene.pool.transform.childCount);
		Assert.Null(RenderSettings.skybox);
	}

	[Fact]
	public void StageLookRanges()
	{
		// Stage 28 picks Level3 and keeps the preset colour (green stays 2). Survival at stage 9
		// picks Level1 and sets a red between 100 and 139.
		LevelSpawner.LEVEL_COLOR = new Color32(1, 2, 3, 1);
		Game.GAME_STAGE_SELECTED = 28;
		game(true);
		Engine.Run(0.02f);
		Assert.Equal("Level3", RenderSettings.skybox.name);
		Assert.Equal(2, LevelSpawner.LEVEL_COLOR.g);
		Game.GAME_STAGE_SELECTED = 9;
		Game.LEVEL_SURVIVAL = true;
		game(true);
		Engine.Run(0.02f);
		Assert.Equal("Level1", RenderSettings.skybox.name);
		Assert.InRange(LevelSpawner.LEVEL_COLOR.r, 100, 139);
	}

	[Fact]
	public void EnemyBombExplodesOnContact()
	{
		game();
		// The 5 s delay keeps the timer out of the way, so the contact alone shows the explosion
		// and plays hitAudio. The bomb is off within 0.3 s.
		EnemyBomb bomb = JobTests.enemyBomb(5, false);
		bomb.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(GameScene.player));
		Assert.True(bomb.transform.FindChild("explosion").gameObject.activeSelf);
		Assert.Equal(new[] { bomb.hitAudio }, PlayerManager.audioGame.played);
		Engine.Run(0.3f);
		Assert.False(bomb.gameObject.activeSelf);
	}

	[Fact]
	public void ShooterOnceWithInterval()
	{
		game();
		// With shootOnce and a 0.3 s interval, the bullet fired at 0.5 s is off at 0.72 s and back
		// on at 1.02 s. After 3 s only one bullet has ever been spawned.
		spawn<EnemyShooter>("shooter", s =>
		{
			s.bullet = asset("bullet");
			s.shootDelay = 0.5f;
			s.shootOnce = s.shootIntervalEnable = true;
			s.shootInterval = 0.3f;
		});
		Engine.Run(0.52f);
		GameObject shot = GameObject.Find("bullet(Clone)");
		Engine.Run(0.2f);
		Assert.False(shot.activeSelf);
		Engine.Run(0.3f);
		Assert.True(shot.activeSelf);
		Engine.Run(2);
		Assert.Single(spawned("bullet"));
	}

	[Fact]
	public void PooledSpawnerWithoutLimit()
	{
		game();
		// Through the pool and with no limit, one spawn every 0.5 s gives ten enemies in 5.3 s.
		spawn<EnemySpawner>("spawner", s =>
		{
			s.enemy = prefab("enemies_0").gameObject;
			s.spawnDelay = 0.5f;
		});
		Engine.Run(5.3f);
		Assert.Equal(10, spawned("enemies_0").Length);
	}

	[Fact]
	public void NoNearbyAttackFromAfar()
	{
		game();
		// At 0.6 the attacker has no children after 2 s, unlike the 0.3 case in JobTests.
		Enemies far = nearbyAttacker(0.6f);
		Engine.Run(2);
		Assert.Equal(0, far.transform.childCount);
	}

	[Fact]
	public void RandomLifeLimit()
	{
		game();
		// With random extra time after the 1 s limit, the shot is still alive at 0.96 s and is off
		// by 3.06 s.
		Transform shot = spawn<TimeLifeLimit>("shot", t =>
		{
			t.TimeLimit = 1;
			t.randomTimeAfterLimit = true;
		}).transform;
		Engine.Run(0.96f);
		Assert.True(shot.gameObject.activeSelf);
		Engine.Run(2.1f);
		Assert.False(shot.gameObject.activeSelf);
	}
}
