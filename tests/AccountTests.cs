// The MainMenu scene's account jobs: first start, register, log in, and the way to the pet and the speed test.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the host with text commands (wait, press, call, type) from the splash through the main
/// menu. It then checks the Account files the game writes, the active scene, the objects found and
/// the audio clip playing. Each test begins in a new empty folder with a restarted host, so
/// login.txt starts empty.
/// </summary>
public class AccountTests : GameTest
{
	/// <summary>
	/// Looks through every AudioSource for one whose clip has this name and is playing at the
	/// moment of the call.
	/// </summary>
	static bool Played(string clip) { return Object.FindObjectsOfType<AudioSource>().Any(s => s.clip != null && s.clip.name == clip && s.isPlaying); }

	[Fact]
	public void FirstStartMakesTheLoginFileAndAKeyOnTheLogoShowsTheLoginWithMusic()
	{
		// At 0.1 s the first start has already written the login file. At 2.5 s the splash is
		// still up, and by 3.1 s MainMenu has loaded.
		Run("wait 0.1");
		Assert.True(File.Exists("Account/login.txt"));
		Run("wait 2.4");
		Assert.Equal("Splash", Scene());
		Run("wait 0.6");
		Assert.Equal("MainMenu", Scene());
		Assert.Null(GameObject.Find("Login"));
		// The menu shows only the logo until a key goes down. Return swaps the logo for the login
		// form and starts the music.
		Run("press Return", "wait 0.1");
		Assert.NotNull(GameObject.Find("Login"));
		Assert.Null(GameObject.Find("Logo"));
		Assert.True(MusicPlayer.Instance.IsPlaying());
	}

	/// <summary>
	/// Each row breaks one rule of the form: a one-letter user, a slash in the user, an empty
	/// password, a repeat that differs, an empty name, and, with sex false, no sex button pressed.
	/// </summary>
	[Theory]
	[InlineData("m", "pw", "pw", "Mario Rossi", true)]
	[InlineData("ma/rio", "pw", "pw", "Mario Rossi", true)]
	[InlineData("mario", "", "", "Mario Rossi", true)]
	[InlineData("mario", "pw", "px", "Mario Rossi", true)]
	[InlineData("mario", "pw", "pw", "", true)]
	[InlineData("mario", "pw", "pw", "Mario Rossi", false)]
	public void RegisterRefusesABadFormWithTheWrongSound(string user, string pass, string repeat, string name, bool sex)
	{
		Run("wait 3.1", "press Return", "call Login ButtonRegister",
			"type Register/InputFieldUser " + user, "type Register/InputFieldPassword " + pass,
			"type Register/InputFieldRepitPassword " + repeat, "type Register/InputFieldNmeSurname " + name);
		if (sex) Run("call Register ButtonWoman");
		Run("call Register ButtonCreateAccount");
		Assert.True(Played("RegisterWrong"));
		// The login file stays empty, so a refused form writes nothing.
		Assert.Equal("", File.ReadAllText("Account/login.txt"));
		Assert.NotNull(GameObject.Find("Register"));
	}

	[Fact]
	public void RegisterWritesTheAccountGoesToTheWizardAndRefusesTheSameUserAgain()
	{
		Register("mario");
		// the password is saved only as a salted hash, the same line in both files
		string[] login = File.ReadAllLines("Account/login.txt");
		// Two lines per account: the user name, then the hash.
		Assert.Equal(2, login.Length);
		Assert.Equal("mario", login[0]);
		Assert.StartsWith("pbkdf2:", login[1]);
		// The account file's first five lines are user, the same hash, full name, the sex set by
		// ButtonMan, and False.
		Assert.Equal(new[] { "mario", login[1], "Mario Rossi", "Male", "False" }, File.ReadAllLines("Account/marioAccount.txt").Take(5));
		Assert.StartsWith("Ciao Mario Rossi.", Text("PickEgg/CanvasSpeakPick/Text"));
		// Register restarts the host, so this second try starts from the splash. It must be
		// refused and must add no lines.
		Register("mario");
		Assert.True(Played("RegisterWrong"));
		Assert.Equal(2, File.ReadAllLines("Account/login.txt").Length);
	}

	[Fact]
	public void TheWizardTheEggTheNameAndTheSpeedTestLeadToTheMenu()
	{
		Register("mario");
		// Six Returns step through the wizard's talk before the egg choice appears.
		for (int i = 0; i < 6; i++) Run("press Return");
		Assert.NotNull(GameObject.Find("PickEgg/CanvasPick"));
		// CreateMonster then writes the chosen egg's number, 3, as the pet file's first line.
		Run("call PickEgg/CanvasPick ButtonEgg 3");
		Assert.NotNull(GameObject.Find("PickEgg/CanvasPick/ButtonSelect"));
		Run("call PickEgg/CanvasPick CreateMonster");
		Assert.Equal("3", File.ReadAllLines("Account/marioMyMonster.txt")[0]);
		// Neither of these two names is taken: the speed test only appears after the third.
		Run("type PickEgg/ChooseName/InputName Pippo Pluto", "call PickEgg/ChooseName setNameMonster",
			"type PickEgg/ChooseName/InputName Wizliecco", "call PickEgg/ChooseName setNameMonster");
		Assert.Null(GameObject.Find("TakeReaderSpeed"));
		Run("type PickEgg/ChooseName/InputName Ciuffo", "call PickEgg/ChooseName setNameMonster", "wait 0.1");
		Assert.Equal("Ciuffo", File.ReadAllLines("Account/marioMyMonster.txt")[3]);
		Assert.NotNull(GameObject.Find("TakeReaderSpeed"));
		// Each of the 13 sentences takes two clicks, one to show it and one a second later. The
		// 27th click, 13 × 2 + 1, ends the test, the same count NewUserAtMenu uses.
		int sentences = 0;
		for (; sentences < 13; sentences++)
		{
			Run("call TakeReaderSpeed clickButton");
			Assert.NotEqual("", Text("TakeReaderSpeed/Text"));
			Run("wait 1", "call TakeReaderSpeed clickButton");
		}
		Run("call TakeReaderSpeed clickButton", "wait 0.1");
		Assert.NotNull(GameObject.Find("Menu"));
		string[] settings = File.ReadAllLines("Account/marioSettingsGame.txt");
		// The same measured value fills the first two settings lines. It is parsed with the
		// invariant culture so a decimal point reads the same on any machine.
		Assert.Equal(settings[0], settings[1]);
		Assert.InRange(float.Parse(settings[0], System.Globalization.CultureInfo.InvariantCulture), 10, 100);
	}

	[Fact]
	public void LoginRefusesAWrongPasswordAndTakesAUserToTheEggOrTheMenu()
	{
		// Anna stops at the egg choice while mario reaches the menu. Logging in later sends each
		// one to where they stopped.
		Register("anna");
		NewUserAtMenu("mario");
		Login("mario", "nope");
		Assert.True(Played("EnterWrong"));
		Assert.NotNull(GameObject.Find("Login"));
		// mario's line as saved before passwords were hashed: he still logs in
		File.WriteAllLines("Account/login.txt", File.ReadAllLines("Account/login.txt").Take(2).Append("mario").Append("pw"));
		// The rewrite kept only anna's two lines, so mario now has only the plain-text entry.
		Login("anna");
		Assert.Null(GameObject.Find("Login"));
		Assert.NotNull(GameObject.Find("PickEgg"));
		Login("mario");
		Assert.NotNull(GameObject.Find("Menu"));
		Assert.Null(GameObject.Find("PickEgg"));
	}

	[Fact]
	public void TheTutorPasswordOpensTheTutorScene()
	{
		// These exact strings lead to the Tutor scene and don't log the wrong-credentials message.
		Login("#tutor", "TUTOR_PASSWORD");
		Assert.Equal("Tutor", Scene());
		Assert.False(Logged("Username o Password errate"));
	}
}
