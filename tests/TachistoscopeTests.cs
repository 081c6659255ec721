// The tachistoscope: TachistoscopePlay's rounds and adaptation, the custom word lists, and SettingTuning.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TachistoscopeTests : GameTest
{
	/// <summary>
	/// Index of custom lists, one file name a line, read by the chooser and rewritten by
	/// RemoveList.
	/// </summary>
	const string Names = "Account/CustomLists/NameOfListTachistoscope.txt";

	/// <summary>mario at the tachistoscope with these saved settings (speed in ms a letter), a start button pressed.</summary>
	static void Play(string button, float speed = 50, int space = 1, int color = 1, int session = 40)
	{
		User();
		File.WriteAllLines("Account/marioSettingsGame.txt", new[] { "50", speed.ToString(), space.ToString(), color.ToString(), "True", session.ToString() });
		Again(button);
	}

	/// <summary>A new session: log in again, open the tachistoscope, press a start button.</summary>
	static void Again(string button)
	{
		Login("mario");
		Run("call Menu ButtonTachistoscopeClick", "wait 0.1");
		// A null button only opens the exercise, for the list chooser tests.
		if (button != null) Run("call MainCamera " + button);
	}

	/// <summary>
	/// Registers the user once, so Lists and Play can both call it in one test.
	/// </summary>
	static void User() { if (!File.Exists("Account/marioAccount.txt")) NewUserAtMenu("mario"); }

	/// <summary>Custom lists as "Name:word,word".</summary>
	static void Lists(params string[] lists)
	{
		User();
		Directory.CreateDirectory("Account/CustomLists");
		// Each Name:word,word entry becomes Name.txt with one word a line, and the index is
		// rewritten with only these names.
		foreach (string list in lists) File.WriteAllLines("Account/CustomLists/" + list.Split(':')[0] + ".txt", list.Split(':')[1].Split(','));
		File.WriteAllLines(Names, lists.Select(l => l.Split(':')[0] + ".txt"));
	}

	/// <summary>A tap; the word as the fixation mark's line holds it, tags and spaces taken out.</summary>
	static string Tap()
	{
		Run("press Fire1", "wait 0.7");
		Assert.StartsWith("<color=", Text("Canvas/Text"));
		// Markup tags go first, then stray # marks and whitespace, so a mark followed by a spaced,
		// coloured c and a leaves ca.
		return Regex.Replace(Text("Canvas/Text"), "<[^>]*>|[#\\s]", "");
	}

	/// <summary>Each frame's text until the answer box comes.</summary>
	static List<string> UntilAnswerBox()
	{
		List<string> texts = new List<string>();
		// At most 500 frames of 0.02 seconds, ten seconds, recording the text each frame until the
		// answer box exists.
		for (int i = 0; i < 500 && Host.Find("Canvas/InputField(Clone)") == null; i++) { texts.Add(Text("Canvas/Text")); Run("wait 0.02"); }
		return texts;
	}

	/// <summary>
	/// By default Return ends the answer; passing a wait instead checks that the typed \n ends it
	/// alone.
	/// </summary>
	static void Answer(string text, string end = "press Return") { UntilAnswerBox(); Run("type Canvas/InputField(Clone) " + text, end); }

	static string[] Resource(string name) { return File.ReadAllLines(Path.Combine(Resources.Folder, name + ".txt")); }

	static List<string> Strings(string path)
	{
		List<string> all = new List<string>();
		// Reads length-prefixed BinaryWriter strings back to back until the stream ends.
		using (BinaryReader r = new BinaryReader(File.OpenRead(path))) while (r.BaseStream.Position < r.BaseStream.Length) all.Add(r.ReadString());
		return all;
	}

	/// <summary>
	/// When space &gt; 0 each letter is followed by that many spaces wrapped in a size-40 tag, so
	/// ab with 1 holds two such runs; with 0 the word is unchanged.
	/// </summary>
	static string Spaced(string word, int space) { return string.Concat(word.Select(c => c + (space > 0 ? "<size=40>" + new string(' ', space) + "</size>" : ""))); }
	static bool Played(string clip) { return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(s => s.clip != null && s.clip.name == clip && s.isPlaying); }
	static string[] Settings() { return File.ReadAllLines("Account/marioSettingsGame.txt"); }

	[Fact]
	public void FromTheMenuARoundShowsTheMarkTheWordAndATypedNewlineEndsTheAnswer()
	{
		Play("ButtonStartSillabe");
		Assert.Equal("TachistoscopePlay", Scene());
		Assert.Equal("Click o spazio per andare avanti", Text("Canvas/Text"));
		string word = Tap();
		// 0.7 seconds after the tap the text holds the mark and the spaced word in two fixed
		// colours; the saved colour appears only while the word is shown.
		Assert.Equal("<color=#D2D7DF>#</color><color=#0f2655>" + Spaced(word, 1) + "</color>", Text("Canvas/Text"));
		Assert.Contains(word, Resource("Sillabe"));
		// The word plus a typed \n, with no Return pressed.
		Answer(word + "\\n", "wait 0.1");
		Assert.Equal("Bravissimo, click o spazio per andare avanti", Text("Canvas/Text"));
	}

	[Theory]
	[InlineData(50, 2, 3, "#8894AA", false)]
	[InlineData(100, 0, 3, "#F2F3F6", true)]
	public void TheWordShowsAtTheSavedSpeedSpacingAndColourAndIsSweptOnlyWhenSlow(float speed, int space, int color, string hex, bool sweep)
	{
		Play("ButtonStartSillabe", speed, space, color);
		string word = Tap();
		List<string> texts = UntilAnswerBox();
		// For a four-letter word at speed 50 the whole word must show 50 * 4 / 20 = 10 to 13
		// frames; at 100 with the sweep, 20 to 100 * 4 * 1.1 / 20 + 3 = 25.
		string whole = "<color=" + hex + ">" + Spaced(word, space) + "</color><color=#0f2655>#</color>";
		// It stays speed x letters, and when slow a sweep step (a tenth of that) more.
		Assert.InRange(texts.Count(t => t == whole), speed * word.Length / 20, speed * word.Length * (sweep ? 1.1 : 1) / 20 + 3);
		// The sweep's first step: the first letter in #0f2655, the rest in the saved colour; it
		// appears only when sweeping.
		string firstStep = "<color=#0f2655>" + Spaced(word.Substring(0, 1), space) + "</color><color=" + hex + ">" + Spaced(word.Substring(1), space) + "</color><color=#0f2655>#</color>";
		Assert.Equal(sweep, texts.Contains(firstStep));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AnAnswerIsJudgedIgnoringCaseWithSoundPetExperienceAndCounts(bool right)
	{
		Play("ButtonStartVocabolario");
		int exp = int.Parse(File.ReadAllLines("Account/marioMyMonster.txt")[2]);
		string word = Tap();
		Assert.Contains(word, Resource("Vocabolario"));
		// The upper-cased word still counts as right; an appended x makes it wrong.
		Answer(right ? word.ToUpper() : word + "x");
		Assert.Equal(right ? "Bravissimo, click o spazio per andare avanti" : "Hai sbagliato la parola corretta era: " + word + "\n Click o spazio per andare avanti", Text("Canvas/Text"));
		Assert.True(Played(right ? "Correct" : "Error"));
		Assert.Equal(right, Host.Find("snorlax").GetComponent<Animator>().GetBool("Happy"));
		Assert.Equal(right, Host.Find("snorlax/ToonMagic - BubbleSlime Small PS").activeSelf);
		Assert.Equal(exp + (right ? 20 : 10), int.Parse(File.ReadAllLines("Account/marioMyMonster.txt")[2]));
		// The eight strings the tutor's export reads: date, list, result, speed in ms, spaces, colour, word, session.
		List<string> record = Strings("Account/marioTachistoscopeStatisticGame.txt");
		DateTime.Parse(record[0]);
		// After the date come list, result, speed 50, spacing 1, colour 1, the word and session 1.
		Assert.Equal(new[] { "Vocabolario", right.ToString(), "50", "1", "1", word, "1" }, record.Skip(1));
		Assert.Equal(new[] { right ? "1" : "0", "1" }, File.ReadAllLines("Account/marioStatisticGeneralAccount.txt").Take(2));
	}

	/// <summary>
	/// Traced rows: ten rights take 50 to 39.5 and 4 to 2, ten wrongs take 50 to 60.5 and 64 to
	/// 74.5; the mixed row, never three alike in a row, changes nothing.
	/// </summary>
	[Theory]
	[InlineData("RRRRRRRRRR", 50, 1, 1, 39.5, 0, 2)]
	[InlineData("RRRRRRRRRR", 4, 0, 5, 2, 0, 5)]
	[InlineData("WWWWWWWWWW", 50, 1, 2, 60.5, 2, 0)]
	[InlineData("WWWWWWWWWW", 64, 4, 3, 74.5, 4, 1)]
	[InlineData("RRWRRWWRR", 50, 1, 1, 50, 1, 1)]
	public void AnswersInARowAdaptTheSavedSpeedSpacesAndColour(string answers, float speed, int space, int color, double speedAfter, int spaceAfter, int colorAfter)
	{
		Play("ButtonStartLessico", speed, space, color);
		foreach (char a in answers) { string word = Tap(); Answer(a == 'R' ? word : "x"); }
		Assert.Equal(speedAfter, double.Parse(Settings()[1]), 2);
		Assert.Equal(spaceAfter.ToString(), Settings()[2]);
		Assert.Equal(colorAfter.ToString(), Settings()[3]);
	}

	[Fact]
	public void DrawnWordsStayOutAcrossSessionsUntilTheListIsUsedUpThenItStartsOver()
	{
		// Three words, two a session: the first session stores two drawn words, and the next
		// session's first tap must draw the third.
		Lists("Animali:cane,gatto,topo");
		Play("ButtonStartCustom", session: 2);
		string path = "Account/marioAnimaliTachistoscopeListOut.txt";
		List<string> seen = new List<string>();
		for (int i = 0; i < 2; i++) { seen.Add(Tap()); Answer("x"); }
		Assert.Equal(2, Strings(path).Count);
		Again("ButtonStartCustom");
		seen.Add(Tap());
		Answer("x");
		Assert.Equal(new[] { "cane", "gatto", "topo" }, seen.OrderBy(w => w));
		Tap();
		Assert.Single(Strings(path));
		Assert.Equal("False", Settings()[4]);
		Answer("x");
		Again("ButtonStartCustom");
		// The next session draws again from the full list and stores a second entry.
		Assert.Contains(Tap(), seen);
		Assert.Equal(2, Strings(path).Count);
	}

	[Fact]
	public void AListUsedUpAtASessionsEndStartsOverAndTheNextSessionFlashesAWord()
	{
		// Two words, two a session: the list is used up exactly at the end, yet the next session
		// still shows its words and finishes.
		Lists("Frutta:mela,pera");
		Play("ButtonStartCustom", session: 2);
		for (int i = 0; i < 2; i++) { Tap(); Answer("x"); }
		Again("ButtonStartCustom");
		for (int i = 0; i < 2; i++) { Assert.Contains(Tap(), new[] { "mela", "pera" }); Answer("x"); }
		Assert.Equal("Bravissimo, hai finito!\n Premi per conoscere il risultato", Text("Canvas/Text"));
	}

	[Theory]
	[InlineData(50, 380)]
	[InlineData(200, 0)]
	public void ButtonAutomaticGoesThroughTheCompleteListInOrderPastTheFirst380WhenFast(float speed, int first)
	{
		// At speed 50 the complete list starts at index 380, at 200 at 0; the list-out file then
		// holds first + 1 entries and the next session shows entry first + 1.
		Play("ButtonAutomatic", speed);
		string[] list = Resource("Automatico_ListaCompleta");
		Assert.Equal(list[first], Tap());
		Answer("x");
		Assert.Equal(first + 1, Strings("Account/marioAutomatico_ListaCompletaTachistoscopeListOut.txt").Count);
		Again("ButtonAutomatic");
		Assert.Equal(list[first + 1], Tap());
	}

	[Fact]
	public void AfterTheSessionTheFeedbackShowsStarsAndCountsAndALaterTapGoesToTheMenu()
	{
		// One right of three gives Bravo, two stars, 1 right and 2 wrong.
		Play("ButtonStartLessico", session: 3);
		Answer(Tap());
		for (int i = 0; i < 2; i++) { Tap(); Answer("x"); }
		Assert.Equal("Bravissimo, hai finito!\n Premi per conoscere il risultato", Text("Canvas/Text"));
		Run("press Fire1");
		Assert.True(Played("Finish"));
		Assert.Equal(new[] { "Bravo", "1", "2" }, new[] { "TextComment", "TextRight", "TextWrong" }.Select(t => Text("FeedbackScreen(Clone)/" + t)));
		Assert.Equal(new[] { true, true, false }, Enumerable.Range(1, 3).Select(n => Host.Find("FeedbackScreen(Clone)/Star" + n).GetComponent<Image>().enabled));
		// A tap right after the feedback keeps the scene; a tap a second later goes to MainMenu.
		Run("press Fire1", "wait 0.1");
		Assert.Equal("TachistoscopePlay", Scene());
		Run("wait 1", "press Fire1", "wait 0.1");
		Assert.Equal("MainMenu", Scene());
	}

	[Fact]
	public void TheCustomListsGoRoundByTheArrowsAndTheStartPlaysTheShownList()
	{
		// Names come in index order; Right wraps from Frutta back to Animali and Left wraps the
		// other way, so the start plays Frutta.
		Lists("Animali:cane,gatto", "Frutta:mela,pera");
		Again(null);
		Assert.Equal("Animali", Text("Canvas/Start/Custom/TextName"));
		Run("call Canvas/Start/Custom Right");
		Assert.Equal("Frutta", Text("Canvas/Start/Custom/TextName"));
		Run("call Canvas/Start/Custom Right");
		Assert.Equal("Animali", Text("Canvas/Start/Custom/TextName"));
		Run("call Canvas/Start/Custom Left", "call MainCamera ButtonStartCustom");
		Assert.Contains(Tap(), new[] { "mela", "pera" });
	}

	[Fact]
	public void RemoveListDeletesTheShownListAndWithNoListTheArrowsAndStartAreOff()
	{
		Lists("Animali:cane,gatto", "Frutta:mela,pera");
		Again(null);
		// RemoveList deletes the shown list's file and index line and falls back to the remaining
		// list; removing that too disables the arrows and start, also after a reload.
		Run("call Canvas/Start/Custom Right", "call Canvas/Start/Custom RemoveList");
		Assert.False(File.Exists("Account/CustomLists/Frutta.txt"));
		Assert.Equal(new[] { "Animali.txt" }, File.ReadAllLines(Names));
		Assert.Equal("Animali", Text("Canvas/Start/Custom/TextName"));
		Run("call Canvas/Start/Custom RemoveList");
		Assert.All(new[] { "Left", "Right", "ButtonStartCustom" }, b => Assert.False(Host.Find("Canvas/Start/Custom/" + b).GetComponent<Button>().interactable));
		Run("load TachistoscopePlay", "wait 0.1");
		Assert.Empty(Directory.GetFiles("Account/CustomLists").Where(f => !f.EndsWith("NameOfListTachistoscope.txt")));
		Assert.All(new[] { "Left", "Right", "ButtonStartCustom" }, b => Assert.False(Host.Find("Canvas/Start/Custom/" + b).GetComponent<Button>().interactable));
		// lists made meanwhile come with a refresh, and the arrows and start work again
		Lists("Colori:rosso,blu");
		// RefrashList rereads the index, bringing the new list in and enabling the buttons.
		Run("call Canvas/Start/Custom RefrashList");
		Assert.Equal("Colori", Text("Canvas/Start/Custom/TextName"));
		Assert.All(new[] { "Left", "Right", "ButtonStartCustom" }, b => Assert.True(Host.Find("Canvas/Start/Custom/" + b).GetComponent<Button>().interactable));
	}

	[Fact]
	public void TheTuningSceneOpensDirectlyPlaysWithTheTypedNumbersAndItsEndReloadsIt()
	{
		// The tuning scene plays from typed fields, not the settings file: one answer a session,
		// no spacing, and the typed colour for the mark.
		Run("load SettingTuning", "type Canvas/Start/InputNSession 1", "type Canvas/Start/InputNSpace 0", "type Canvas/Start/InputColor #00ff00",
			"call MainCamera ButtonStartBisillabe");
		Assert.Equal("Tocca per andare avanti", Text("Canvas/Text"));
		string word = Tap();
		Assert.Equal("<color=#00ff00>#</color><color=#0f2655>" + word + "</color>", Text("Canvas/Text"));
		Assert.Contains(word, Resource("BisillabeTachistoscopeList"));
		Answer(word + "\\n", "wait 0.1");
		Assert.Equal("Bravissimo, hai finito!\n Premi per conoscere il risultato", Text("Canvas/Text"));
		Run("press Fire1");
		Assert.Equal("Grande", Text("FeedbackScreen(Clone)/TextComment"));
		Run("wait 1.1", "press Fire1", "wait 0.1");
		// Its end reloads SettingTuning, whose session field shows 10 again.
		Assert.Equal("SettingTuning", Scene());
		Assert.Equal("10", Text("Canvas/Start/InputNSession/Text"));
	}

	[Theory]
	[InlineData("ButtonStartTrisillabe", "TrisillabeTachistoscopeList")]
	[InlineData("ButtonStartPrimoVocabolario", "PrimoVocabolarioTachistoscopeList")]
	[InlineData("ButtonStartLessicoElementare", "LessicoElementareTachistoscopeList")]
	public void EachTuningButtonPlaysItsListAtTheTypedWordAndLetterTimes(string button, string list)
	{
		// Word time 200 and letter time 100: (200 + 100) / 20 = 15 frames of the whole word,
		// allowing up to 18.
		Run("load SettingTuning", "type Canvas/Start/InputNSpeed 200", "type Canvas/Start/InputNSpeed2 100", "call MainCamera " + button);
		string word = Tap();
		Assert.Contains(word, Resource(list));
		List<string> texts = UntilAnswerBox();
		// Untyped spacing and colour leave one space a letter and #ffffff.
		string whole = "<color=#ffffff>" + Spaced(word, 1) + "</color><color=#0f2655>#</color>";
		// The whole word stays the word time, then a letter time before the first letter turns.
		Assert.InRange(texts.Count(t => t == whole), 15, 18);
	}
}
