// The Tutor scene's jobs: the users listed, a user's settings shown and saved, the CSV exports to the Desktop
// (HOME is the test's folder) and the statistics mailed to a local SMTP server (NuGet's SmtpServer).
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using MimeKit;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Protocol;
using SmtpServer.Storage;
using Xunit;

public class TutorTests : GameTest, IDisposable
{
	/// <summary>
	/// HOME before the test, put back on dispose.
	/// </summary>
	readonly string home = Environment.GetEnvironmentVariable("HOME");
	readonly string desktop;

	public TutorTests()
	{
		// HOME points at the test folder so exports go to its Desktop, created here.
		Environment.SetEnvironmentVariable("HOME", Folder);
		desktop = Directory.CreateDirectory(Path.Combine(Folder, "Desktop")).FullName;
	}

	/// <summary>
	/// Restores HOME, then runs the base cleanup; xUnit calls this because the class implements
	/// IDisposable.
	/// </summary>
	void IDisposable.Dispose()
	{
		Environment.SetEnvironmentVariable("HOME", home);
		Dispose();
	}

	/// <summary>
	/// A fixed day at 10:00 plus the given seconds, as current-culture text, the same form the
	/// expected CSV lines use.
	/// </summary>
	static string Day(int day, int second = 0) { return new DateTime(2026, 12, day, 10, 0, second).ToString(); }

	/// <summary>Answers appended as the exercise scripts append them: one BinaryWriter string a value.</summary>
	static void Played(string user, string exercise, params string[][] answers)
	{
		using BinaryWriter writer = new BinaryWriter(File.Open("Account/" + user + exercise + "StatisticGame.txt", FileMode.Append));
		// Append adds after earlier records; each value is written as one length-prefixed string
		// in record order.
		foreach (string value in answers.SelectMany(a => a)) writer.Write(value);
	}

	static void TwoUsersWhoPlayed()
	{
		Register("mario", "pw", "Mario Rossi");
		Register("anna", "pw", "Anna Bianchi");
		// The first user answers the tachistoscope three times over two sessions and the speed
		// reader five times over two.
		Played("mario", "Tachistoscope", new[] { Day(10), "lista1", "True", "300", "1", "1", "casa", "1" },
			new[] { Day(10, 5), "lista1", "False", "280", "2", "2", "cane", "1" }, new[] { Day(11), "lista2", "True", "260", "2", "3", "sole", "2" });
		Played("mario", "SpeedReader", new[] { Day(10), "True", "300", "20", "0", "1" }, new[] { Day(10, 5), "True", "280", "30", "1", "1" },
			new[] { Day(10, 9), "False", "280", "40", "2", "1" }, new[] { Day(11), "True", "260", "10", "3", "2" }, new[] { Day(11, 5), "True", "260", "14", "4", "2" });
		// anna left her first session of each exercise before any answer
		Played("anna", "Tachistoscope", new[] { Day(12), "lista1", "True", "300", "1", "1", "luna", "2" });
		Played("anna", "SpeedReader", new[] { Day(12), "True", "300", "25", "0", "2" }, new[] { Day(12, 5), "False", "280", "35", "1", "2" });
	}

	static void OpenTutor() { Login("#tutor", "TUTOR_PASSWORD"); }

	string[] Desktop(string file) { return File.ReadAllLines(Path.Combine(desktop, file)); }

	[Fact]
	public void TheUsersOfTheLoginFileAreListedOneButtonEach()
	{
		Register("mario");
		Register("anna");
		OpenTutor();
		// One button a user, named after the user, in the login file's order.
		Assert.Equal(new[] { "mario", "anna" }, Host.Find("Canvas/ScrollBox/Panel").transform.Cast<UnityEngine.Transform>().Select(b => b.name));
		Assert.Equal("anna", Text("Canvas/ScrollBox/Panel/anna/Text"));
	}

	[Fact]
	public void ClickingAUserShowsTheUserTheNameAndTheSettings()
	{
		Register("anna", "pw", "Anna Bianchi");
		File.WriteAllLines("Account/annaSettingsGame.txt", new[] { "57", "120", "2", "3", "False", "25" });
		OpenTutor();
		Run("call Canvas/ScrollBox/Panel/anna clickButton");
		Assert.Equal(new[] { "anna", "Anna Bianchi", "57", "120", "2", "3", "25" },
			new[] { "User", "Name", "SpeedReaderSpeed/Text", "TachistoscopeSpeed/Text", "TachistoscopeSpace/Text", "TachistoscopeColor/Text", "SessionNumber/Text" }.Select(p => Text("Canvas/" + p)));
	}

	[Theory]
	[InlineData("SpeedReaderSpeed", "EndEditSpeedReaderSpeed", "250", 0, "250")]
	[InlineData("TachistoscopeSpeed", "EndEditTachistoscopeSpeed", "200", 1, "200")]
	[InlineData("TachistoscopeSpace", "EndEditTachistoscopeSpace", "7", 2, "4")]
	[InlineData("TachistoscopeColor", "EndEditTachistoscopeColor", "-1", 3, "0")]
	[InlineData("SessionNumber", "EndEditSession", "20", 5, "20")]
	public void EndingTheEditOfAFieldSavesThatOneSettingOfTheChosenUser(string field, string method, string typed, int line, string saved)
	{
		Register("mario");
		Register("anna");
		OpenTutor();
		string[] before = File.ReadAllLines("Account/annaSettingsGame.txt");
		Run("call Canvas/ScrollBox/Panel/anna clickButton", "type Canvas/" + field + " " + typed, "call Canvas " + method);
		// Only the edited line may change, with out-of-range input clamped (spacing 7 saves 4,
		// colour -1 saves 0); the other user keeps the defaults 300, 300, 1, 1, True, 40.
		before[line] = saved;
		Assert.Equal(before, File.ReadAllLines("Account/annaSettingsGame.txt"));
		Assert.Equal(new[] { "300", "300", "1", "1", "True", "40" }, File.ReadAllLines("Account/marioSettingsGame.txt"));
	}

	[Fact]
	public void BeforeAUserIsChosenEditsAndTheOneUserExportDoNothing()
	{
		Register("anna");
		OpenTutor();
		// With no user clicked the edit leaves the file and the one-user export writes nothing.
		Run("type Canvas/SpeedReaderSpeed 999", "call Canvas EndEditSpeedReaderSpeed", "call Canvas ExportOneUser");
		Assert.Equal("300", File.ReadAllLines("Account/annaSettingsGame.txt")[0]);
		Assert.Empty(Directory.GetFiles(desktop));
	}

	[Fact]
	public void ExportOneUserWritesTheChosenUsersTwoFiles()
	{
		TwoUsersWhoPlayed();
		OpenTutor();
		Run("call Canvas/ScrollBox/Panel/mario clickButton", "call Canvas ExportOneUser");
		Assert.Equal(new[] { "marioSpeadReader.csv", "marioTachistoscope.csv" }, Directory.GetFiles(desktop).Select(Path.GetFileName).OrderBy(f => f));
		// A user line, a line of one space, the header, then one line per record in file order.
		Assert.Equal(new[] { "Utente:;mario;Mario Rossi", " ", "Data;lista;corretta;velocità;n space;colore;parola;n sessione",
			Day(10) + ";lista1;True;300;1;1;casa;1", Day(10, 5) + ";lista1;False;280;2;2;cane;1", Day(11) + ";lista2;True;260;2;3;sole;2" }, Desktop("marioTachistoscope.csv"));
		// Index 7 is the fifth of five records after the same three opening lines.
		Assert.Equal(Day(11, 5) + ";True;260;14;4;2", Desktop("marioSpeadReader.csv")[7]);
	}

	[Fact]
	public void ExportAllUserNamesEachFilesOwnUserWithNoUserChosen()
	{
		TwoUsersWhoPlayed();
		OpenTutor();
		Run("call Canvas ExportAllUser");
		// Two users times two exercises make four files, each headed by its own user.
		Assert.Equal(4, Directory.GetFiles(desktop).Length);
		Assert.Equal("Utente:;anna;Anna Bianchi", Desktop("annaTachistoscope.csv")[0]);
		Assert.Equal("Utente:;mario;Mario Rossi", Desktop("marioSpeadReader.csv")[0]);
	}

	[Fact]
	public void TheOneFileExportsSumUpEachSessionOfEachUserWhoPlayed()
	{
		TwoUsersWhoPlayed();
		Register("luca");
		OpenTutor();
		Run("call Canvas ExportAllUserInOneFileTachistoscope", "call Canvas ExportAllUserInOneFileSpeedReader");
		// One line per user who played, with a group per session ending in a semicolon; the user
		// with no records gets none. A group spans its first and last records: the first user's
		// session 1 runs speed 300 to 280, spacing 1 to 2, colour 1 to 2, with 1 right and 1
		// wrong; the second user's speed-reader mean is (25 + 35) / 2 = 30.
		Assert.Equal(new[] { "utente;data;lista;n sessione;corrette;sbagliate;vel iniziale;vel finale;n space iniziale;n space finale;colore iniziale;colore finale",
			"mario;" + Day(10) + ";lista1;1;1;1;300;280;1;2;1;2;" + Day(11) + ";lista2;2;1;0;260;260;2;2;3;3;",
			"anna;" + Day(12) + ";lista1;2;1;0;300;300;1;1;1;1;" }, Desktop("AllUsersTachistoscope.csv"));
		// the mean letters: (20+30+40)/3 and (10+14)/2
		Assert.Equal(new[] { "utente;data;n sessione;corrette;sbagliate;vel iniziale;vel finale;num lettere medio",
			"mario;" + Day(10) + ";1;2;1;300;280;30;" + Day(11) + ";2;2;0;260;260;12;",
			"anna;" + Day(12) + ";2;1;1;300;280;30;" }, Desktop("AllUsersSpeedReader.csv"));
	}

	/// <summary>A local SMTP server with STARTTLS and a login, that keeps what it receives.</summary>
	sealed class MailServer : MessageStore
	{
		/// <summary>
		/// Found by binding port 0 on loopback and releasing it; the server binds the same number
		/// later.
		/// </summary>
		public readonly int Port;
		/// <summary>
		/// Kept so the test's validation callback can compare hashes.
		/// </summary>
		public readonly X509Certificate2 Certificate;
		/// <summary>
		/// One entry per saved message: the login, whether the connection was secure, and the
		/// parsed message.
		/// </summary>
		public readonly List<(string user, bool tls, MimeMessage message)> Received = new List<(string, bool, MimeMessage)>();
		readonly CancellationTokenSource stop = new CancellationTokenSource();

		public MailServer()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			using RSA key = RSA.Create(2048);
			CertificateRequest request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			using X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
			Certificate = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
			// Authentication is required, but the authenticator accepts any login, so the test
			// sees whichever the game sends.
			ISmtpServerOptions options = new SmtpServerOptionsBuilder().ServerName("localhost")
				.Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, Port)).Certificate(Certificate).AuthenticationRequired()).Build();
			SmtpServer.ComponentModel.ServiceProvider services = new SmtpServer.ComponentModel.ServiceProvider();
			services.Add(new DelegatingUserAuthenticator((user, password) => true));
			services.Add(this);
			// Runs in the background until Stop cancels the token.
			_ = new SmtpServer.SmtpServer(options, services).StartAsync(stop.Token);
		}

		public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken token)
		{
			// The lock serialises saves from concurrent sessions.
			lock (Received) Received.Add((context.Authentication.User, context.Pipe.IsSecure, MimeMessage.Load(new MemoryStream(buffer.ToArray()))));
			return Task.FromResult(SmtpResponse.Ok);
		}

		public void Stop() { stop.Cancel(); }
	}

	[Fact]
	public void EmailSendMailsTheFileAsAnAttachmentOverStartTlsWithALogin()
	{
		MailServer server = new MailServer();
		// The port reaches the game through TUTOR_SMTP_PORT; the callback accepts a certificate
		// only if its hash equals this server's.
		Environment.SetEnvironmentVariable("TUTOR_SMTP_PORT", server.Port.ToString());
		ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, errors) => certificate.GetCertHashString() == server.Certificate.GetCertHashString();
		try
		{
			TwoUsersWhoPlayed();
			OpenTutor();
			string file = Path.Combine(desktop, "AllUsersSpeedReader.csv");
			// The export runs first so the file exists; email_send gets its path and a user name.
			Run("call Canvas ExportAllUserInOneFileSpeedReader", "call Canvas email_send " + file + " anna");
			// Exactly one message: its login, TLS, recipient, subject and body ending in the user
			// are checked, and the decoded attachment must match the file byte for byte.
			var (user, tls, message) = Assert.Single(server.Received);
			Assert.Equal("library.stats@mail.example", user);
			Assert.True(tls);
			Assert.Equal("library.stats@mail.example", message.To.Mailboxes.Single().Address);
			Assert.NotEmpty(message.Subject);
			Assert.EndsWith("Utente: anna", message.TextBody);
			MimePart attachment = Assert.Single(message.Attachments.OfType<MimePart>());
			Assert.Equal("AllUsersSpeedReader.csv", attachment.ContentType.Name);
			MemoryStream content = new MemoryStream();
			attachment.Content.DecodeTo(content);
			Assert.Equal(File.ReadAllBytes(file), content.ToArray());

			// the game's code does not trust the server's certificate by itself
			ServicePointManager.ServerCertificateValidationCallback = null;
			// Without the callback the send must fail, log the certificate error and add no
			// message.
			Run("call Canvas email_send " + file + " anna");
			Assert.True(Logged("remote certificate is invalid"));
			Assert.Single(server.Received);
		}
		finally
		{
			// Runs even on failure, so the server, the process-wide callback and the variable do
			// not leak into other tests.
			server.Stop();
			ServicePointManager.ServerCertificateValidationCallback = null;
			Environment.SetEnvironmentVariable("TUTOR_SMTP_PORT", null);
		}
	}
}
