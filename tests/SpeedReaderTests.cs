// The speed-reader exercise (scene SpeedReaderPlay), reached from the menu as a user does it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpeedReaderTests : GameTest
{
	// The text asset: blocks of "Frase", the sentence, the question, the answer and three wrong answers.
	static readonly string[] Asset = File.ReadAllLines(Path.Combine(Resources.Folder, "Speedreader.txt"));

	/// <summary>A user with a pet, the speed (file value) and answers per session set in the settings, in the exercise.</summary>
	static void Open(int session, int speed = 10, params string[] shown)
	{
		NewUserAtMenu("mario");
		// Lines as the tutor test maps them: speed-reader speed, tachistoscope speed, spacing,
		// colour, a flag and the session length.
		File.WriteAllLines("Account/marioSettingsGame.txt", new[] { speed.ToString(), "300", "1", "1", "True", session.ToString() });
		File.WriteAllLines("Account/marioSpeedReaderListOut.txt", shown);
		Login("mario");
		Run("call Menu ButtonSpeedReaderClick", "wait 0.1");
	}

	static void ToQuestion() { Run("call MainCamera ButtonStart", "wait 2.5"); }
	static string Answer(int n) { return Text("Canvas/ButtonAnswer/Answer" + n + "/Text"); }
	/// <summary>
	/// Each asset block takes seven lines, so the question on screen is followed by the right
	/// answer; Single finds its one slot among the four.
	/// </summary>
	static int RightPlace() { string right = Asset[Array.IndexOf(Asset, Text("Canvas/TextSentence")) + 1]; return Enumerable.Range(1, 4).Single(n => Answer(n) == right); }
	/// <summary>
	/// A wrong reply takes the next slot, wrapping: for r = 4, 4 % 4 + 1 = 1.
	/// </summary>
	static void Reply(bool right) { int r = RightPlace(); Run("call MainCamera ButttonAnswerClick " + (right ? r : r % 4 + 1), "wait 0.6"); }
	static string Sprite(int n) { return Host.Find("Canvas/ButtonAnswer/Answer" + n).GetComponent<Image>().sprite.name; }
	static string[] Lines(string file) { return File.ReadAllLines("Account/mario" + file + ".txt"); }

	[Fact]
	public void ARoundShowsTheMarkThenTheSentenceVanishingAtTheSavedSpeedThenTheQuestion()
	{
		Open(40, 50);
		Run("call MainCamera ButtonStart", "wait 0.3");
		Assert.Equal("", Text("Canvas/TextSentence"));
		Run("wait 0.5");
		string sentence = Asset[int.Parse(Lines("SpeedReaderListOut").Single()) * 7 + 1];
		Assert.Equal("#<color=#0f2655>" + sentence + "</color>", Text("Canvas/TextSentence"));
		while (Text("Canvas/TextSentence").StartsWith("#")) Run("wait 0.02");
		Assert.Equal(sentence + "<color=#0f2655>#</color>", Text("Canvas/TextSentence"));
		Run("wait 0.6");
		// 0.05 seconds a letter, three frames of 0.02 each: about ten letters gone.
		Assert.InRange(Text("Canvas/TextSentence").IndexOf("</color>") - "<color=#0f2655>".Length, 8, 11);
		Assert.Null(GameObject.Find("Canvas/ButtonAnswer"));
		Run("wait 3");
		Assert.Equal(Asset[Array.IndexOf(Asset, sentence) + 1], Text("Canvas/TextSentence"));
		// The answer and the three wrong ones follow the question; sorting both sides compares
		// them as a set, since their slots vary.
		Assert.Equal(Asset.Skip(Array.IndexOf(Asset, sentence) + 2).Take(4).OrderBy(a => a), Enumerable.Range(1, 4).Select(Answer).OrderBy(a => a));
	}

	[Fact]
	public void TheRightAnswerComesAtDifferentPlaces()
	{
		// A fixed seed makes the eight rounds repeatable; the right answer must land in at least
		// three different slots.
		UnityEngine.Random.InitState(3);
		Open(12);
		HashSet<int> places = new HashSet<int>();
		for (int i = 0; i < 8; i++) { ToQuestion(); places.Add(RightPlace()); Reply(true); }
		Assert.True(places.Count >= 3);
	}

	[Fact]
	public void AnsweringColoursCountsRecordsAndRewards()
	{
		Open(40);
		ToQuestion();
		int r = RightPlace();
		// a second tap while the answer is still shown is not counted again
		Run("call MainCamera ButttonAnswerClick " + r, "call MainCamera ButttonAnswerClick " + r);
		Assert.Equal("AnswerRight", Sprite(r));
		Assert.Equal(new[] { "1", "1" }, Lines("StatisticGeneralAccount").Take(2));
		Assert.Equal("20", Lines("MyMonster")[2]);
		Run("wait 0.6");
		ToQuestion();
		r = RightPlace() % 4 + 1;
		Run("call MainCamera ButttonAnswerClick " + r);
		Assert.Equal("AnswerWrong", Sprite(r));
		Assert.Equal(new[] { "1", "2" }, Lines("StatisticGeneralAccount").Take(2));
		Assert.Equal("30", Lines("MyMonster")[2]);
		// Read as the tutor's export reads it: six strings a record, date, won, speed, letters, sentence, session.
		using (BinaryReader reader = new BinaryReader(File.OpenRead("Account/marioSpeedReaderStatisticGame.txt")))
			foreach (string won in new[] { "True", "False" })
			{
				DateTime.Parse(reader.ReadString());
				Assert.Equal(bool.Parse(won), bool.Parse(reader.ReadString()));
				// The speed is the settings value 10, and the letter count equals the length of
				// the sentence stored by its index.
				Assert.Equal(10, int.Parse(reader.ReadString()));
				int letters = int.Parse(reader.ReadString()), sentence = int.Parse(reader.ReadString());
				Assert.Equal(Asset[sentence * 7 + 1].Length, letters);
				Assert.Equal(1, int.Parse(reader.ReadString()));
			}
	}

	[Theory]
	[InlineData("RRR", -3.5)]
	[InlineData("WWW", 3.5)]
	[InlineData("RRWR", 0)]
	[InlineData("WWRW", 0)]
	public void ThreeRightInARowSpeedUpAndThreeWrongSlowDown(string answers, double change)
	{
		Open(40);
		foreach (char a in answers) { ToQuestion(); Reply(a == 'R'); }
		// Parsed with the invariant culture; lower means less time per letter, so three rights
		// take 10 to 6.5, three wrongs to 13.5, and runs broken before three leave 10.
		Assert.Equal(10 + change, double.Parse(Lines("SettingsGame")[0], CultureInfo.InvariantCulture), 2);
	}

	[Fact]
	public void ShownSentencesAreWrittenAndNotShownAgain()
	{
		Open(40);
		ToQuestion();
		Reply(true);
		ToQuestion();
		string[] shown = Lines("SpeedReaderListOut");
		Assert.Equal(2, shown.Distinct().Count());
		Assert.Equal(Asset[int.Parse(shown[1]) * 7 + 2], Text("Canvas/TextSentence"));
	}

	[Fact]
	public void WhenAllWereShownTheListStartsOver()
	{
		// Eleven shown before, and a line that is no number, which is skipped.
		Open(40, 10, Enumerable.Range(0, 11).Select(n => n.ToString()).Append("x").ToArray());
		ToQuestion();
		Assert.Equal(Asset[11 * 7 + 2], Text("Canvas/TextSentence"));
		Reply(false);
		ToQuestion();
		// Once the last sentence is used the list starts over, so after the next round it holds
		// one index.
		Assert.Single(Lines("SpeedReaderListOut"));
	}

	[Theory]
	[InlineData("Fire1")]
	[InlineData("Jump")]
	public void AfterTheSessionTheFeedbackShowsAndAButtonGoesBack(string button)
	{
		Open(2);
		ToQuestion();
		Reply(true);
		// After one of two answers the start menu returns with no feedback; after the second, 1
		// right and 1 wrong show, and Fire1 or Jump returns to the menu.
		Assert.Null(GameObject.Find("FeedbackScreen(Clone)"));
		Assert.NotNull(GameObject.Find("Canvas/StartMenu"));
		ToQuestion();
		Reply(false);
		Assert.Equal("Bravo", Text("FeedbackScreen(Clone)/TextComment"));
		Assert.Equal(new[] { "1", "1" }, new[] { Text("FeedbackScreen(Clone)/TextRight"), Text("FeedbackScreen(Clone)/TextWrong") });
		Run("press " + button, "wait 0.1");
		Assert.Equal("MainMenu", Scene());
		Assert.NotNull(GameObject.Find("Menu"));
	}

	[Theory]
	[InlineData(3, 0, "Quasi", 1)]
	[InlineData(5, 1, "Quasi", 1)]
	[InlineData(3, 1, "Bravo", 2)]
	[InlineData(3, 3, "Grande", 3)]
	public void TheCommentAndStarsFollowTheShareOfRightAnswers(int session, int right, string comment, int stars)
	{
		Open(session);
		for (int i = 0; i < session; i++) { ToQuestion(); Reply(i < right); }
		// Traced rows: 0 of 3 and 1 of 5 give Quasi and one star, 1 of 3 Bravo and two, 3 of 3
		// Grande and three.
		Assert.Equal(comment, Text("FeedbackScreen(Clone)/TextComment"));
		Assert.Equal(stars, Enumerable.Range(1, 3).Count(n => Host.Find("FeedbackScreen(Clone)/Star" + n).GetComponent<Image>().enabled));
	}
}
