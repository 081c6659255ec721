// What every test shares: a fresh working directory (the game's Account files go there) and the example's
// host started at a scene; the tests run one at a time since the engine stand-in is one per process.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string Folder;

	protected GameTest()
	{
		Folder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		Directory.SetCurrentDirectory(Folder);
		Host.Echo = line => { };
		Restart();
	}

	/// <summary>As a new run of the program: no user logged in (and a repeatable random sequence).</summary>
	protected static void Restart(string scene = Host.FirstScene)
	{
		Data_Script.GetInstance().setCurrentAccount(null);
		Data_Script.GetInstance().SetOldMonster(null);
		Data_Script.GetInstance().setIsGameActive(false);
		UnityEngine.Random.InitState(12345);
		Host.Start(scene);
	}

	public void Dispose()
	{
		Directory.SetCurrentDirectory(Path.GetTempPath());
		Directory.Delete(Folder, true);
	}

	protected static void Run(params string[] commands) { Host.Run(commands); }
	protected static string Text(string path) { return Host.Find(path).GetComponent<UnityEngine.UI.Text>().text; }
	protected static string Scene() { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
	protected static bool Logged(string line) { return Host.Output.Any(l => l.Contains(line)); }

	/// <summary>From the splash to a registered user at the egg choice, as a user does it.</summary>
	protected static void Register(string user, string password = "pw", string name = "Mario Rossi")
	{
		Restart();
		Run("wait 3.1", "press Return", "call Login ButtonRegister",
			"type Register/InputFieldUser " + user, "type Register/InputFieldPassword " + password,
			"type Register/InputFieldRepitPassword " + password, "type Register/InputFieldNmeSurname " + name,
			"call Register ButtonMan", "call Register ButtonCreateAccount", "wait 0.1");
	}

	/// <summary>A registered user with a pet of that kind, through the wizard's talk, the egg choice, the name and the speed test, at the menu.</summary>
	protected static void NewUserAtMenu(string user, int egg = 1)
	{
		Register(user);
		for (int i = 0; i < 6; i++) Run("press Return");
		Run("call PickEgg/CanvasPick ButtonEgg " + egg, "call PickEgg/CanvasPick CreateMonster",
			"type PickEgg/ChooseName/InputName Ciuffo", "call PickEgg/ChooseName setNameMonster");
		for (int i = 0; i < 26; i++) Run("call TakeReaderSpeed clickButton", "wait 0.05");
		Run("call TakeReaderSpeed clickButton", "wait 0.1");
	}

	/// <summary>An existing user logging in from the splash.</summary>
	protected static void Login(string user, string password = "pw")
	{
		Restart();
		Run("wait 3.1", "press Return", "type Login/InputFieldUser " + user, "type Login/InputFieldPassword " + password,
			"call Login ButtonLogin", "wait 0.1");
	}
}
