// Music, sound effects, Escape, the scene moves and the small components, in the scenes where they belong.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneComponentTests : GameTest
{
	/// <summary>
	/// FindObjectsOfType returns only active objects, so this counts pooled effect sources in use;
	/// a source handed back drops out while staying a child of SfxPlayer.
	/// </summary>
	static AudioSource[] Effects() { return Object.FindObjectsOfType<AudioSource>().Where(s => s.name == "SfxEffect").ToArray(); }
	/// <summary>
	/// Names of the active Text objects directly under the named parent, used to see which credits
	/// line is on screen.
	/// </summary>
	static string[] Shown(string parent) { return Object.FindObjectsOfType<Text>().Where(t => t.transform.parent.name == parent).Select(t => t.name).ToArray(); }

	[Fact]
	public void AfterTheLogoTheMenuLoopsARandomTrackAndTheCreditsPickTheirOwn()
	{
		// After the opening wait the player must be silent until Return is pressed; then one of
		// the three menu tracks loops.
		Run("wait 3.1");
		Assert.False(MusicPlayer.Instance.IsPlaying());
		Run("press Return", "wait 0.1");
		AudioSource music = MusicPlayer.Instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.loop);
		Assert.Contains(music.clip.name, new[] { "Track1", "Track2", "Track3" });
		// A frame after Stop the same source is playing again; the credits then swap its clip to
		// CreditsTrack and keep it playing.
		MusicPlayer.Instance.Stop();
		Run("wait 0.1");
		Assert.True(music.isPlaying);
		Run("call Login ButtonCredits", "wait 0.1");
		Assert.Equal("CreditsTrack", music.clip.name);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void MusicControlsDoNothingWithoutAClipAndTheVolumeStaysWithin0And1()
	{
		// Started directly in this scene the player has no clip, so Play and PlayDelayed do
		// nothing, and SetClip alone must not start playback.
		Restart("VolphanteStat");
		MusicPlayer music = MusicPlayer.Instance;
		music.Play();
		music.PlayDelayed(1);
		music.SetClip(Make.Clip("Late", 10));
		Assert.False(music.IsPlaying());
		// SetVolume clamps to the 0 to 1 range: 2 becomes 1 and -1 becomes 0.
		music.SetVolume(2);
		Assert.Equal(1, music.GetComponent<AudioSource>().volume);
		music.SetVolume(-1);
		Assert.Equal(0, music.GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void AWrongLoginAndAClickPlayThroughThePoolWhichTakesFinishedSourcesBackAndOutlivesTheScene()
	{
		// The wrong login plays EnterWrong and the credits button's Play plays Click; both are
		// active at once, so the names are sorted before comparing.
		Run("wait 3.1", "press Return", "type Login/InputFieldUser nobody", "call Login ButtonLogin", "call Login/ButtonCredits Play");
		Assert.Equal(new[] { "Click", "EnterWrong" }, Effects().Select(s => s.clip.name).OrderBy(n => n));
		// After 0.6 seconds both effects have ended and Credits is loaded; no source is active,
		// yet all 128 children survive the load.
		Run("call Login ButtonCredits", "wait 0.6");
		Assert.Equal("Credits", Scene());
		Assert.Empty(Effects());
		Assert.Equal(128, GameObject.Find("SfxPlayer").transform.childCount);
	}

	[Fact]
	public void AnEffectTakesItsPositionAndVolumeWhileANullClipOrAnEmptyPoolPlaysNothing()
	{
		Run("wait 3.1");
		AudioClip clip = Make.Clip("Boom");
		// Position and volume go onto the source; the null clip just after takes no source, so
		// exactly one is active.
		SfxPlayer.Play(clip, new Vector3(1, 2, 0), 0.5f);
		SfxPlayer.Play(null);
		AudioSource effect = Effects().Single();
		Assert.Equal(new Vector3(1, 2, 0), effect.transform.position);
		Assert.Equal(0.5f, effect.volume);
		// With one source already busy, 130 more requests exceed the 128 sources; the surplus
		// plays nothing and the count stops at 128.
		for (int i = 0; i < 130; i++) SfxPlayer.Play(clip);
		Assert.Equal(128, Effects().Length);
	}

	[Fact]
	public void EscapeGoesBackToMainMenuFromAnotherSceneAndQuitsFromMainMenu()
	{
		Run("press Escape");
		Assert.Equal("MainMenu", Scene());
		Run("load VolphanteTitle", "press Escape");
		Assert.Equal("MainMenu", Scene());
		Assert.False(Engine.QuitRequested);
		// Escape from another scene returned to MainMenu without quitting; only a press while
		// MainMenu is loaded sets QuitRequested.
		Run("press Escape");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void TheMenusPartyButtonLoadsTheSceneItNames()
	{
		NewUserAtMenu("mario");
		Run("call Menu/ButtonGameVolphant loadButton VolphanteIntro", "wait 0.02");
		Assert.Equal("VolphanteIntro", Scene());
	}

	[Fact]
	public void ThePartyLogoLeadsToTheTitleWhichGoesBackWhenLeftAloneAndOnToTheIntroOnAPadsStart()
	{
		Run("load VolphanteLogo", "wait 2.4");
		Assert.Equal("VolphanteLogo", Scene());
		Run("wait 0.2");
		Assert.Equal("VolphanteTitle", Scene());
		// The logo lasted between 2.4 and 2.6 seconds. A pad's Jump does not start anything; the
		// title returns to the logo between 19.8 and 20.1 seconds after the press, and pad 3's
		// Start on the next title loads the intro.
		Run("press P1_Jump", "wait 19.8");
		Assert.Equal("VolphanteTitle", Scene());
		Run("wait 0.3");
		Assert.Equal("VolphanteLogo", Scene());
		Run("wait 2.6", "press P3_Start");
		Assert.Equal("VolphanteIntro", Scene());
	}

	[Fact]
	public void TheCreditsShowEachLineInTurnWaitForAButtonOnTheThanksAndGoBackToTheMenu()
	{
		// Each credits line is the only Text under Canvas in turn: Title for 3 seconds, then Team,
		// Thanks 8 seconds later until Jump, then Bye for about 2 seconds.
		Run("wait 3.1", "press Return", "call Login ButtonCredits", "wait 0.1");
		Assert.Equal(new[] { "Title" }, Shown("Canvas"));
		Run("wait 3");
		Assert.Equal(new[] { "Team" }, Shown("Canvas"));
		Run("wait 3", "wait 5");
		Assert.Equal(new[] { "Thanks" }, Shown("Canvas"));
		Run("press Jump");
		Assert.Equal(new[] { "Bye" }, Shown("Canvas"));
		Run("wait 2.1");
		Assert.Equal("MainMenu", Scene());
	}

	[Fact]
	public void TheTeamScreenRollsThePercentagesThenHoldsThemTillAPadsStartBeginsTheMatch()
	{
		Run("load VolphanteStat");
		// Twenty samples 0.1 seconds apart; more than ten distinct pairs show the numbers keep
		// changing while they roll.
		string[] rolled = Enumerable.Range(0, 20).Select(i => { Run("wait 0.1"); return Text("Stat/T1Percentage") + Text("Stat/T2Percentage"); }).ToArray();
		Assert.True(rolled.Distinct().Count() > 10);
		// P1's Start stops the roll within 1.1 seconds and the values then hold; the scene stays
		// until P2's Start loads MainScene.
		Run("press P1_Start", "wait 1.1");
		string held = Text("Stat/T1Percentage") + " " + Text("Stat/T2Percentage");
		Assert.Matches(@"^\d{1,2}% \d{1,2}%$", held);
		Run("wait 1");
		Assert.Equal(held, Text("Stat/T1Percentage") + " " + Text("Stat/T2Percentage"));
		Assert.Equal("VolphanteStat", Scene());
		Run("press P2_Start", "wait 0.02");
		Assert.Equal("MainScene", Scene());
	}

	[Fact]
	public void AnEmptySceneNameOrAMissingTextKeepsTheScene()
	{
		Restart("VolphanteLogo");
		// An emptied SceneName, an emptied scene and a StatController without its second text must
		// each keep the current scene; in the last case the first percentage stays empty.
		Object.FindObjectOfType<ProceedBehaviour>().SceneName = "";
		Run("wait 3");
		Assert.Equal("VolphanteLogo", Scene());
		Restart("VolphanteTitle");
		Object.FindObjectOfType<ProceedSceneAfterTime>().scene = "";
		Run("wait 21");
		Assert.Equal("VolphanteTitle", Scene());
		Restart("VolphanteStat");
		Object.FindObjectOfType<StatController>().T2Text = null;
		Run("wait 4", "press P1_Start", "wait 0.1");
		Assert.Equal("VolphanteStat", Scene());
		Assert.Equal("", Text("Stat/T1Percentage"));
	}

	[Fact]
	public void TheLoginFieldsTakeTheirPictureTheTowerShowsTheWizardAndTheEggsRestartTheirAnimationKeepingTheChoice()
	{
		Run("wait 3.1", "press Return");
		// The user field shows InputMask first and its own sprite within 0.3 seconds.
		Image field = Host.Find("Login/InputFieldUser").GetComponent<Image>();
		Assert.Equal("InputMask", field.sprite.name);
		Run("wait 0.3");
		Assert.Equal("InputFieldUser", field.sprite.name);
		Register("mario");
		Assert.False(Host.Find("PickEgg/Tower").activeSelf);
		Assert.True(Host.Find("PickEgg/CanvasSpeakPick").activeSelf);
		for (int i = 0; i < 6; i++) Run("press Return");
		Run("call PickEgg/CanvasPick ButtonEgg 2");
		Animator egg = Host.Find("PickEgg/CanvasPick/Egg2/Egg2").GetComponent<Animator>();
		egg.Play("Wobble");
		// Wobble is forced; 6.1 seconds later the state must be empty while Selected is still
		// true, so the restart keeps egg 2 chosen.
		Run("wait 6.1");
		Assert.Equal("", egg.state);
		Assert.True(egg.GetBool("Selected"));
	}

	[Fact]
	public void TheLogosSparksGoWhenDoneAndOnTheTitleEachPadShowsWhileItsJumpIsHeldAndTheStickPushesTheVolphante()
	{
		// Sparks exist at 1.4 seconds and are gone by 1.6; the title at 2.7 has no LayoutGuide.
		Run("load VolphanteLogo", "wait 1.4");
		Assert.NotNull(GameObject.Find("Sparks"));
		Run("wait 0.2");
		Assert.Null(GameObject.Find("Sparks"));
		Run("wait 1.1");
		Assert.Null(Host.Find("Title/LayoutGuide"));
		Run("hold P2_Jump", "wait 0.1");
		Assert.Equal(new[] { "Controller2" }, Enumerable.Range(1, 4).Select(n => "Controller" + n).Where(n => Host.Find("Title/CheckJoysticks/" + n).activeSelf));
		Run("release P2_Jump", "wait 0.1");
		Assert.DoesNotContain(Enumerable.Range(1, 4), n => Host.Find("Title/CheckJoysticks/Controller" + n).activeSelf);
		Rigidbody2D volphante = Host.Find("Volphante").GetComponent<Rigidbody2D>();
		Assert.Equal(Vector2.zero, volphante.velocity);
		// A full right push held for a second gives positive horizontal speed and no vertical
		// speed.
		Run("axis Touch_Horizontal 1", "wait 1");
		Assert.True(volphante.velocity.x > 0 && volphante.velocity.y == 0);
	}

	[Fact]
	public void TheSoundWaveTestFeedsThreeColouredChannelsNewestFirst()
	{
		// Levels 0.4 then 0.8: channel 1 holds both newest first, channel 0 starts with 0.8, and
		// channel 2's smoothed values are positive, rising toward the newest and below 0.4.
		Run("load SoundWaveTest", "mic 0.4", "wait 0.1", "mic 0.8", "wait 0.02");
		Assert.Equal(new[] { Color.red, Color.green, Color.blue }, Graph.channel.Select(c => c._color));
		Assert.Equal(0.8f, Graph.channel[1]._data[0], 3);
		Assert.Equal(0.4f, Graph.channel[1]._data[1], 3);
		Assert.Equal(0.8f, Graph.channel[0]._data[0], 3);
		float[] smoothed = Graph.channel[2]._data;
		Assert.True(0 < smoothed[1] && smoothed[1] < smoothed[0] && smoothed[0] < 0.4f);
	}

	[Fact]
	public void TheBubbleGamesBallsPlayAtRandom1To7SecondsWhileTheirAnimatorIsOn()
	{
		NewUserAtMenu("mario");
		Run("load GameBubblePlay", "wait 0.02");
		// The loop samples every 0.02 seconds to about 7.2 seconds, noting when each ball's Play
		// flag first turns on.
		Camera.main.GetComponent<BallShooter>().createBall((int)MainGame.ballColors.rainbow, 0, 0, false);
		AnimationBall[] balls = Object.FindObjectsOfType<AnimationBall>();
		Dictionary<AnimationBall, float> firstPlay = new Dictionary<AnimationBall, float>();
		for (float t = 0.02f; t < 7.2f; t += 0.02f)
		{
			Run("wait 0.02");
			foreach (AnimationBall ball in balls)
				if (ball && ball.GetComponent<Animator>().GetBool("Play") && !firstPlay.ContainsKey(ball)) firstPlay[ball] = t;
		}
		// Exactly the balls with an enabled animator play, in FindObjectsOfType order; at least
		// one is off, and every first play lies between 1 and 7.1 seconds.
		Assert.Equal(balls.Where(b => b.GetComponent<Animator>().enabled), firstPlay.Keys.OrderBy(b => System.Array.IndexOf(balls, b)));
		Assert.Contains(balls, b => !b.GetComponent<Animator>().enabled);
		Assert.All(firstPlay.Values, t => Assert.InRange(t, 1, 7.1f));
	}
}
