// The tutor's scene, made in code as Tutor_Script and TutorButton_Script look it up. Its e-mail server is a
// setting of the host, as Unity's inspector holds it: TUTOR_SMTP_HOST and TUTOR_SMTP_PORT, else the local
// server that example/mailserver starts (localhost:2525), so no run of the example mails the real host.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	[Scene("Tutor")]
	static void Tutor()
	{
		EveryScene();
		Make.Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();

		GameObject canvas = Make.Ui("Canvas");
		canvas.tag = "Canvas";
		Tutor_Script tutor = canvas.AddComponent<Tutor_Script>();
		tutor.smtpHost = Environment.GetEnvironmentVariable("TUTOR_SMTP_HOST") ?? "localhost";
		tutor.smtpPort = int.Parse(Environment.GetEnvironmentVariable("TUTOR_SMTP_PORT") ?? "2525");

		Make.Ui("Panel", Make.Ui("ScrollBox", canvas));
		foreach (string field in new[] { "SpeedReaderSpeed", "TachistoscopeSpeed", "TachistoscopeSpace", "TachistoscopeColor", "SessionNumber" })
			Make.Field(field, canvas);
		Make.Label("User", canvas);
		Make.Label("Name", canvas);

		tutor.ButtonTutor = Make.Prefab("ButtonTutor");
		tutor.ButtonTutor.AddComponent<RectTransform>();
		tutor.ButtonTutor.AddComponent<Image>();
		tutor.ButtonTutor.AddComponent<Button>();
		Make.Label("Text", tutor.ButtonTutor);
		tutor.ButtonTutor.AddComponent<TutorButton_Script>();
	}
}
