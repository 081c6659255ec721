// The party game's intro scene, made in code as MenuController's states look it up.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	[Scene("VolphanteIntro")]
	static void VolphanteIntro()
	{
		EveryScene();
		Make.Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();

		GameObject canvas = Make.Ui("Canvas");
		// The balloon holds a Text and an AButton picture; Make.Picture returns a component, so
		// its gameObject is the one switched off.
		GameObject balloon = Make.Ui("TextBalloon", canvas);
		balloon.AddComponent<Image>();
		Make.Label("Text", balloon);
		Make.Picture("AButton", balloon).gameObject.SetActive(false);

		// The Stat panel and its two percentage labels are built, then left inactive.
		GameObject stat = Make.Ui("Stat", canvas);
		Make.Label("T1Percentage", stat);
		Make.Label("T2Percentage", stat);
		stat.SetActive(false);

		// Active, as CheckJoysticksState finds it with GameObject.Find; only its icons start hidden.
		GameObject pads = Make.Ui("CheckJoysticks", canvas);
		for (int n = 1; n <= 4; n++) Make.Picture("Controller" + n, pads).gameObject.SetActive(false);

		// Of the two backgrounds only BackMonoscromo starts shown.
		GameObject backgrounds = Make.Obj("Backgrounds");
		Make.Obj("BackMonoscromo", backgrounds).AddComponent<SpriteRenderer>().sprite = Make.Sprite("BackMonoscromo");
		GameObject check = Make.Obj("BackCheck", backgrounds);
		check.AddComponent<SpriteRenderer>().sprite = Make.Sprite("BackCheck");
		check.SetActive(false);

		// Each of these is a top-level object showing the sprite of its own name.
		foreach (string name in new[] { "Player1", "Player2", "BackTutorial" })
			Make.Obj(name).AddComponent<SpriteRenderer>().sprite = Make.Sprite(name);

		// MenuController is added last, so every object above already exists when it is attached.
		Make.Obj("MenuController").AddComponent<MenuController>().BrainsAnimationPrefab = Make.Model("BrainsAnimation");
	}
}
