/*
 * Plain record of one tachistoscope game: list name, date, win flag, speed, spacing, color index,
 * word and session number.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

public class DataGameTachistoscope
{

    public string listName;
    public DateTime date = default(DateTime);
    public bool win;
    public int speed;
    public int nSpace;
    public int colorNum;
    public string word;
    public int nSession;

    public DataGameTachistoscope()
    {

    }

}
