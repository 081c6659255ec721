/*
 * Keeps one user's game settings (two speeds, spacing, color, a first-round flag and a session
 * count) in memory and in the six-line file Account/<user>SettingsGame.txt. Every setter writes
 * the whole file at once. ReadSpeed loads the file, creating it with defaults when it is missing
 * or short, and both paths clamp spacing to 0–4 and color to 0–5.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;

public class SettingsGame{

    /// <summary>
    /// Speeds are held here as the file value divided by 1000, so the default 0.3 is saved as 300.
    /// </summary>
    private float speedReaderSpeed = 0.3f;
    private float tachistoscopeSpeed = 0.3f;
    private int tachistoscopeSpace = 1;
    private int tachistoscopeColor = 1;
    private bool isTachistoscopeFirstRound = true;
    private int nMatchSession = 40;

    public SettingsGame()
    {

    }

    public float getTachistoscopeSpeed()
    {
        return tachistoscopeSpeed;
    }

    public int getTachistoscopeSpace()
    {
        return tachistoscopeSpace;
    }

    public float getSpeedReaderSpeed()
    {
        return speedReaderSpeed;
    }

    public int getTachistoscopeColor()
    {
        return tachistoscopeColor;
    }

    public bool getIsTachistoscopeFirstRound()
    {
        return isTachistoscopeFirstRound;
    }

    public int getMatchSession()
    {
        return nMatchSession;
    }


    public void setTachistoscopeSpeed(float s, string u)
    {
        tachistoscopeSpeed = s;
        UpdateFile(u);
    }

    public void setSpeadReaderSpeed(float s, string u)
    {
        speedReaderSpeed = s;
        UpdateFile(u);
    }

    public void setTachistoscopeSpace(int s, string u)
    {
        tachistoscopeSpace = s;
        // Clamped before saving, so an out-of-range value such as 7 is stored as 4.
        ControlTachistoscopeSpace();

        UpdateFile(u);
    }

    public void setTachistoscopeColor(int c, string u)
    {
        tachistoscopeColor = c;
        ControlTachistoscopeColor();

        UpdateFile(u);
    }

    public void setIsTachistoscopeFirstRound(bool b, string u)
    {
        isTachistoscopeFirstRound = b;
        UpdateFile(u);
    }

    public void setMatchSession(int s, string u)
    {
        nMatchSession = s;
        UpdateFile(u);
    }


	public void ReadSpeed(string u)
	{

        string path = "Account/" + u + "SettingsGame.txt";
        List<string> lines = new List<string>();


        if (UnifiedIO.File.Exists(path))
        {

            lines = UnifiedIO.File.ReadLines(path).ToList();

            // A malformed line makes a Parse call throw out of ReadSpeed; Account.ReadAccount
            // catches and logs it.
            if (lines.Count >= 6)
            {
                // The file keeps speeds multiplied by 1000, so a line of 250 becomes 0.25.
                speedReaderSpeed = float.Parse(lines[0])/1000;
                tachistoscopeSpeed = float.Parse(lines[1])/1000;
                tachistoscopeSpace = int.Parse(lines[2]);
                tachistoscopeColor = int.Parse(lines[3]);
                isTachistoscopeFirstRound = bool.Parse(lines[4]);
                nMatchSession = int.Parse(lines[5]);
            }
            else
            {
                // A short or missing file is replaced with the default values, but the fields are
                // left as they were; for a fresh object those already equal the defaults.
                lines = new List<string>();
                lines.Add(300f.ToString());
                lines.Add(300f.ToString());
                lines.Add("1");
                lines.Add("1");
                lines.Add(true.ToString());
                lines.Add("40");
                UnifiedIO.File.WriteLines(path, lines);
            }
        }
        else
        {
            lines = new List<string>();
            lines.Add(300f.ToString());
            lines.Add(300f.ToString());
            lines.Add("1");
            lines.Add("1");
            lines.Add(true.ToString());
            lines.Add("40");
            UnifiedIO.File.WriteLines(path, lines);
        }

        // Clamping also runs after reading, so values outside 0–4 and 0–5 are pulled into range in
        // memory. The file keeps them until the next setter call.
        ControlTachistoscopeSpace();
        ControlTachistoscopeColor();
    }


    /// <summary>
    /// Line order must match ReadSpeed. Speeds are multiplied back by 1000 so a round trip gives
    /// the same values.
    /// </summary>
    private void UpdateFile(string u)
    {

        string path = "Account/" + u + "SettingsGame.txt";
        List<string> lines = new List<string>();
        lines.Add((speedReaderSpeed*1000).ToString());
        lines.Add((tachistoscopeSpeed*1000).ToString());
        lines.Add(tachistoscopeSpace.ToString());
        lines.Add(tachistoscopeColor.ToString());
        lines.Add(isTachistoscopeFirstRound.ToString());
        lines.Add(nMatchSession.ToString());
        UnifiedIO.File.WriteLines(path, lines);
    }

    private void ControlTachistoscopeSpace()
    {
        if (tachistoscopeSpace > 4)
        {
            tachistoscopeSpace = 4;
        }
        else if(tachistoscopeSpace < 0)
        {
            tachistoscopeSpace = 0;
        }

    }

    private void ControlTachistoscopeColor()
    {

        if (tachistoscopeColor > 5)
        {
            tachistoscopeColor = 5;
        }
        else if (tachistoscopeColor < 0)
        {
            tachistoscopeColor = 0;
        }

    }

}
