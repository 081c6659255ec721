/*
 * Stores a user's selected monster, its level, experience and name, kept in the four-line file
 * Account/<user>MyMonster.txt. ReadMonster loads it, and setMonster or UpdateFile rewrites it in
 * the same line order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public class MonsterData  {

    public int selectedMonster;
    public int levelMonster;
    public int expMonster;
    public string nameMonster;


    public MonsterData()
    {
        
    }

    /// <summary>
    /// Returns false and logs when the file has fewer than four lines or anything fails, such as a
    /// missing file or non-integer text. Fields parsed before a failure keep their new values.
    /// </summary>
    public bool ReadMonster(string user)
    {
        
        try
        {
            string path = "Account/" + user + "MyMonster.txt";
            List<string> lines = UnifiedIO.File.ReadLines(path).ToList();
            if (lines.Count >= 4)
            {

                string slectedMonstrStr = lines[0];
                string levelMonsterStr = lines[1];
                string expMonsterStr = lines[2];
                string nameMonsterStr = lines[3];

                selectedMonster = Int32.Parse(slectedMonstrStr);
                levelMonster = Int32.Parse(levelMonsterStr);
                expMonster = Int32.Parse(expMonsterStr);
                nameMonster = nameMonsterStr;

                return true;
            }
            Debug.Log("lunghezza errata");
            return false;

        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            return false;
        }

    }

    /// <summary>
    /// Each change is written to the file at once.
    /// </summary>
    public void setMonster(int m, int lvl, int exp, string name, string user)
    {
        selectedMonster = m;
        levelMonster = lvl;
        expMonster = exp;
        nameMonster = name;
        UpdateFile(user);
    }

    public void UpdateFile(string user)
    {
        List<string> lines = new List<string>();

        lines.Add(selectedMonster.ToString());
        lines.Add(levelMonster.ToString());
        lines.Add(expMonster.ToString());
        lines.Add(nameMonster);

        UnifiedIO.File.WriteLines("Account/" + user + "MyMonster.txt", lines);
    }

}
