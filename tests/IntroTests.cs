// The party game's intro (MenuController and its states): the dialog lines, the pad check, the countdown
// and the joint press, the brain sync and the team percentages.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class IntroTests : GameTest
{
	/// <summary>
	/// GameObject.Find only returns active objects, so Shown(Balloon) reads false both when the
	/// text is switched off and when the whole balloon has been destroyed.
	/// </summary>
	const string Balloon = "Canvas/TextBalloon/Text";
	static readonly string[] Pads = { "P1", "P2", "P3", "P4" };

	static bool Shown(string path) { return GameObject.Find(path) != null; }
	/// <summary>
	/// Gives one flag per pad, in the order of Pads, telling whether icon ControllerN (N from 1) is
	/// active; the pad name itself is not used, only its index.
	/// </summary>
	static IEnumerable<bool> Icons() { return Pads.Select((p, i) => Shown("Canvas/CheckJoysticks/Controller" + (i + 1))); }

	/// <summary>The intro opened, then its three lines waited out: the pad check is on.</summary>
	static void AtPadCheck()
	{
		Restart("VolphanteIntro");
		// The three dialog lines last 2.5 + 6 + 4 = 12.5 seconds, as the timing test checks, so
		// 12.7 lands just after the pad check has opened.
		Run("wait 12.7");
	}

	[Fact]
	public void FromTheMenuTheIntroRunsToTheMatch()
	{
		NewUserAtMenu("mario");
		Run("call Menu/ButtonGameVolphant loadButton VolphanteIntro", "wait 0.1");
		Assert.Equal("VolphanteIntro", Scene());
		Assert.Equal("Hi! I am a Volphant.", Text(Balloon));
		// The 6.2 seconds after Start cover the instruction line, which stays about 3 seconds, and
		// the 3-second countdown, after which the A button shows.
		Run("wait 12.6", "press P2_Start", "wait 6.2");
		Assert.True(Shown("Canvas/TextBalloon/AButton"));
		// Three jumps are held before the fourth is pressed. The 8.2 seconds cover the brain
		// animation of about 5 seconds and reach the rolling percentages, where a Start press
		// loads the match.
		Run("hold P1_Jump", "hold P2_Jump", "hold P3_Jump", "wait 0.1", "press P4_Jump", "wait 8.2", "press P3_Start", "wait 0.1");
		Assert.Equal("MainScene", Scene());
	}

	[Fact]
	public void TheThreeLinesStayForTwoAndAHalfSixAndFourSeconds()
	{
		Restart("VolphanteIntro");
		// Each wait stops just before or just after a change: the lines change at 2.5, 8.5 (2.5 +
		// 6) and 12.5 (8.5 + 4) seconds.
		Run("wait 2.4");
		Assert.Equal("Hi! I am a Volphant.", Text(Balloon));
		Run("wait 0.2");
		Assert.StartsWith("Since my mind is too complex", Text(Balloon));
		Run("wait 5.8");
		Assert.StartsWith("Since my mind is too complex", Text(Balloon));
		Run("wait 0.3");
		Assert.StartsWith("We' ll run a simple synchro test", Text(Balloon));
		Run("wait 3.7");
		Assert.True(Shown("Canvas/TextBalloon"));
		Run("wait 0.3");
		Assert.False(Shown("Canvas/TextBalloon"));
	}

	[Theory]
	[InlineData("P1")]
	[InlineData("P2")]
	[InlineData("P3")]
	[InlineData("P4")]
	public void ThePadCheckShowsEachPadWhileItHoldsJumpUntilAStart(string pad)
	{
		AtPadCheck();
		Assert.True(Shown("Backgrounds/BackCheck"));
		Assert.False(Shown("Backgrounds/BackMonoscromo"));
		Assert.False(Shown("Player1") || Shown("Player2") || Shown("Canvas/TextBalloon"));
		Run("hold P1_Jump", "hold P3_Jump", "wait 0.1");
		Assert.Equal(new[] { true, false, true, false }, Icons());
		// Releasing P1 turns its icon off again. When pad is P1, holding it right away turns the
		// icon back on, so that case ends with P1 and P3 shown.
		Run("release P1_Jump", "hold " + pad + "_Jump", "wait 0.1");
		Assert.Equal(Pads.Select(p => p == "P3" || p == pad), Icons());
		Run("press " + pad + "_Start");
		Assert.False(Shown("Canvas/CheckJoysticks"));
		Assert.True(Shown("Player1") && Shown("Player2"));
		Assert.Equal("Press 'A' button at the end of the countdown.", Text(Balloon));
		// The instruction stays up for about 3 seconds, and then the countdown changes every
		// second.
		Run("wait 2.9");
		Assert.Equal("Press 'A' button at the end of the countdown.", Text(Balloon));
		Run("wait 0.3");
		Assert.Equal("3", Text(Balloon));
		Run("wait 1");
		Assert.Equal("2", Text(Balloon));
		Run("wait 1");
		Assert.Equal("1", Text(Balloon));
	}

	[Theory]
	[InlineData("P1 P2 P3", "P4", true)]
	[InlineData("P2 P3 P4", "P1", true)]
	[InlineData("P1 P2", "P3", false)]
	[InlineData("P1 P2 P3 P4", null, false)]
	public void TheAButtonWantsAllFourJumpsWithOneJustPressed(string held, string pressed, bool moves)
	{
		AtPadCheck();
		// At 3.2 seconds the instruction has passed. The 3-second wait below then runs out the
		// countdown, hiding the balloon text and showing the A button.
		Run("press P1_Start", "wait 3.2");
		foreach (string pad in held.Split(' ')) Run("hold " + pad + "_Jump");
		Run("wait 3");
		Assert.True(Shown("Canvas/TextBalloon/AButton"));
		Assert.False(Shown(Balloon));
		if (pressed != null) Run("press " + pressed + "_Jump");
		Run("wait 0.5");
		// The intro only moves on when all four jumps are down and one of them was pressed on this
		// frame. Two held plus one pressed fails, and so does four held with none newly pressed.
		Assert.Equal(moves, Host.Find("Canvas/TextBalloon") == null);
		Assert.Equal(moves, Shown("BrainsAnimation(Clone)"));
	}

	[Fact]
	public void TheBrainSyncDestroysTheTutorialThenThePercentagesRollHoldAndAStartLoadsTheMatch()
	{
		AtPadCheck();
		// P3's jump is the fresh press, with the other three jumps already held.
		Run("press P1_Start", "wait 6.2", "hold P1_Jump", "hold P2_Jump", "hold P4_Jump", "wait 0.1", "press P3_Jump", "wait 0.1");
		Assert.Null(Host.Find("Player1"));
		Assert.Null(Host.Find("BackTutorial"));
		Assert.Null(Host.Find("Canvas/TextBalloon"));
		Assert.True(Shown("BrainsAnimation(Clone)"));
		// The animation started about 0.1 seconds before this wait. It is still there at about 4.8
		// seconds and gone, replaced by the statistics, at about 5.1 seconds.
		Run("wait 4.7");
		Assert.True(Shown("BrainsAnimation(Clone)"));
		Assert.False(Shown("Canvas/Stat"));
		Run("wait 0.3");
		Assert.False(Shown("BrainsAnimation(Clone)"));
		Assert.True(Shown("Canvas/Stat"));

		HashSet<string> rolled = new HashSet<string>();
		for (int i = 0; i < 20; i++)
		{
			Run("wait 0.1");
			rolled.Add(Text("Canvas/Stat/T1Percentage") + Text("Canvas/Stat/T2Percentage"));
		}
		// The two team percentages keep changing while they roll, so twenty samples at 0.1-second
		// steps give more than one pair.
		Assert.True(rolled.Count > 1);
		// A Start press during the roll does not load the match. It only stops the percentages,
		// which then hold until a second Start press loads MainScene.
		Run("press P2_Start", "wait 0.1");
		Assert.Equal("VolphanteIntro", Scene());

		Run("wait 1");
		string held = Text("Canvas/Stat/T1Percentage") + " " + Text("Canvas/Stat/T2Percentage");
		// Each held value is a whole number of one or two digits followed by a percent sign.
		Assert.Matches(@"^\d{1,2}% \d{1,2}%$", held);
		Run("wait 1");
		Assert.Equal(held, Text("Canvas/Stat/T1Percentage") + " " + Text("Canvas/Stat/T2Percentage"));
		Run("press P2_Start", "wait 0.1");
		Assert.Equal("MainScene", Scene());
	}
}
