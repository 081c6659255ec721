/*
 * Keeps a user's overall counters (games won, games played, time played and session counts for the
 * two games) in memory and in the five-line file Account/<user>StatisticGeneralAccount.txt. Each
 * setter and increment rewrites the whole file straight away. ReadStatistics loads the file, or
 * creates it filled with zeros.
 */
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;


public class StatisticsAccount {

    private int nGameWin;
    private int nGameTotal;
    private int nTimePlayed;

    private int nSessionTachistoscope;
    private int nSessionSpeedReader;


    public StatisticsAccount()
    {

    }

    public int getNGameWin()
    {
        return nGameWin;
    }

    public int getNGameTotal()
    {
        return nGameTotal;
    }

    public int getTimePlayed()
    {
        return nTimePlayed;
    }

    public int getNSessionTachistoscope()
    {
        return nSessionTachistoscope;
    }

    public int getNSessionSpeadReader()
    {
        return nSessionSpeedReader;
    }

    /// <summary>
    /// Setters store the value as given, with no range check, before saving.
    /// </summary>
    public void setNGameWin(int n, string u)
    {
        nGameWin = n;
        UpdateFile(u);
    }

    public void setNGameTotal(int n, string u)
    {
        nGameTotal = n;
        UpdateFile(u);
    }

    public void setTimePlayed(int t, string u)
    {
        nTimePlayed = t;
        UpdateFile(u);
    }

    public void setNSessionTachistoscope(int n, string u)
    {
        nSessionTachistoscope = n;
        UpdateFile(u);
    }

    public void setNSessionSpeedReader(int n, string u)
    {
        nSessionSpeedReader = n;
        UpdateFile(u);
    }

    /// <summary>
    /// Increments add one and save, so each call is a file write.
    /// </summary>
    public void incrementNGameWin(string u)
    {
        nGameWin++;
        UpdateFile(u);
    }

    public void incrementNGameTotal(string u)
    {
        nGameTotal++;
        UpdateFile(u);
    }

    public void incrementTimePlayed(string u)
    {
        nTimePlayed++;
        UpdateFile(u);
    }

    public void incrementNSessionTachistoscope(string u)
    {
        nSessionTachistoscope++;
        UpdateFile(u);
    }
    public void incrementNSessionSpeedReader(string u)
    {
        nSessionSpeedReader++;
        UpdateFile(u);
    }


    public void ReadStatistics(string u)
    {

        string path = "Account/"+u+"StatisticGeneralAccount.txt";
        List<string> lines = new List<string>();


        if (UnifiedIO.File.Exists(path))
        {

            lines = UnifiedIO.File.ReadLines(path).ToList();

            // Parsing uses the first five lines in file order. A non-integer line throws out of
            // this method, which Account.ReadAccount catches and logs.
            if (lines.Count >= 5)
            {

                nGameWin = int.Parse(lines[0]);
                nGameTotal = int.Parse(lines[1]);
                nTimePlayed = int.Parse(lines[2]);
                nSessionTachistoscope = int.Parse(lines[3]);
                nSessionSpeedReader = int.Parse(lines[4]);

            }
            else
            {
                // A short or missing file is overwritten with five zeros while the counters keep
                // their current values, which start at 0 on a new object.
                lines = new List<string>();
                lines.Add("0");
                lines.Add("0");
                lines.Add("0");
                lines.Add("0");
                lines.Add("0");
                UnifiedIO.File.WriteLines(path, lines);
            }
        }
        else
        {
            lines = new List<string>();
            lines.Add("0");
            lines.Add("0");
            lines.Add("0");
            lines.Add("0");
            lines.Add("0");
            UnifiedIO.File.WriteLines(path, lines);
        }
    }


    /// <summary>
    /// Writes the counters in the order ReadStatistics expects: wins, total, time, tachistoscope
    /// sessions, speed-reader sessions.
    /// </summary>
    private void UpdateFile(string u)
    {

        string path = "Account/"+u+"StatisticGeneralAccount.txt";
        List<string> lines = new List<string>();
        lines.Add(nGameWin.ToString());
        lines.Add(nGameTotal.ToString());
        lines.Add(nTimePlayed.ToString());
        lines.Add(nSessionTachistoscope.ToString());
        lines.Add(nSessionSpeedReader.ToString());
        UnifiedIO.File.WriteLines(path, lines);
    }


}
