// The custom word lists' editor: the EditorList scene opened from the login, the lists it saves for the
// tachistoscope, and what it refuses.
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Fills the editor's name and words fields, saves, then checks the list files and the catalogue
/// file and what the tachistoscope shows.
/// </summary>
public class EditorListTests : GameTest
{
	/// <summary>
	/// The catalogue: one list file name per line, in save order.
	/// </summary>
	const string Names = "Account/CustomLists/NameOfListTachistoscope.txt";

	static void Save(string name, string words)
	{
		Run("type EditorList/InputFieldName " + name, "type EditorList/InputFieldWords " + words, "call EditorList ButtonSave");
	}

	[Fact]
	public void FromTheLoginTwoSavedListsAreFoundAndPlayedInTheTachistoscope()
	{
		NewUserAtMenu("mario");
		Restart();
		Run("wait 3.1", "press Return", "call Login ButtonCreateList", "wait 0.1");
		Assert.Equal("EditorList", Scene());
		// The words hold literal backslash-n pairs. The saved file shows they are split there,
		// trimmed and emptied of blank entries, giving cane, gatto, topo.
		Save("Animali", "cane \\n\\n gatto\\ntopo");
		Save("Frutta", "mela\\npera");
		Assert.Equal(new[] { "Animali.txt", "Frutta.txt" }, File.ReadAllLines(Names));
		Assert.Equal(new[] { "cane", "gatto", "topo" }, File.ReadAllLines("Account/CustomLists/Animali.txt"));
		Assert.Equal(new[] { "mela", "pera" }, File.ReadAllLines("Account/CustomLists/Frutta.txt"));

		Run("call EditorList ButtonBack", "wait 0.1", "press Return", "type Login/InputFieldUser mario", "type Login/InputFieldPassword pw",
			"call Login ButtonLogin", "wait 0.1", "call Menu ButtonTachistoscopeClick", "wait 0.1");
		Assert.Equal("Animali", Text("Canvas/Start/Custom/TextName"));
		Run("call Canvas/Start/Custom Right");
		Assert.Equal("Frutta", Text("Canvas/Start/Custom/TextName"));
		Run("call MainCamera ButtonStartCustom", "press Fire1", "wait 0.7");
		// Tags, hash signs and whitespace are stripped from the shown word before checking that it
		// came from Frutta.
		Assert.Contains(Regex.Replace(Text("Canvas/Text"), "<[^>]*>|[#\\s]", ""), new[] { "mela", "pera" });
	}

	[Fact]
	public void AnEmptyOrBadNameNoWordsOrANameInTheCatalogueIsRefusedAndNothingIsWritten()
	{
		Run("load EditorList");
		Save("", "cane");
		Save("cani/gatti", "cane");
		Save("Animali", " \\n ");
		// The three refused saves don't even create the folder.
		Assert.False(Directory.Exists("Account/CustomLists"));
		Save("Animali", "cane");
		// A second save under Animali is refused, so the list keeps only cane.
		Save("Animali", "lupo");
		Assert.Equal(new[] { "Animali.txt" }, File.ReadAllLines(Names));
		Assert.Equal(new[] { "cane" }, File.ReadAllLines("Account/CustomLists/Animali.txt"));
		Assert.True(Logged("Error, nome della lista non valido") && Logged("Error, lista senza parole") && Logged("Error, lista già esistente"));
	}
}
