// The speed-reader exercise, made in code as MainCameraSpeedReader_Script looks it up. The camera is named
// MainCamera (no space) so the commands can reach it: `call MainCamera ButtonStart`,
// `call MainCamera ButttonAnswerClick N` (the answer buttons' OnClick).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	[Scene("SpeedReaderPlay")]
	static void SpeedReaderPlay()
	{
		EveryScene();
		GameObject camera = Make.Obj("MainCamera", null, "MainCamera");
		camera.AddComponent<Camera>();
		MainCameraSpeedReader_Script game = camera.AddComponent<MainCameraSpeedReader_Script>();

		GameObject canvas = Make.Ui("Canvas");
		game.startMenu = Make.Ui("StartMenu", canvas);
		Make.Button("ButtonStart", game.startMenu, "Inizia");
		game.textSentence = Make.Label("TextSentence", canvas).gameObject;

		game.ButtonAnswer = Make.Ui("ButtonAnswer", canvas);
		Sprite normal = Make.Sprite("Answer");
		for (int n = 1; n <= 4; n++)
			Make.Button("Answer" + n, game.ButtonAnswer).image.sprite = normal;
		// The right and wrong sprites are the disabled sprites of Answer1 and Answer4.
		game.ButtonAnswer.transform.Find("Answer1").GetComponent<Button>().spriteState = new SpriteState { disabledSprite = Make.Sprite("AnswerRight") };
		game.ButtonAnswer.transform.Find("Answer4").GetComponent<Button>().spriteState = new SpriteState { disabledSprite = Make.Sprite("AnswerWrong") };

		game.FeedbackScreen = FeedbackScreen();
	}
}
