/*
 * Models one user account: profile fields, per-game result lists, and the monster, settings and
 * overall-statistics objects that persist to their own per-user files. Passwords are stored as a
 * salted PBKDF2 string built by HashPassword and verified by CheckPassword, which also accepts
 * lines saved without hashing. ReadAccount fills the profile from Account/<user>Account.txt and
 * uses that file's first line to make the settings and statistics objects load their own files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Json;


public class Account {

    public string user;
    public string password;
    public string nameAndSurname;
    public string sex;
    public bool tutor;
    public DateTime dateOfBirth;

    public List<DataGameSpeedReader> statisticSpeedReader;
    public List<DataGameTachistoscope> statisticTachistoscope;

    public MonsterData monster = new MonsterData();
    public SettingsGame settingsGame = new SettingsGame();
    public StatisticsAccount generalStatistics = new StatisticsAccount();

    public Account(string u, string p, string n, string s, bool t, DateTime d)
    {
        user = u;
        password = p;
        nameAndSurname = n;
        sex = s;
        tutor = t;
        dateOfBirth = d;

        statisticSpeedReader = new List<DataGameSpeedReader>();
        statisticTachistoscope = new List<DataGameTachistoscope>();
    }

    /// <summary>
    /// Leaves monster null, unlike the field initializer and the other constructor, so code using
    /// an account built this way must assign a MonsterData before touching it.
    /// </summary>
    public Account()
    {
        statisticSpeedReader = new List<DataGameSpeedReader>();
        statisticTachistoscope = new List<DataGameTachistoscope>();

        monster = null;
    }


    /// <summary>
    /// The password as it is saved in login.txt and the account file: "pbkdf2:salt:hash", the salt and the
    /// PBKDF2 (SHA-256) hash in base64, so the password itself is never written.
    /// </summary>
    public static string HashPassword(string pass, byte[] salt)
    {
        // Uses 100000 iterations and a 32-byte output. The same salt and password always give the
        // same string, which CheckPassword depends on.
        return "pbkdf2:" + Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(System.Security.Cryptography.Rfc2898DeriveBytes.Pbkdf2(pass, salt, 100000, System.Security.Cryptography.HashAlgorithmName.SHA256, 32));
    }

    /// <summary>
    /// True when pass is the password saved as that line; a line not in the hashed form is an account
    /// saved before, whose password was written as it is.
    /// </summary>
    public static bool CheckPassword(string pass, string saved)
    {
        // A base64 salt or hash never contains ':', so a hashed line splits into exactly three
        // parts. The check then recomputes the hash with the stored salt and compares the whole
        // string.
        string[] parts = saved.Split(':');
        if (parts.Length == 3 && parts[0] == "pbkdf2")
            return saved.Equals(HashPassword(pass, Convert.FromBase64String(parts[1])));
        return saved.Equals(pass);
    }

    public void ReadAccount(string user)
    {
        try
        {
            string path = "Account/" + user + "Account.txt";
            // Lines are read by position: 0 user name, 1 saved password, 2 name, 3 sex, 4 tutor
            // flag, 5 date of birth. Any further lines are ignored.
            List<string> lines = UnifiedIO.File.ReadLines(path).ToList();
            int count = 0;

            foreach (string line in lines)
            {
                switch (count)
                {
                    case 0:
                        this.user = line;
                        // The name on the first line also keys the settings and statistics files,
                        // which are read here before the rest of the account.
                        settingsGame.ReadSpeed(line);
                        generalStatistics.ReadStatistics(line);
                        break;
                    case 1:
                        password = line;
                        break;
                    case 2:
                        nameAndSurname = line;
                        break;
                    case 3:
                        sex = line;
                        break;
                    case 4:
                        tutor = Boolean.Parse(line);
                        break;
                    case 5:
                        dateOfBirth = DateTime.Parse(line);
                        break;
                }
                count++;
            }

        }
        catch (Exception e)
        {
            // Any failure, such as a missing file or an unparsable flag or date, is only logged.
            // Fields read before the failing line keep their new values.
            Debug.Log(e.Message);
        }
    }

}
