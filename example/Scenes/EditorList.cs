// The EditorList scene (the login's ButtonCreateList), made in code as EditorList_Script looks it up: the
// list's name and its words (one a line), and the buttons that save it and go back to MainMenu.
using UnityEngine;

public static partial class Scenes
{
	[Scene("EditorList")]
	static void EditorList()
	{
		EveryScene();
		Make.Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
		GameObject editor = Make.Ui("EditorList");
		EditorList_Script script = editor.AddComponent<EditorList_Script>();
		script.SfxButtonSaveCorrect = Make.Clip("SaveCorrect");
		script.SfxButtonSaveWrong = Make.Clip("SaveWrong");
		Make.Field("InputFieldName", editor);
		Make.Field("InputFieldWords", editor);
		Make.Button("ButtonSave", editor, "Salva");
		Make.Button("ButtonBack", editor, "Indietro");
	}
}
