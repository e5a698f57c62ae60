/*
 * Drives the example's scenes the way the host does, through Scenes.Load, Host.Run and engine
 * frames. It checks what a player would see: shown objects, label text, saved PlayerPrefs values
 * and the loaded scene. PlayerPrefs and Time.timeScale are static and outlive a test, so the
 * constructor resets them, while each Load replaces the engine's objects and coroutines. Frames
 * steps the engine directly and, unlike Host, adds no start frame after a scene switch.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//the engine's state is static, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//one test for each thing the game does, then the rules they rest on; each drives the example's scenes as the host does
public class GameTests {

	public GameTests () {
		// xUnit makes a new instance for each test, so this reset runs before every one.
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
	}

	//the scene from the example's builder, after its first frame
	static void Load (string scene) {
		Scenes.Load(scene);
		// One frame lets the new scene's scripts run Start before the test looks.
		Frames(1);
	}

	static void Level (int level) {
		PlayerPrefs.SetInt("CurrentLevel", level);
		// Levels 1 to 10 share the "Level" scene and levels from 11 on share "Level1";
		// CurrentLevel tells them apart, so Level(21) builds "Level1" for level 21.
		Load(level < 11 ? "Level" : "Level1");
	}

	static void Frames (int count) {
		for (int i = 0; i < count; i++)
			Engine.Frame(1f / 60);
	}

	/// <summary>
	/// First throws when no object has the name, which fails the test; for repeated names it
	/// returns the earliest built.
	/// </summary>
	static GameObject Find (string name) { return Engine.Objects.First(o => o.name == name); }
	static bool Shown (string name) { return Find(name).activeInHierarchy; }
	static string Text (string name) { return Find(name).GetComponent<Text>().text; }
	static GameManager Game () { return Find("GameManager").GetComponent<GameManager>(); }
	static float Timing () { return Find("TimerObject").GetComponent<TimerScript>().Timing; }

	static void Collect (int rings) {
		for (int n = 1; n <= rings; n++)
			Host.Run("collect " + n);
	}

	//ends level 1 by finishing it or by a crash
	static void End (bool finish) {
		// Level 1 asks for one ring ("Circles : 0/1"), so one collect and a ride to the finish end
		// it.
		Level(1);
		if (finish) {
			Collect(1);
			Host.Run("ride");
		}
		else {
			// The crash flag is set directly on the GameManager, and one frame lets it react.
			Game().CrashingGameOver = true;
			Frames(1);
		}
	}

	[Fact]
	public void BrowseBikes () {
		// Bike3 is owned and Bike1 selected. The selected bike shows SelectedText, an owned one
		// shows Select, and an unowned one shows Buy, BuyLock and CostText. Two Previous clicks
		// from Bike2 stay on Bike1 and three Next clicks end on Bike3, so paging stops at both
		// ends.
		PlayerPrefs.SetInt("Bike3", 1);
		PlayerPrefs.SetInt("SelectedBike", 1);
		Load("MainMenuScene");
		Host.Run("click Bikes");
		Assert.True(Shown("Select") && !Shown("Buy") && !Shown("BuyLock") && !Shown("CostText") && Shown("SelectedText"));
		Host.Run("click Next");
		Assert.True(Shown("Bike2") && !Shown("Bike1") && Shown("BuyLock") && Shown("Buy") && Shown("CostText") && !Shown("Select") && !Shown("SelectedText"));
		Host.Run("click Previous");
		Host.Run("click Previous");
		Assert.True(Shown("Bike1") && Shown("SelectedText"));
		Host.Run("click Next");
		Host.Run("click Next");
		Host.Run("click Next");
		Assert.True(Shown("Bike3") && Shown("Select") && !Shown("BuyLock") && !Shown("Buy"));
	}

	[Fact]
	public void BuyBike () {
		// 10500 coins against the 10000 cost: BuyLock hides when the coins suffice, and buying
		// leaves 500.
		PlayerPrefs.SetInt("coins", 10500);
		Load("MainMenuScene");
		Host.Run("click Bikes");
		Host.Run("click Next");
		Assert.True(!Shown("BuyLock") && Shown("Buy"));
		Host.Run("click Buy");
		Assert.Equal(1, PlayerPrefs.GetInt("Bike2"));
		Assert.Equal(500, PlayerPrefs.GetInt("coins"));
		Assert.True(!Shown("BuyLock") && !Shown("Buy") && !Shown("CostText") && Shown("Select"));
	}

	[Fact]
	public void BuyWithTooFewCoinsChangesNothing () {
		// One coin short; HasKey shows that no Bike2 entry is written at all.
		PlayerPrefs.SetInt("coins", 9999);
		Load("MainMenuScene");
		Host.Run("click Bikes");
		Host.Run("click Next");
		Host.Run("click Buy");
		Assert.False(PlayerPrefs.HasKey("Bike2"));
		Assert.Equal(9999, PlayerPrefs.GetInt("coins"));
		Assert.True(Shown("BuyLock") && Shown("Buy") && Shown("CostText"));
	}

	[Fact]
	public void SelectBikeRidesItInALevel () {
		PlayerPrefs.SetInt("Bike2", 1);
		Load("MainMenuScene");
		Host.Run("click Bikes");
		Host.Run("click Next");
		Host.Run("click Select");
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedBike"));
		Assert.True(Shown("SelectedText"));
		Level(1);
		Assert.Equal("Motorbike2", Game().Player.name);
		Assert.True(Shown("Motorbike2") && !Shown("Player") && Shown("Control2") && !Shown("Control"));
	}

	[Fact]
	public void CoinsLine () {
		PlayerPrefs.SetInt("coins", 120);
		Load("MainMenuScene");
		Host.Run("click Bikes");
		Assert.Equal("Coins : 120", Text("Coins"));
		// The label follows the coins on each frame, not only when the panel opens.
		PlayerPrefs.SetInt("coins", 130);
		Frames(1);
		Assert.Equal("Coins : 130", Text("Coins"));
	}

	[Fact]
	public void LeaveBikeSelection () {
		Load("MainMenuScene");
		Host.Run("click Bikes");
		Host.Run("click Back");
		Assert.True(Shown("MainMenuUI") && !Shown("BikeSelectionUI"));
		Host.Run("click Bikes");
		// Escape leaves the panel like Back; Play switches the scene within the frame Host runs
		// after the click.
		Host.Run("key escape");
		Assert.True(Shown("MainMenuUI") && !Shown("BikeSelectionUI"));
		Host.Run("click Bikes");
		Host.Run("click Play");
		Assert.Equal("LevelSelectionScene", Engine.Scene);
	}

	[Fact]
	public void OpenLevelMenu () {
		Load("LevelSelectionScene");
		Assert.True(Shown("Level1") && !Shown("Level2") && !Shown("LevelSelctionScreen6"));
		Assert.False(Find("LevelSelection").GetComponent<AudioSource>().isPlaying);
		// Each Load rebuilds the scene, so these unlocks and the sound setting take effect.
		PlayerPrefs.SetInt("Level2", 1);
		PlayerPrefs.SetInt("Level6", 1);
		PlayerPrefs.SetInt("sound", 1);
		Load("LevelSelectionScene");
		// An unlocked level 6 opens the menu on its second page.
		Assert.True(Shown("Level2") && !Shown("Level3") && Shown("LevelSelctionScreen6") && Shown("Level6"));
		Assert.True(Find("LevelSelection").GetComponent<AudioSource>().isPlaying);
		PlayerPrefs.SetInt("Level11", 1);
		PlayerPrefs.SetInt("Level15", 1);
		Load("LevelSelectionScene");
		Assert.True(Shown("LevelSelctionScreen11") && Shown("Level15"));
	}

	[Fact]
	public void PageLevelMenu () {
		PlayerPrefs.SetInt("Level7", 1);
		PlayerPrefs.SetInt("Level12", 1);
		Load("LevelSelectionScene");
		Host.Run("click next");
		Assert.True(Shown("LevelSelctionScreen6") && Shown("Level7") && !Shown("Level6"));
		Host.Run("click next");
		Assert.True(Shown("LevelSelctionScreen11") && Shown("Level12") && !Shown("Level11"));
		Host.Run("click previous");
		Assert.True(!Shown("LevelSelctionScreen11") && Shown("Level7"));
		Host.Run("click previous");
		Assert.True(!Shown("LevelSelctionScreen6") && Shown("Level1"));
	}

	[Theory]
	[InlineData(1, "Level")]
	[InlineData(11, "Level1")]
	public void StartLevel (int level, string scene) {
		PlayerPrefs.SetInt("Level" + level, 1);
		Load("LevelSelectionScene");
		Host.Run("click Level" + level);
		Assert.Equal(level, PlayerPrefs.GetInt("CurrentLevel"));
		// The loading screen is up one second after the click, and the scene switch lands between
		// 2.9 and 3.1 seconds.
		Host.Run("wait 1");
		Assert.True(Shown("LoadingScreen"));
		Assert.Equal(31, Find("LoadingBar").GetComponent<Slider>().value);
		Host.Run("wait 1.9");
		Assert.Equal("LevelSelectionScene", Engine.Scene);
		Host.Run("wait 0.2");
		Assert.Equal(scene, Engine.Scene);
	}

	[Fact]
	public void LeaveLevelMenu () {
		Load("LevelSelectionScene");
		Host.Run("click Back");
		Assert.Equal("MainMenuScene", Engine.Scene);
		Load("LevelSelectionScene");
		Host.Run("key escape");
		Assert.Equal("MainMenuScene", Engine.Scene);
	}

	[Fact]
	public void SetUpLevel () {
		PlayerPrefs.SetInt("sound", 1);
		Level(1);
		// Level 1 starts the bike at x 670 facing yaw 90, with about 35 seconds left and one frame
		// already spent.
		Assert.Equal(670, Game().Player.transform.position.x);
		Assert.Equal(90, Game().Player.transform.rotation.eulerAngles.y);
		Assert.InRange(Timing(), 34.9f, 35f);
		Assert.Equal("Circles : 0/1", Text("CollectedCirles"));
		// Ring copies sit on their points, so copy 5 shares point 5's x.
		Assert.Equal(210, Engine.Objects.Count(o => o.name == "Circle(Clone)" && o.activeSelf));
		Assert.Equal(Engine.Objects.Where(o => o.name == "CirclePoint").ElementAt(5).transform.position.x, Engine.Objects.Where(o => o.name == "Circle(Clone)").ElementAt(5).transform.position.x);
		Assert.True(Find("MainCamera").GetComponent<AudioSource>().isPlaying);
		Host.Run("wait 9.9");
		Assert.True(Shown("StartingInstructions"));
		Host.Run("wait 0.2");
		// The instructions go away around the tenth second.
		Assert.True(!Shown("StartingInstructions") && !Shown("EscapeInstructions"));
	}

	[Fact]
	public void FreeRoamingNeitherTimesOutNorShowsTheArrow () {
		Level(21);
		Host.Run("wait 2");
		Assert.True(!Shown("GameOver") && !Shown("Arrow") && !Shown("TimerObject"));
	}

	[Fact]
	public void CollectRing () {
		Level(3);
		// A collider other than the bike's Body leaves ring 2 in place, and a second "collect 1"
		// only prints, so the count reads 1 of 3.
		Find("Terrain").AddComponent<Collider>();
		GameObject[] rings = Engine.Objects.Where(o => o.name == "Circle(Clone)").ToArray();
		rings[1].SendMessage("OnTriggerEnter", Find("Terrain").GetComponent<Collider>());
		Host.Run("collect 1");
		Host.Run("collect 1");
		Assert.Equal("Circles : 1/3", Text("CollectedCirles"));
		Assert.True(!rings[0].activeSelf && rings[1].activeSelf);
	}

	[Fact]
	public void HeadsUpDisplay () {
		Level(1);
		// The static count reaches the label on the next frame.
		Parameters.Variables.BackFlipCount = 2;
		Frames(1);
		Assert.Equal("BackFlip : 2", Text("BackFlipUI"));
		//the arrow stands 100 units along x from the ring
		Assert.Equal(90, Find("Arrow").transform.rotation.eulerAngles.y, 3);
	}

	[Fact]
	public void TimerCountsGameTime () {
		Level(1);
		Host.Run("wait 1");
		Assert.InRange(Timing(), 33.9f, 34f);
		// A timeScale of 0 makes each frame's deltaTime 0, so frames still run but the timer stays
		// put.
		Time.timeScale = 0;
		float frozen = Timing();
		Host.Run("wait 1");
		Assert.Equal(frozen, Timing());
	}

	[Fact]
	public void FinishLevel () {
		PlayerPrefs.SetInt("coins", 5);
		End(true);
		Assert.True(Shown("MissionComplete"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
		// Whole seconds left; the expected coins are the 5 held, plus 10 a second, plus two 10s.
		int left = (int)Timing();
		Assert.Equal(5 + left * 10 + 10 + 10, PlayerPrefs.GetInt("coins"));
		//one step of 10 every third frame
		Frames(5);
		Assert.Equal("Coins : 10", Text("GameCompleteScore"));
		// After five more seconds the label shows the full sum earned and the time line reads 0.
		Host.Run("wait 5");
		Assert.Equal("Coins : " + (left * 10 + 20), Text("GameCompleteScore"));
		Assert.Equal("Time : 0", Text("GameCompleteTimee"));
		//paid once, however long the panel stays
		Assert.Equal(5 + left * 10 + 10 + 10, PlayerPrefs.GetInt("coins"));
	}

	[Fact]
	public void FinishWaitsForExactRingsAndNineUnits () {
		Level(1);
		Collect(1);
		Vector3 finish = Game().FinishPoint.transform.position;
		Game().Player.transform.position = new Vector3(finish.x + 9.1f, finish.y, finish.z);
		Frames(1);
		Assert.False(Shown("MissionComplete"));
		Game().Player.transform.position = new Vector3(finish.x + 8.9f, finish.y, finish.z);
		// The already collected ring 1 returns without a frame, so the first frame at 8.9 units
		// already has 2 rings against the 1 asked, and the level still does not finish.
		Collect(2);
		Assert.False(Shown("MissionComplete"));
	}

	[Fact]
	public void LastLevelUnlocksNothing () {
		Level(15);
		Collect(15);
		Host.Run("ride");
		Assert.True(Shown("MissionComplete"));
		// Level 15 is the last, so no Level16 key is written.
		Assert.False(PlayerPrefs.HasKey("Level16"));
	}

	[Fact]
	public void RateUsLevelAsksForARatingInsteadOfFinishing () {
		Level(2);
		Collect(2);
		Host.Run("ride");
		// Level 2 opens Rateus instead, with no unlock and no coins.
		Assert.True(Shown("Rateus") && !Shown("MissionComplete"));
		Assert.False(PlayerPrefs.HasKey("Level3"));
		Assert.Equal(0, PlayerPrefs.GetInt("coins"));
	}

	[Fact]
	public void GameOverWhenTimeRunsOut () {
		PlayerPrefs.SetInt("coins", 5);
		Level(1);
		Collect(1);
		Parameters.Variables.BackFlipCount = 1;
		// With 35 seconds less the first frame, 34.8 more is not yet enough, and 0.2 beyond that
		// is.
		Host.Run("wait 34.8");
		Assert.False(Shown("GameOver"));
		Host.Run("wait 0.2");
		Assert.True(Shown("GameOver"));
		Assert.Equal(0, Time.timeScale);
		Host.Run("wait 2");
		// 35 in all, of which the panel counts the 30 earned in this level.
		Assert.Equal(5 + 10 + 10 + 10, PlayerPrefs.GetInt("coins"));
		Assert.Equal("Coins : 30", Text("GameOverScore"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LeaveEndedLevel (bool finish) {
		End(finish);
		Assert.True(Shown(finish ? "MissionComplete" : "GameOver"));
		// Escape works though timeScale is 0, since Update still runs and the key does not depend
		// on time.
		Host.Run("key escape");
		Assert.Equal("LevelSelectionScene", Engine.Scene);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OneAdTryPerEndedLevel (bool finish) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		// Console output is captured to count ad loads and is put back in finally, even if End
		// throws.
		Console.SetOut(printed);
		try {
			End(finish);
			Host.Run("wait 1");
		}
		finally {
			Console.SetOut(console);
		}
		// Exactly one load across the ending and the second after it.
		Assert.Single(printed.ToString().Split('\n'), l => l.Trim() == "LeadBoltWrapper.LoadInterstitial");
	}

	[Fact]
	public void PoliceCarLights () {
		Level(1);
		// Light changes are counted in frames: red is shown three frames after loading and gone by
		// the sixth, and HeadLight1 gives way to HeadLight2 at the ninth.
		Frames(2);
		Assert.True(Shown("RedLights") && !Shown("BlueLights") && Shown("HeadLight1"));
		Frames(3);
		Assert.False(Shown("RedLights"));
		Frames(2);
		Assert.True(Shown("HeadLight1"));
		Frames(1);
		Assert.True(Shown("HeadLight2") && !Shown("HeadLight1"));
		Host.Run("wait 2");
		bool blue = false;
		// After the red phase, six frames show blue at least once and red never.
		for (int i = 0; i < 6; i++) {
			Frames(1);
			Assert.False(Shown("RedLights"));
			blue |= Shown("BlueLights");
		}
		Assert.True(blue);
	}

	[Fact]
	public void PoliceCarIgnoresBumpsForASecond () {
		Level(1);
		// collide is private and read by reflection. Bumps from Terrain and Mesh1 leave it set,
		// while the Player's bump clears it for between 0.9 and 1.1 seconds.
		FieldInfo collide = typeof(CalculateSpeed).GetField("collide", BindingFlags.Instance | BindingFlags.NonPublic);
		CalculateSpeed car = Find("PoliceCar").GetComponent<CalculateSpeed>();
		Host.Run("bump Terrain");
		Host.Run("bump Mesh1");
		Assert.True((bool)collide.GetValue(car));
		Host.Run("bump Player");
		Assert.False((bool)collide.GetValue(car));
		Host.Run("wait 0.9");
		Assert.False((bool)collide.GetValue(car));
		Host.Run("wait 0.2");
		Assert.True((bool)collide.GetValue(car));
	}
}
