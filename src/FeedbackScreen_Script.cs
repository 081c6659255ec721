using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Feedback screen shown at the end of a round. Its parts are children looked up by name when each
/// method runs, so the methods work right after Instantiate: TextComment, TextRight and TextWrong
/// (Text), Star1, Star2 and Star3 (Image).
/// </summary>
public class FeedbackScreen_Script : MonoBehaviour
{

	//Mostra il commento sul risultato
	public void SetCommentText(string comment)
	{
		this.transform.Find("TextComment").GetComponent<Text>().text = comment;
	}

	//Mostra n stelle su tre, le altre restano nascoste
	public void ActiveStar(int n)
	{
		for(int i = 1; i <= 3; i++) {
			this.transform.Find("Star" + i).GetComponent<Image>().enabled = i <= n;
		}
	}

	//Mostra il numero di risposte giuste e sbagliate
	public void SetRightWrongAnswersText(int right, int wrong)
	{
		this.transform.Find("TextRight").GetComponent<Text>().text = right.ToString();
		this.transform.Find("TextWrong").GetComponent<Text>().text = wrong.ToString();
	}
}
