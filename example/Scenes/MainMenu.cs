// The splash and MainMenu scenes, made in code as the scripts look them up.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Host.Start opens this scene when no other name is given, since it is Host.FirstScene;
	/// Host.Start registers every method of Scenes that carries a Scene attribute under that
	/// attribute's name.
	/// </summary>
	[Scene("Splash")]
	static void Splash()
	{
		// EveryScene adds the ExitFromApp object, and each scene builder calls it first so that
		// Escape works in every scene.
		EveryScene();
		Make.Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		Make.Obj("Splash").AddComponent<MeatBalls_Script>();
		Make.Label("Title", Make.Ui("Canvas"), "Benvenuto");
	}

	/// <summary>
	/// All of the main menu's panels are built at once. Logo is the only one left active; Music,
	/// Login, Register, PickEgg, Menu and Hero are hidden. CanvasController is given a reference to
	/// each of them.
	/// </summary>
	[Scene("MainMenu")]
	static void MainMenu()
	{
		EveryScene();
		GameObject camera = Make.Obj("Main Camera", null, "MainCamera");
		camera.AddComponent<Camera>();
		MainCamera_Script pets = camera.AddComponent<MainCamera_Script>();
		// Each of these twelve pictures is a prefab from Make.Model rather than a scene object.
		// MainCamera_Script gets one field for each name.
		pets.Egg1 = Pet("Egg1"); pets.Egg2 = Pet("Egg2"); pets.Egg3 = Pet("Egg3");
		pets.Monster1a = Pet("Monster1a"); pets.Monster2a = Pet("Monster2a"); pets.Monster3a = Pet("Monster3a");
		pets.Monster1b = Pet("Monster1b"); pets.Monster2b = Pet("Monster2b"); pets.Monster3b = Pet("Monster3b");
		pets.Monster1c = Pet("Monster1c"); pets.Monster2c = Pet("Monster2c"); pets.Monster3c = Pet("Monster3c");

		CanvasController canvases = Make.Obj("CanvasController").AddComponent<CanvasController>();

		canvases.Logo = Make.Ui("Logo");
		canvases.Logo.AddComponent<StartLogo_Script>();
		Make.Label("Text", canvases.Logo, "Premi un tasto");

		canvases.Music = Make.Obj("Music");
		// The three blank clips last 60 seconds each. Music starts inactive, so its MusicBg does
		// not update until something activates the object.
		canvases.Music.AddComponent<MusicBg>().soundtrack = new[] { Make.Clip("Track1", 60), Make.Clip("Track2", 60), Make.Clip("Track3", 60) };
		canvases.Music.SetActive(false);

		canvases.Login = Make.Ui("Login");
		Login_Script login = canvases.Login.AddComponent<Login_Script>();
		login.SfxButtonEnterCorrect = Make.Clip("EnterCorrect");
		login.SfxButtonEnterWrong = Make.Clip("EnterWrong");
		// LoginPieces finds InputFieldUser and InputFieldPassword with transform.Find, so these
		// fields must exist before it is called. Otherwise Find returns null and reading
		// gameObject throws.
		Make.Field("InputFieldUser", canvases.Login);
		Make.Field("InputFieldPassword", canvases.Login);
		Make.Button("ButtonLogin", canvases.Login, "Entra");
		Make.Button("ButtonRegister", canvases.Login, "Registrati");
		Make.Button("ButtonCreateList", canvases.Login, "Crea una lista");
		LoginPieces(canvases.Login);
		canvases.Login.SetActive(false);

		canvases.Register = Make.Ui("Register");
		Register_Script register = canvases.Register.AddComponent<Register_Script>();
		register.SfxButtonRegisterCorrect = Make.Clip("RegisterCorrect");
		register.SfxButtonRegisterWrong = Make.Clip("RegisterWrong");
		Make.Field("InputFieldUser", canvases.Register);
		Make.Field("InputFieldPassword", canvases.Register);
		// Host.Command reaches these fields by path: Host.Find splits
		// "Register/InputFieldRepitPassword" at the first slash, picks the root named Register,
		// and finds the rest beneath it. "type Register/InputFieldUser abc" sets that field's text
		// to abc.
		Make.Field("InputFieldRepitPassword", canvases.Register);
		Make.Field("InputFieldNmeSurname", canvases.Register);
		Make.Button("Man", canvases.Register, "Maschio");
		Make.Button("Woman", canvases.Register, "Femmina");
		Make.Button("ButtonCreateAccount", canvases.Register, "Crea");
		canvases.Register.SetActive(false);

		// PickEgg builds the reading-speed panel as a root object of its own, not under PickEgg,
		// and hands it to ChooseName_script. MainMenu keeps no reference to it.
		canvases.PickEgg = PickEgg(out GameObject readerSpeed);
		canvases.Menu = Menu(camera);
		canvases.Hero = Hero(camera);
	}

	/// <summary>The wizard's talk, the egg choice and the pet's name; beside it, the reading-speed test.</summary>
	static GameObject PickEgg(out GameObject readerSpeed)
	{
		// The root is made first so that each panel below can be parented to it. It is hidden only
		// at the end, after all its children are wired.
		GameObject root = Make.Ui("PickEgg");

		readerSpeed = Make.Ui("TakeReaderSpeed");
		TakeReaderSpeed speed = readerSpeed.AddComponent<TakeReaderSpeed>();
		speed.text = Make.Label("Text", readerSpeed).gameObject;
		// Make.Button always creates its label as a child named Text, and this line finds that
		// label by its name.
		speed.buttonText = Make.Button("ButtonStart", readerSpeed, "Inizia").transform.Find("Text").gameObject;
		speed.canvasTakeReaderSpeed = readerSpeed;
		readerSpeed.SetActive(false);

		GameObject speak = Make.Ui("CanvasSpeakPick", root);
		WizardSpeak_Script wizard = speak.AddComponent<WizardSpeak_Script>();
		wizard.Text = Make.Label("Text", speak).gameObject;
		wizard.WizardHappy = Make.Picture("WizardHappy", speak).gameObject;
		wizard.WizardEmbarassed = Make.Picture("WizardEmbarassed", speak).gameObject;
		wizard.WizardSpeak = Make.Picture("WizardSpeak", speak).gameObject;
		wizard.WizardClosed = Make.Picture("WizardClosed", speak).gameObject;
		wizard.EnemyCutPages = Make.Picture("EnemyCutPages", speak).gameObject;
		wizard.EnemyNormal = Make.Picture("EnemyNormal", speak).gameObject;
		wizard.Scroll = Make.Picture("Scroll", speak).gameObject;
		speak.SetActive(false);

		// Tower is the one child of PickEgg that is not hidden here, but it is still inactive
		// while the PickEgg root is.
		Make.Obj("Tower", root).AddComponent<ShowTower_Script>().CanvasSpeakPick = speak;

		GameObject pick = Make.Ui("CanvasPick", root);
		wizard.CanvasPick = pick;
		Pick_Script eggs = pick.AddComponent<Pick_Script>();
		// Each button Egg1 to Egg3 holds a picture with the same name. "PickEgg/CanvasPick/Egg2"
		// reaches the button, and "PickEgg/CanvasPick/Egg2/Egg2" reaches its picture.
		for (int n = 1; n <= 3; n++)
		{
			GameObject button = Make.Button("Egg" + n, pick).gameObject;
			GameObject egg = Make.Picture("Egg" + n, button).gameObject;
			egg.AddComponent<Animator>();
			egg.AddComponent<AnimatonEgg_script>();
		}
		eggs.buttonSelect = Make.Button("ButtonSelect", pick, "Scegli").gameObject;
		eggs.buttonSelect.SetActive(false);
		eggs.BackParticle = Make.Ui("BackParticle", pick);
		eggs.BackParticle.AddComponent<ParticleSystem>().loop = true;
		pick.SetActive(false);

		GameObject name = Make.Ui("ChooseName", root);
		eggs.ChooseName = name;
		ChooseName_script naming = name.AddComponent<ChooseName_script>();
		naming.TextWizard = Make.Label("TextWizard", name).gameObject;
		naming.InputText = Make.Field("InputName", name).gameObject;
		Make.Button("ButtonName", name, "Ok");
		naming.PickEgg = root;
		naming.TakeReaderSpeed = readerSpeed;
		name.SetActive(false);

		root.SetActive(false);
		return root;
	}

	/// <summary>A blank pet or evolution picture with its name on a label, so that show tells which one is on screen.</summary>
	static GameObject Pet(string name)
	{
		// Make.Model gives a prefab with a blank sprite and an Animator. The label adds a child
		// Text called Name that holds the pet's name.
		GameObject pet = Make.Model(name);
		Make.Label("Name", pet, name);
		return pet;
	}

	/// <summary>
	/// Menu's two anchor points sit 1 and 2 units below it in local space, at y -1 and -2. Hero's
	/// two anchors stay at its origin.
	/// </summary>
	static GameObject Menu(GameObject camera)
	{
		GameObject menu = Make.Ui("Menu");
		Menu_Script script = menu.AddComponent<Menu_Script>();
		script.Main = camera;
		script.PointMonster = Make.Obj("PointMonster", menu);
		script.PointMonster.transform.localPosition = new Vector3(0, -1, 0);
		script.PointEgg = Make.Obj("PointEgg", menu);
		script.PointEgg.transform.localPosition = new Vector3(0, -2, 0);
		Make.Button("ButtonSpeedReader", menu, "Lettura veloce");
		Make.Button("ButtonTachistoscope", menu, "Tachistoscopio");
		Make.Button("ButtonGameBubble", menu, "Bolle");
		// Only the Volphante button gets LoadSceneButton_Script; the other buttons here carry no
		// script of their own.
		Make.Button("ButtonGameVolphant", menu, "Volphante").gameObject.AddComponent<LoadSceneButton_Script>();
		Make.Button("ButtonHeroMenu", menu, "Il mio Wizlie");
		Make.Field("InputFieldCode", menu);
		menu.SetActive(false);
		return menu;
	}

	static GameObject Hero(GameObject camera)
	{
		GameObject hero = Make.Ui("Hero");
		Hero_Script script = hero.AddComponent<Hero_Script>();
		script.Main = camera;
		script.PointMonster = Make.Obj("PointMonster", hero);
		script.PointEgg = Make.Obj("PointEgg", hero);
		script.ParticleExpEffect = Make.Obj("ParticleExpEffect", hero);
		script.ParticleExpEffect.AddComponent<ParticleSystem>().loop = true;
		script.Evolution1Egg = Pet("Evolution1Egg"); script.Evolution1ab = Pet("Evolution1ab"); script.Evolution1bc = Pet("Evolution1bc");
		script.Evolution2Egg = Pet("Evolution2Egg"); script.Evolution2ab = Pet("Evolution2ab"); script.Evolution2bc = Pet("Evolution2bc");
		script.Evolution3Egg = Pet("Evolution3Egg"); script.Evolution3ab = Pet("Evolution3ab"); script.Evolution3bc = Pet("Evolution3bc");
		script.SfxPowerUpunlocked = Make.Clip("PowerUpunlocked");
		script.SfxLvlUp = Make.Clip("LvlUp");
		script.SfxMonsterEvolution = Make.Clip("MonsterEvolution");
		Make.Ui("Slider", hero).AddComponent<Slider>();
		Make.Label("TextBarlvl", hero);
		Make.Label("TextExp2", hero);
		// Three PowerNOff pictures and nine PowerNM pictures, with N and M each from 1 to 3, are
		// made with their Image disabled.
		foreach (string power in new[] { "Power1Off", "Power2Off", "Power3Off", "Power11", "Power21", "Power31", "Power12", "Power22", "Power32", "Power13", "Power23", "Power33" })
			Make.Picture(power, hero).enabled = false;
		Make.Label("NumParGiocateNUM", hero);
		Make.Label("PerParNUM", hero);
		Make.Label("NumOreTotNUM", hero);
		Make.Button("BackButton", hero, "Indietro");
		// Like Menu, Hero is hidden before it is returned, and MainMenu stores both in
		// CanvasController.
		hero.SetActive(false);
		return hero;
	}
}
