// The MainMenu scene's menu and hero screen: the game buttons, the pet by level, the settings codes, the
// hero's level, experience, powers and statistics with the bar that fills after an exercise.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	static Data_Script Data { get { return Data_Script.GetInstance(); } }
	/// <summary>
	/// Counts a clip as played only if some AudioSource has it assigned and is playing it at this
	/// moment.
	/// </summary>
	static bool Played(string clip) { return Object.FindObjectsOfType<AudioSource>().Any(s => s.clip != null && s.clip.name == clip && s.isPlaying); }
	/// <summary>
	/// The reward game counts as unlocked exactly when its menu button is interactable.
	/// </summary>
	static bool Unlocked() { return Host.Find("Menu/ButtonGameBubble").GetComponent<Button>().interactable; }
	/// <summary>
	/// Returns the names of all active sprite renderers, which are the pet forms on screen.
	/// </summary>
	static string[] Pets() { return Object.FindObjectsOfType<SpriteRenderer>().Select(r => r.name).ToArray(); }
	static bool Shown(string image) { return Host.Find("Hero/" + image).GetComponent<Image>().enabled; }

	/// <summary>A menu button, then back to MainMenu as a game would; the pet is saved first each time.</summary>
	static void Play(string scene, params string[] calls)
	{
		// Clearing the saved old pet first means the NotNull check below proves that this button
		// saved it.
		Data.SetOldMonster(null);
		Run(calls);
		Assert.NotNull(Data.getOldMonster());
		Run("wait 0.02");
		Assert.Equal(scene, Scene());
		Run("load MainMenu", "wait 0.02");
		Assert.NotNull(GameObject.Find("Menu"));
	}

	[Fact]
	public void TheExercisesUnlockTheRewardGameThatLocksItselfAndThePartyGameLocksItToo()
	{
		NewUserAtMenu("mario");
		Assert.False(Unlocked());
		Play("SpeedReaderPlay", "call Menu ButtonSpeedReaderClick");
		Assert.True(Unlocked());
		Play("GameBubblePlay", "call Menu ButtonGameBubbleClick");
		Assert.False(Unlocked());
		Play("TachistoscopePlay", "call Menu ButtonTachistoscopeClick");
		Assert.True(Unlocked());
		Play("VolphanteIntro", "call Menu ButtonGameVolphantClick", "call Menu/ButtonGameVolphant loadButton VolphanteIntro");
		Assert.False(Unlocked());
	}

	[Fact]
	public void TheMenuShowsTheEggBelowLevelOneAndTheFormOfTheLevelForEachPet()
	{
		NewUserAtMenu("mario");
		// Below level 1 the egg is a child of Menu at local position (0, -2).
		Assert.Equal(new Vector3(0, -2, 0), GameObject.Find("Menu/Egg1(Clone)").transform.localPosition);
		// The forms change at levels 1, 5 and 12: an egg below 1, form a from 1 to 4, b from 5 to
		// 11 and c from 12 up.
		foreach (int pet in new[] { 1, 2, 3 })
			foreach ((int level, string form) in new[] { (0, "Egg"), (1, "Monster{0}a"), (4, "Monster{0}a"), (5, "Monster{0}b"), (11, "Monster{0}b"), (12, "Monster{0}c") })
			{
				Data.setMonster(pet, level, 0, "Ciuffo");
				Run("load MainMenu", "wait 0.02");
				string name = string.Format(form == "Egg" ? "Egg{0}" : form, pet) + "(Clone)";
				GameObject shown = GameObject.Find(name);
				Assert.True(shown != null, name + " at level " + level);
				// The egg hangs under Menu, while a grown pet sits at the scene root, placed on
				// PointMonster.
				Assert.Equal(level < 1 ? "Menu" : null, shown.transform.parent?.name);
				if (level >= 1) Assert.Equal(GameObject.Find("Menu/PointMonster").transform.position, shown.transform.position);
			}
	}

	[Fact]
	public void SettingsCodesSaveTheValuesInRangeAndRefuseTheOthers()
	{
		NewUserAtMenu("mario");
		// Each code is ## followed by a key and a value. The settings file ends up with six lines,
		// in the order checked below.
		Run("type Menu/InputFieldCode ##svel120##tvel50##tspa3##tcol4##nses20", "call Menu CodeSettings Menu/InputFieldCode");
		string[] saved = { "120", "50", "3", "4", "True", "20" };
		Assert.Equal(saved, File.ReadAllLines("Account/marioSettingsGame.txt"));
		// Every code here is refused: a non-number, values out of range and a key with no value.
		// The file keeps the earlier values.
		Run("type Menu/InputFieldCode ##svelabc##tvel1##tspa5##tcol-1##nses0##tvel", "call Menu CodeSettings Menu/InputFieldCode");
		Assert.Equal(saved, File.ReadAllLines("Account/marioSettingsGame.txt"));
	}

	[Fact]
	public void TheHeroScreenShowsLevelExperiencePowersAndStatisticsAndGoesBack()
	{
		NewUserAtMenu("mario", 2);
		File.WriteAllLines("Account/marioStatisticGeneralAccount.txt", new[] { "6", "9", "42", "3", "4" });
		// The power icons change at levels 3, 8 and 16. Below 3 all three show as off, and at 16
		// nothing remains hidden.
		foreach ((int level, string shown, string hidden) in new[] { (2, "Power1Off Power2Off Power3Off", "Power12"), (3, "Power12", "Power22"), (8, "Power22", "Power32"), (16, "Power32", null) })
		{
			Data.setMonster(2, level, 100, "Ciuffo");
			Run("call Menu ButtonHeroMenu", "wait 0.02");
			Assert.Null(GameObject.Find("Menu"));
			Assert.Equal(new[] { "Monster2" + (level < 5 ? "a" : level < 12 ? "b" : "c") + "(Clone)" }, Pets());
			Assert.Equal(level.ToString(), Text("Hero/TextBarlvl"));
			// The experience needed for the next level is 1000 + 200 × level, so level 2 needs
			// 1400.
			Assert.Equal("100/" + (1000 + 200 * level), Text("Hero/TextExp2"));
			Slider bar = Host.Find("Hero/Slider").GetComponent<Slider>();
			Assert.Equal((1000f + 200 * level, 100f), (bar.maxValue, bar.value));
			Assert.All(shown.Split(' '), p => Assert.True(Shown(p), p + " at level " + level));
			if (hidden != null) Assert.False(Shown(hidden));
			// From the five saved values, the screen shows 7 games (the sum of the last two
			// values), 6 and 42.
			Assert.Equal(new[] { "7", "6", "42" }, new[] { Text("Hero/NumParGiocateNUM"), Text("Hero/PerParNUM"), Text("Hero/NumOreTotNUM") });
			Run("call Hero BackButton", "wait 0.02");
			Assert.Null(GameObject.Find("Hero"));
			// Leaving the hero screen stops the experience particles.
			Assert.Equal(0, Host.Find("Hero/ParticleExpEffect").GetComponent<ParticleSystem>().maxParticles);
			Assert.Single(Pets());
		}
	}

	[Fact]
	public void AfterAnExerciseTheBarFillsUpTheLevelsAndStopsAtTheEvolutionUntilFire1()
	{
		NewUserAtMenu("mario");
		Data.setMonster(1, 0, 990, "Ciuffo");
		Data.SaveOldMonster();
		// The bar starts from the saved old pet: level 0 with 990 of 1000. Adding 1261 gives 2251.
		// Level 0 takes 1000, leaving 1251 at level 1; level 1 takes 1200, leaving 51 at level 2,
		// out of 1400.
		Data.IncreseMonsterExp(1261);
		Run("call Menu ButtonHeroMenu");
		Assert.Equal(("0", "990/1000"), (Text("Hero/TextBarlvl"), Text("Hero/TextExp2")));
		Assert.NotNull(GameObject.Find("Hero/Egg1(Clone)"));
		Run("wait 0.2");
		Assert.True(Played("LvlUp"));
		Assert.Equal(new[] { "Evolution1Egg(Clone)", "Monster1a(Clone)" }, Pets().OrderBy(p => p));
		Run("wait 1.6");
		Assert.True(Played("MonsterEvolution"));
		Assert.Equal(("1", "0/1200"), (Text("Hero/TextBarlvl"), Text("Hero/TextExp2")));
		// At the evolution the bar stops until Fire1 is pressed. About 12 seconds later the next
		// level-up follows.
		Run("press Fire1", "wait 11.9");
		Assert.Equal(new[] { "Monster1a(Clone)" }, Pets());
		Assert.Equal("1", Text("Hero/TextBarlvl"));
		Run("wait 0.2");
		Assert.Equal("2", Text("Hero/TextBarlvl"));
		Assert.True(Played("LvlUp"));
		Run("wait 0.5");
		Assert.Equal("51/1400", Text("Hero/TextExp2"));
		Assert.Equal(51f, Host.Find("Hero/Slider").GetComponent<Slider>().value);
		// Once the bar has finished, the saved old pet is cleared.
		Assert.Null(Data.getOldMonster());
	}

	[Theory]
	[InlineData(0, 0, 1000, 1, 0)]
	[InlineData(3, 1500, 2000, 5, 100)]
	public void IncreseMonsterExpTakesOffEachLevelsNeedAndSavesTheFileReadBack(int level, int exp, int gain, int newLevel, int newExp)
	{
		Directory.CreateDirectory("Account");
		Data.setCurrentAccount(new Account("mario", "pw", "Mario Rossi", "Male", false, System.DateTime.Now));
		Data.setMonster(3, level, exp, "Ciuffo");
		Data.IncreseMonsterExp(gain);
		MonsterData read = new MonsterData();
		// A fresh MonsterData reads back the file that IncreseMonsterExp saved, which needs the
		// Account folder created above.
		Assert.True(read.ReadMonster("mario"));
		Assert.Equal((3, newLevel, newExp, "Ciuffo"), (read.selectedMonster, read.levelMonster, read.expMonster, read.nameMonster));
	}
}
