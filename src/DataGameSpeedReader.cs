/*
 * Plain record of one speed-reading game: date, win flag, speed, sentence counts and session
 * number.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

public class DataGameSpeedReader
{
    public DateTime date;
    public bool win;
    public int speed;
    public int nCharSentence;
    public int nSentence;
    public int nSession;


    public DataGameSpeedReader()
    {
        
    }

}
