// The game's jobs, each through the host's scene as the program joins it, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Each test gets its own instance, so this writer starts empty; the host prints its sounds,
	/// ads, opened addresses and analytics to the console, and the tests search this text for them.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// Runs before every test. Prefs are cleared before the build, so the build sees no stored
	/// candy, score or skin; a test that wants stored values sets them and calls Build again.
	/// </summary>
	public GameTests()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Host.Build();
	}

	/// <summary>
	/// Looked up on every use, because each Build makes a new scene and any found object would be
	/// stale.
	/// </summary>
	static GUIManager Gui { get { return GameObject.Find("UI Root").GetComponent<GUIManager>(); } }

	static Transform Player { get { return GameObject.Find("Player").transform; } }

	/// <summary>
	/// The children of "Tiles" hold the tiles that are idle, one group for each kind.
	/// </summary>
	static Transform Pool(string name) { return GameObject.Find("Tiles").transform.FindChild(name); }

	/// <summary>
	/// Returns the tiles in play whose layer is one of those given. The tests treat layers 12, 15
	/// and 17 as hooks and 16 as candy.
	/// </summary>
	static Transform[] InPlay(params int[] layers)
	{
		return GameObject.Find("GameTiles").transform.Cast<Transform>().Where(t => layers.Contains(t.gameObject.layer)).ToArray();
	}

	/// <summary>
	/// The start hook is left out, so the caught hook always scores. First throws if no other hook
	/// is in play.
	/// </summary>
	static Transform LowestHook { get { return InPlay(12, 15, 17).Where(h => h.name != "StartHook").OrderBy(h => h.position.y).First(); } }

	/// <summary>
	/// Runs the commands in order and returns the status of the last one, or null when none is
	/// given.
	/// </summary>
	static string Do(params string[] commands)
	{
		string status = null;
		foreach (string command in commands) status = Host.Do(command);
		return status;
	}

	/// <summary>
	/// Velocity is cleared so the body doesn't carry its old speed past the spot it was put on.
	/// </summary>
	static void Put(Vector3 position)
	{
		Player.position = position;
		Player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}

	// Lets go, waits out the 0.3 s in which no hook is caught, then puts the player beside the hook.
	static void Catch(Transform hook)
	{
		// The rope is dropped with press and release. After the 0.4 s wait the player is put 0.3
		// to the right of the hook, and the 0.04 s wait lets physics see the touch.
		Do("press", "release", "wait 0.4");
		Put(hook.position + new Vector3(0.3f, 0f, 0f));
		Do("wait 0.04");
	}

	// Lets go away from every hook and the pools, and falls off the bottom.
	static void Fall()
	{
		// At x = 6 no hook or pool is within reach. The 2 s wait is long enough for the body to
		// drop below the bottom.
		Do("press", "release");
		Put(new Vector3(6f, Player.position.y, 0f));
		Do("wait 2");
	}

	[Fact]
	public void StartBuildsTheLevelAndHangsThePlayer()
	{
		PlayerPrefs.SetInt("Candy", 7);
		Host.Build();
		// The scene holds one level, which is one of five layouts.
		Assert.Matches(@"^Level[1-5]x4\(Clone\)$", GameObject.Find("Scene").transform.GetChild(0).name);
		// Layer-13 tiles stand 14.3 apart: 0, 14.3 and 28.6.
		Assert.Equal(new[] { 0, 14.3, 28.6 }, InPlay(13).Select(t => Math.Round(t.position.y, 1)).OrderBy(y => y));
		Assert.Equal(5, InPlay(12, 15, 17).Length);
		Assert.True(InPlay(12, 15, 17).Count(h => h.tag == "BGHook") >= 1);
		// Besides the 5 hooks in play, the three hook pools hold 16 more.
		Assert.Equal(16, Pool("HookTiles").childCount + Pool("BigHookTiles").childCount + Pool("SpeedHookTiles").childCount);
		// Four candies exist, whether they sit in the pool or in play.
		Assert.Equal(4, Pool("CandyTiles").childCount + InPlay(16).Length);
		Assert.Contains("sound Music (loop)", output.ToString());
		Assert.Equal("7", Gui.candy.text);
		Assert.True(Gui.menu.activeSelf);
		Assert.Equal("StartHook", Player.GetComponent<DistanceJoint2D>().connectedBody.name);
	}

	[Fact]
	public void LoadLevelFadesTheMenuOutAndStartsTheRun()
	{
		Do("press", "release");
		// Before the run starts, a press gives no sideways push.
		Assert.Equal(0f, Player.GetComponent<Rigidbody2D>().velocity.x, 2);
		Do("click LoadLevel", "wait 0.3");
		// Halfway through the fade the menu is still shown but partly clear.
		Assert.True(Gui.menu.GetComponent<UIPanel>().alpha < 1f);
		Do("wait 0.3");
		Assert.False(Gui.menu.activeSelf);
		// Once hidden, the menu's alpha is back at 1, ready to be shown again.
		Assert.Equal(1f, Gui.menu.GetComponent<UIPanel>().alpha);
		Assert.True(Gui.ScoreHud.activeSelf);
		Assert.True(Camera.main.GetComponent<LevelGenerator>().inGame);
		Do("press");
		Assert.True(Player.GetComponent<Rigidbody2D>().velocity.x > 0.4f);
	}

	[Fact]
	public void HoldingSwingsFasterAndReleasingFlies()
	{
		Do("click LoadLevel", "wait 0.6", "press", "wait 0.3");
		Assert.True(Player.GetComponent<Rigidbody2D>().velocity.sqrMagnitude > 1f);
		Do("release");
		// Releasing takes the rope joint off the player.
		Assert.Null(Player.GetComponent<DistanceJoint2D>());
		Assert.Contains("sound Disconnect", output.ToString());
		Put(GameObject.Find("StartHook").transform.position);
		// Only 0.2 s have passed since release, inside the 0.3 s in which no hook is caught, so
		// touching the hook does nothing.
		Do("wait 0.2");
		Assert.Null(Player.GetComponent<DistanceJoint2D>());
		Put(GameObject.Find("StartHook").transform.position);
		// Now 0.4 s have passed in all, so the same hook is caught.
		Do("wait 0.2");
		Assert.NotNull(Player.GetComponent<DistanceJoint2D>());
	}

	[Fact]
	public void CatchingANewHookScoresAndHangsOnIt()
	{
		Do("click LoadLevel", "wait 0.6");
		Transform hook = LowestHook;
		Catch(hook);
		Assert.Same(hook.GetComponent<Rigidbody2D>(), Player.GetComponent<DistanceJoint2D>().connectedBody);
		Assert.Equal("1", Gui.score.text);
		Assert.Contains("sound Connect", output.ToString());
	}

	[Fact]
	public void CatchingTheSameHookAgainScoresNothing()
	{
		Do("click LoadLevel", "wait 0.6");
		// Catching the start hook again gives no point.
		Catch(GameObject.Find("StartHook").transform);
		Assert.Equal("0", Gui.score.text);
		Transform hook = LowestHook;
		Catch(hook);
		Catch(hook);
		Assert.Equal("1", Gui.score.text);
	}

	[Fact]
	public void RopeLengthAndPushFollowTheHookTag()
	{
		Do("click LoadLevel", "wait 0.6");
		Transform hook = LowestHook;
		// Reads the private push value; if the field is renamed, GetField returns null and the
		// test throws.
		FieldInfo speed = typeof(PlayerController).GetField("speed", BindingFlags.Instance | BindingFlags.NonPublic);
		// For each tag, the rope length and push that the caught hook must give. Any tag besides
		// BGHook and Hook gives length 1 and push 12.
		foreach (var (tag, length, push) in new[] { ("BGHook", 1.6f, 10f), ("Hook", 1.3f, 10.5f), ("Untagged", 1f, 12f) })
		{
			hook.gameObject.tag = tag;
			Catch(hook);
			Assert.Equal(length, Player.GetComponent<DistanceJoint2D>().distance);
			Assert.Equal(push, (float)speed.GetValue(Player.GetComponent<PlayerController>()));
		}
	}

	[Fact]
	public void TouchingCandyCountsItAndSendsItBack()
	{
		Do("click LoadLevel", "wait 0.6");
		Transform candy = Pool("CandyTiles").GetChild(0);
		// A pool candy is moved into play right on the player.
		candy.parent = GameObject.Find("GameTiles").transform;
		candy.position = Player.position;
		Do("wait 0.04");
		Assert.Equal(1, PlayerPrefs.GetInt("Candy"));
		Assert.Equal("1", Gui.candy.text);
		Assert.Contains("sound CandySound", output.ToString());
		// A touched candy goes back to its pool.
		Assert.Equal("CandyTiles", candy.parent.name);
	}

	[Fact]
	public void FallingOffTheBottomShowsTheReplayMenu()
	{
		Do("click LoadLevel", "wait 0.6");
		Catch(LowestHook);
		Fall();
		Assert.True(Gui.ReplayMenu.activeSelf);
		Assert.False(Gui.ScoreHud.activeSelf);
		Assert.Equal("1", Gui.currentHudScore.text);
		// With prefs cleared, the stored best was 0, so a score of 1 becomes the best.
		Assert.Equal("1", Gui.bestHudScore.text);
		Assert.Equal(1, PlayerPrefs.GetInt("Score"));
	}

	[Fact]
	public void TheBestIsKeptOnlyWhenBeatenAndAdsWaitForTheFourthMenu()
	{
		PlayerPrefs.SetInt("Score", 3);
		// A score of 2 doesn't beat the stored 3, so both the shown best and the stored best stay
		// 3.
		Gui.currentScore = 2;
		Gui.showReplayMenu();
		Assert.Equal("3", Gui.bestHudScore.text);
		Assert.Equal(3, PlayerPrefs.GetInt("Score"));
		Gui.currentScore = 9;
		Gui.showReplayMenu();
		Gui.showReplayMenu();
		Assert.Equal("9", Gui.bestHudScore.text);
		Assert.Equal(9, PlayerPrefs.GetInt("Score"));
		// Three showings in all bring no ad.
		Assert.DoesNotContain("ad shown", output.ToString());
		// Many more showings must bring one.
		for (int i = 0; i < 300; i++) Gui.showReplayMenu();
		Assert.Contains("ad shown", output.ToString());
	}

	[Fact]
	public void ADeathContactPunchesAndEndsTheRun()
	{
		Do("click LoadLevel", "wait 0.6");
		// A trigger tagged Death, placed on the player, ends the run.
		GameObject spikes = new GameObject("Spikes") { tag = "Death" };
		spikes.AddComponent<CircleCollider2D>().isTrigger = true;
		spikes.transform.position = Player.position;
		Do("wait 0.04");
		Assert.Contains("sound Punch", output.ToString());
		Assert.True(Gui.ReplayMenu.activeSelf);
	}

	[Fact]
	public void ReplayAndHomeResetTheLevel()
	{
		Do("click LoadLevel", "wait 0.6");
		Catch(LowestHook);
		Do("wait 2");
		Fall();
		Transform level = GameObject.Find("Scene").transform.GetChild(0);
		// Tiles in play, besides the start hook, with their heights before the replay.
		var before = InPlay(12, 15, 16, 17).Where(t => t.name != "StartHook").Select(t => (tile: t, y: t.position.y)).ToList();
		Do("click ReplayLevel", "wait 1");
		Assert.Equal("0", Gui.score.text);
		Assert.True(Gui.ScoreHud.activeSelf);
		Assert.False(Gui.fadingCamera.activeSelf);
		// After a replay the fading cover is hidden and its alpha is 0.36.
		Assert.Equal(0.36f, Gui.fadingCameraAlpha.alpha);
		Assert.NotSame(level, GameObject.Find("Scene").transform.GetChild(0));
		Assert.Equal(1, GameObject.Find("Scene").transform.childCount);
		// Every tile that was in play has either left play or moved.
		Assert.All(before, t => Assert.True(t.tile.parent.name != "GameTiles" || t.tile.position.y != t.y));
		Assert.Equal(new[] { 0, 14.3, 28.6 }, InPlay(13).Select(t => Math.Round(t.position.y, 1)).OrderBy(y => y));
		Transform start = GameObject.Find("StartHook").transform;
		Assert.Same(start.GetComponent<Rigidbody2D>(), Player.GetComponent<DistanceJoint2D>().connectedBody);
		// 1.69 is 1.3 squared, so the player hangs 1.3 from the start hook.
		Assert.Equal(1.69f, (Player.position - start.position).sqrMagnitude, 2);
		Assert.Equal(0f, Camera.main.transform.position.y);
		Fall();
		Do("click HomeClick", "wait 1");
		Assert.True(Gui.menu.activeSelf);
		Assert.False(Gui.ScoreHud.activeSelf);
		Assert.False(Gui.ReplayMenu.activeSelf);
	}

	[Fact]
	public void ClimbingRecyclesTilesAndMovesTheView()
	{
		Do("click LoadLevel", "wait 0.6");
		Transform level = GameObject.Find("Scene").transform.GetChild(0);
		float top = InPlay(12, 15, 17).Max(h => h.position.y);
		for (int i = 0; i < 3; i++)
		{
			// Catches the highest hook three times. Each 4 s wait lets the view rise and lower
			// tiles leave play.
			Catch(InPlay(12, 15, 17).OrderBy(h => h.position.y).Last());
			Do("wait 4");
		}
		// The start hook has left play and sits in the hook pool.
		Assert.Equal("HookTiles", GameObject.Find("StartHook").transform.parent.name);
		// A new layer-13 tile stands one step, 14.3, above 28.6.
		Assert.Contains(42.9, InPlay(13).Select(t => Math.Round(t.position.y, 1)));
		Assert.True(InPlay(12, 15, 17).Max(h => h.position.y) > top);
		Assert.True(Camera.main.transform.position.y > 10f);
		// The level's first child has risen with the view, and its last has gone off to the left.
		Assert.True(level.GetChild(0).position.y > 10f);
		Assert.True(level.GetChild(level.childCount - 1).position.x < -5f);
	}

	[Fact]
	public void OutOfBoundsSendsEachLayerToItsPool()
	{
		Transform gameTiles = GameObject.Find("GameTiles").transform;
		Transform[] tiles = { Pool("HookTiles").GetChild(0), Pool("BigHookTiles").GetChild(0), Pool("SpeedHookTiles").GetChild(0), Pool("CandyTiles").GetChild(0) };
		Transform mountain = GameObject.Find("GameMountains").transform;
		GameObject junk = new GameObject("Junk");
		foreach (Transform tile in tiles.Append(mountain).Append(junk.transform))
		{
			tile.parent = gameTiles;
			// Every tile is put at y = −20, below the view.
			tile.position = new Vector3(0f, -20f, 0f);
		}
		// LoadLevel runs the first pass at once; tiles side by side must all go in that one pass.
		Do("click LoadLevel");
		Assert.Equal(new[] { "HookTiles", "BigHookTiles", "SpeedHookTiles", "CandyTiles" }, tiles.Select(t => t.parent.name));
		// Out of bounds, the mountain is moved up to 42.9 and not pooled.
		Assert.Equal(42.9, Math.Round(mountain.position.y, 1));
		// A child with none of the known layers is destroyed. Unity's bool test on a destroyed
		// object is false.
		Assert.False(junk);
	}

	[Fact]
	public void SkinMenuSellsAndSelectsSkins()
	{
		PlayerPrefs.SetInt("Candy", 12);
		// A stored 1 under a skin's name marks that skin as owned, so its buy button is off.
		PlayerPrefs.SetInt("Player5", 1);
		Transform menu = Gui.reSkinMenu.transform;
		Do("click CharacterMenu", "wait 0.6");
		// The menu slides open to y = 0.
		Assert.Equal(0f, menu.localPosition.y);
		Assert.False(GameObject.Find("Player5").GetComponent<UIButton>().isEnabled);
		Assert.Contains("skin 3, wears Player3", Do("click ChangeSkin Player3"));
		// Skin 3 costs 10, so 12 candies leave 2.
		Assert.Equal(2, PlayerPrefs.GetInt("Candy"));
		Assert.Equal("2", Gui.candy.text);
		Assert.True(GameObject.Find("Player3").transform.GetChild(1).gameObject.activeSelf);
		Assert.Contains("skin 2, wears Player2", Do("click SetSkin Player2"));
		Assert.False(menu.gameObject.activeSelf);
		// Choosing a skin closes the menu and slides it back to −900.
		Assert.Equal(-900f, menu.localPosition.y);
		Do("click CharacterMenu", "click CloseReSkinMenu");
		Assert.False(menu.gameObject.activeSelf);
		// A second click on CharacterMenu closes the menu.
		Do("click CharacterMenu", "click CharacterMenu");
		Assert.False(menu.gameObject.activeSelf);
	}

	[Fact]
	public void SkinsCostTheirPriceAndTooLittleCandyBuysNothing()
	{
		Do("click CharacterMenu");
		// Prices of skins 2 to 8, in order.
		int[] prices = { 5, 10, 25, 50, 100, 150, 200 };
		for (int skin = 2; skin <= 8; skin++)
		{
			int price = prices[skin - 2];
			PlayerPrefs.SetInt("Candy", price - 1);
			Do("click ChangeSkin Player" + skin);
			Assert.Equal(price - 1, PlayerPrefs.GetInt("Candy"));
			// One candy short buys nothing, and the worn skin stays the one bought in the round
			// before.
			Assert.Equal(skin - 1, PlayerPrefs.GetInt("Skin"));
			PlayerPrefs.SetInt("Candy", price);
			Do("click ChangeSkin Player" + skin);
			// The exact price buys the skin and leaves no candy.
			Assert.Equal(0, PlayerPrefs.GetInt("Candy"));
			Assert.Equal(skin, PlayerPrefs.GetInt("Skin"));
		}
	}

	[Fact]
	public void LeaderboardSignsInAndShowsTheBest()
	{
		PlayerPrefs.SetInt("Score", 5);
		Do("click ShowLeaderboard");
		Assert.True(Social.localUser.authenticated);
		// The stored best is sent to the named board after sign-in.
		Assert.Contains("leaderboard " + SyriVio.Score.leaderboard_high_scores + ": best 5", output.ToString());
	}

	[Fact]
	public void RateShareAndPlayButtonsClickAndOpenTheirAddresses()
	{
		Do("click Rate");
		// The address opens only after a delay, not on the click.
		Assert.DoesNotContain("open market", output.ToString());
		Do("wait 0.2");
		Assert.Contains("open market://details?id=com.milelin.syrivio", output.ToString());
		Gui.currentScore = 12;
		Do("click ShareText", "wait 0.2", "click GooglePlay");
		// The shared mail body carries the current score.
		Assert.Matches("open mailto:.*body=[^&]*12", output.ToString());
		// Each of the three button clicks plays one click sound.
		Assert.Equal(3, output.ToString().Split("sound Click").Length - 1);
	}

	[Fact]
	public void RodsPointAtThePlayerAndAnalyticsStarts()
	{
		Assert.Contains("analytics session started", output.ToString());
		Transform rod = GameObject.Find("StartHook").transform.GetChild(0);
		// Puts the player 1.3 to the right of the start hook's rod.
		Put(rod.position + new Vector3(1.3f, 0f, 0f));
		Do("wait 0.02");
		AssertPointsAtPlayer(rod);
		Do("click LoadLevel", "wait 0.6");
		Transform hook = LowestHook;
		Catch(hook);
		// Once another hook is caught, the start hook's rod is hidden and the new hook's rod
		// points at the player.
		Assert.False(rod.gameObject.activeSelf);
		AssertPointsAtPlayer(hook.GetChild(0));
	}

	// The rod's own up axis, after a turn about z only, points at the player.
	static void AssertPointsAtPlayer(Transform rod)
	{
		Assert.True(rod.gameObject.activeSelf);
		// For a turn about z only, the quaternion is (0, 0, sin(a/2), cos(a/2)), so twice atan2(z,
		// w) gives back the angle a.
		double angle = 2 * Math.Atan2(rod.localRotation.z, rod.localRotation.w);
		Vector2 toPlayer = ((Vector2)(Player.position - rod.position)).normalized;
		// Turning the up axis by a gives (−sin a, cos a). Both parts must match the direction to
		// the player to one decimal place.
		Assert.Equal(toPlayer.x, -Math.Sin(angle), 1);
		Assert.Equal(toPlayer.y, Math.Cos(angle), 1);
	}
}
