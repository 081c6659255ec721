// What goes in every scene (the Escape key's ExitFromApp), the exercises' feedback screen, the pieces of the login that lead to the credits, the
// game's credits, the party game's logo, title, team screen and microphone test, and two scene pieces that the
// game's scripts don't hold (a touch stick and the sound-wave view).
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static readonly string[] PadStarts = { "P1_Start", "P2_Start", "P3_Start", "P4_Start" };

	/// <summary>What every scene holds: the object whose ExitFromApp takes Escape. Each scene's builder calls it.</summary>
	static void EveryScene()
	{
		Make.Obj("ExitFromApp").AddComponent<ExitFromApp>();
	}

	/// <summary>The feedback-screen prefab the three exercises show at the end of a round.</summary>
	static GameObject FeedbackScreen()
	{
		GameObject screen = Make.Prefab("FeedbackScreen");
		screen.AddComponent<RectTransform>();
		screen.AddComponent<FeedbackScreen_Script>();
		Make.Label("TextComment", screen);
		Make.Label("TextRight", screen);
		Make.Label("TextWrong", screen);
		for (int n = 1; n <= 3; n++) Make.Picture("Star" + n, screen);
		return screen;
	}

	/// <summary>The login's input fields show a mask until their real picture comes; its credits button clicks.</summary>
	static void LoginPieces(GameObject login)
	{
		foreach (string field in new[] { "InputFieldUser", "InputFieldPassword" })
		{
			GameObject go = login.transform.Find(field).gameObject;
			go.GetComponent<Image>().sprite = Make.Sprite("InputMask");
			go.AddComponent<InputMasckImage>().realImage = Make.Sprite(field);
		}
		Make.Button("ButtonCredits", login, "Crediti").gameObject.AddComponent<ButtonSfx>().clip = Make.Clip("Click", 0.2f);
	}

	/// <summary>The game's credits (Login_Script.ButtonCredits), with their own music: each line in turn, the thanks
	/// until Fire1 or Jump, then back to MainMenu.</summary>
	[Scene("Credits")]
	static void Credits()
	{
		EveryScene();
		Make.Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		Make.Obj("Music").AddComponent<MusicBg>().soundtrack = new[] { Make.Clip("CreditsTrack", 60) };
		GameObject canvas = Make.Ui("Canvas");
		TextController credits = canvas.AddComponent<TextController>();
		credits.scene = "MainMenu";
		credits.entries = new[]
		{
			Entry(canvas, "Title", "Un gioco per imparare a leggere", 3),
			Entry(canvas, "Team", "Ideato e realizzato dalla squadra del gioco", 3),
			Entry(canvas, "Thanks", "Grazie a bambini, insegnanti e famiglie che hanno giocato con noi!", 0, "Fire1", "Jump"),
			Entry(canvas, "Bye", "Arrivederci!", 2),
		};
	}

	static TextEntry Entry(GameObject canvas, string name, string text, float duration, params string[] buttons)
	{
		GameObject label = Make.Label(name, canvas, text).gameObject;
		label.SetActive(false);
		return new TextEntry { text = label, duration = duration, buttons = buttons };
	}

	/// <summary>The party game's logo: its sparks go once they are done, and after 2.5 s the title comes.</summary>
	[Scene("VolphanteLogo")]
	static void VolphanteLogo()
	{
		EveryScene();
		Make.Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		GameObject logo = Make.Ui("Logo");
		Make.Label("Text", logo, "Volphante");
		logo.AddComponent<ProceedBehaviour>().SceneName = "VolphanteTitle";
		GameObject sparks = Make.Obj("Sparks");
		sparks.AddComponent<ParticleSystem>().duration = 1.5f;
		sparks.AddComponent<SelfDestructor>();
	}

	/// <summary>The party game's title: any pad's Start begins the intro; each pad's icon shows while its Jump is held,
	/// and the touch stick pushes the Volphante; left alone for 20 s it goes back to the logo.</summary>
	[Scene("VolphanteTitle")]
	static void VolphanteTitle()
	{
		EveryScene();
		Make.Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		GameObject title = Make.Ui("Title");
		Make.Label("Text", title, "Volphante - premi Start");
		ProceedSceneWithButtons start = title.AddComponent<ProceedSceneWithButtons>();
		start.buttons = PadStarts;
		start.scene = "VolphanteIntro";
		ProceedSceneAfterTime idle = title.AddComponent<ProceedSceneAfterTime>();
		idle.time = 20;
		idle.scene = "VolphanteLogo";
		// A guide for laying the title out, seen only while the scene is edited.
		Make.Picture("LayoutGuide", title).gameObject.AddComponent<DestroyatStart>();

		CheckJoysticksController pads = Make.Ui("CheckJoysticks", title).AddComponent<CheckJoysticksController>();
		pads.Controller1 = Make.Picture("Controller1", pads.gameObject).gameObject;
		pads.Controller2 = Make.Picture("Controller2", pads.gameObject).gameObject;
		pads.Controller3 = Make.Picture("Controller3", pads.gameObject).gameObject;
		pads.Controller4 = Make.Picture("Controller4", pads.gameObject).gameObject;

		GameObject volphante = Make.Obj("Volphante");
		volphante.AddComponent<SpriteRenderer>().sprite = Make.Sprite("Volphante");
		Make.Ui("TouchStick", title).AddComponent<TouchStick>().target = volphante.AddComponent<MoveObject>();
		volphante.GetComponent<Rigidbody2D>().gravityScale = 0;
	}

	/// <summary>The party game's team screen: the two teams' percentages roll for 3 s, then any pad's Start begins the match.</summary>
	[Scene("VolphanteStat")]
	static void VolphanteStat()
	{
		EveryScene();
		Make.Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		GameObject stat = Make.Ui("Stat");
		StatController roll = stat.AddComponent<StatController>();
		roll.T1Text = Make.Label("T1Percentage", stat);
		roll.T2Text = Make.Label("T2Percentage", stat);
		roll.GenerationTime = 3;
		roll.buttons = PadStarts;
		roll.scene = "MainScene";
	}

	/// <summary>The party game's microphone test: the microphone's sound drawn as a graph of three channels.</summary>
	[Scene("SoundWaveTest")]
	static void SoundWaveTest()
	{
		EveryScene();
		Make.Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		MicrophoneInput microphone = Make.Obj("Microphone", null, "Microphone").AddComponent<MicrophoneInput>();
		Make.Label("Wave", Make.Ui("Canvas")).gameObject.AddComponent<SoundWave>().microphone = microphone;
	}
}

/// <summary>A touch stick (a joystick asset in Unity, not one of the game's scripts): each frame its push, the axes
/// Touch_Horizontal and Touch_Vertical that the host sets, goes to its target's Move.</summary>
public class TouchStick : MonoBehaviour
{
	public MoveObject target;
	void Update() { target.Move(new Vector2(Input.GetAxis("Touch_Horizontal"), Input.GetAxis("Touch_Vertical"))); }
}

/// <summary>The sound-wave test's view (in Unity it draws the graph's lines): each frame the microphone's newest sample,
/// its level and that level smoothed go into Graph's red, green and blue channels, and its Text shows the newest.</summary>
public class SoundWave : MonoBehaviour
{
	public MicrophoneInput microphone;
	readonly float[] sample = new float[1];
	readonly FilteredFloat smoothed = new FilteredFloat();

	void Update()
	{
		microphone.GetComponent<AudioSource>().GetOutputData(sample, 0);
		Graph.channel[0].Feed(sample[0]);
		Graph.channel[1].Feed(microphone.NormalizedLoudness);
		Graph.channel[2].Feed(smoothed.ToValue(microphone.NormalizedLoudness, Time.deltaTime));
		GetComponent<Text>().text = string.Format(CultureInfo.InvariantCulture, "rosso {0:F2}  verde {1:F2}  blu {2:F2}",
			Graph.channel[0]._data[0], Graph.channel[1]._data[0], Graph.channel[2]._data[0]);
	}
}
