/*
 * Holds a sentence with a question, its answer, three error strings and a number. Equality and
 * hashing use the sentence text alone, so copies of one sentence count as the same item.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.Xml.Serialization;

public class SentenceBox
{
    public string sentence;
    public string question;
    public string answer;
    public string error1;
    public string error2;
    public string error3;
    public int nOfSentence;

    public SentenceBox(){
	}
    public override int GetHashCode(){
	    return sentence.GetHashCode();
    }

	public override bool Equals(object obj) {

        if (this.sentence.Equals(((SentenceBox)obj).sentence))
        {
	        return true;
        }
        return false;
    }
}
