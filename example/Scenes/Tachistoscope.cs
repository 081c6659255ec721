// The tachistoscope scenes, made in code as the scripts look them up: TachistoscopePlay (the exercise, its
// start buttons and the custom word lists) and SettingTuning (the same exercise with its numbers typed in).
// The script sits on "MainCamera", so the start buttons are `call MainCamera ButtonStart...`.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	[Scene("TachistoscopePlay")]
	static void TachistoscopePlay()
	{
		GameObject camera = Make.Obj("MainCamera", null, "MainCamera");
		camera.AddComponent<Camera>();
		MainCameraTachistoscope_Script game = camera.AddComponent<MainCameraTachistoscope_Script>();
		game.expForCorrect = 20;
		game.expForError = 10;
		game.sizeFontSpace = 40;
		game.sfxCorretSound = Make.Clip("Correct");
		game.sfxErrorSound = Make.Clip("Error");
		game.sfxFinishSound = Make.Clip("Finish", 2);
		game.Canvas = TachistoscopeCanvas(out GameObject start);
		Make.Button("ButtonStartSillabe", start, "Sillabe");
		Make.Button("ButtonStartVocabolario", start, "Vocabolario");
		Make.Button("ButtonStartLessico", start, "Lessico");
		Make.Button("ButtonAutomatic", start, "Automatico");

		// The custom lists sit in Start too, so they go with it when a round begins.
		GameObject custom = Make.Ui("Custom", start);
		CustomButton lists = custom.AddComponent<CustomButton>();
		lists.m_TextName = Make.Label("TextName", custom);
		TachistoscopeSerialized(lists, "m_Left", Make.Button("Left", custom, "<"));
		TachistoscopeSerialized(lists, "m_Right", Make.Button("Right", custom, ">"));
		TachistoscopeSerialized(lists, "m_PrincipalButton", Make.Button("ButtonStartCustom", custom, "Inizia"));
		game.m_CustomButton = lists;

		game.InputField = TachistoscopeAnswerBox();
		game.FeedbackScreen = FeedbackScreen();
		game.snorlax = TachistoscopePet();
	}

	[Scene("SettingTuning")]
	static void SettingTuning()
	{
		GameObject camera = Make.Obj("MainCamera", null, "MainCamera");
		camera.AddComponent<Camera>();
		Tachistoscope_Setting tuning = camera.AddComponent<Tachistoscope_Setting>();
		tuning.sfxCorretSound = Make.Clip("Correct");
		tuning.sfxErrorSound = Make.Clip("Error");
		tuning.sfxFinishSound = Make.Clip("Finish", 2);
		tuning.Canvas = TachistoscopeCanvas(out GameObject start);
		// Answers a session, the word's time and each letter's time in milliseconds, the spaces between
		// letters, the font size of a space and the word's colour.
		tuning.inputNSession = TachistoscopeNumber("InputNSession", start, "10");
		tuning.inputNSpeed = TachistoscopeNumber("InputNSpeed", start, "300");
		tuning.inputNSpeed2 = TachistoscopeNumber("InputNSpeed2", start, "50");
		tuning.inputNSpace = TachistoscopeNumber("InputNSpace", start, "1");
		tuning.inputFont = TachistoscopeNumber("InputFont", start, "40");
		tuning.inputColor = TachistoscopeNumber("InputColor", start, "#ffffff");
		Make.Button("ButtonStartBisillabe", start, "Bisillabe");
		Make.Button("ButtonStartTrisillabe", start, "Trisillabe");
		Make.Button("ButtonStartPrimoVocabolario", start, "Primo vocabolario");
		Make.Button("ButtonStartLessicoElementare", start, "Lessico elementare");

		tuning.InputField = TachistoscopeAnswerBox();
		tuning.FeedbackScreen = FeedbackScreen();
		tuning.snorlax = TachistoscopePet();
	}

	/// <summary>The Canvas both scripts look up: the Text, the Start panel and the Antipanico button.</summary>
	static GameObject TachistoscopeCanvas(out GameObject start)
	{
		EveryScene();
		GameObject canvas = Make.Ui("Canvas");
		Make.Label("Text", canvas).enabled = false;
		start = Make.Ui("Start", canvas);
		Make.Button("Antipanico", canvas, "Antipanico");
		return canvas;
	}

	static GameObject TachistoscopeNumber(string name, GameObject parent, string value)
	{
		InputField field = Make.Field(name, parent);
		field.text = value;
		return field.gameObject;
	}

	/// <summary>The answer box: an InputField with its child Text, made anew for each answer.</summary>
	static GameObject TachistoscopeAnswerBox()
	{
		GameObject box = Make.Prefab("InputField");
		box.AddComponent<RectTransform>();
		box.AddComponent<Image>();
		Make.Label("Text", box);
		box.AddComponent<InputField>();
		return box;
	}

	/// <summary>The pet beside the words, with its bubbles.</summary>
	static GameObject TachistoscopePet()
	{
		GameObject pet = Make.Obj("snorlax");
		pet.transform.position = new Vector3(4.31f, -2.91f, 0);
		pet.AddComponent<SpriteRenderer>().sprite = Make.Sprite("snorlax");
		pet.AddComponent<Animator>();
		Make.Obj("ToonMagic - BubbleSlime Small PS", pet).AddComponent<ParticleSystem>().loop = true;
		return pet;
	}

	/// <summary>A private field the scene file would set ([SerializeField]).</summary>
	static void TachistoscopeSerialized(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
