/*
 * Types textToPrint into the attached TextMesh, moving one character from textToPrint to the shown
 * text every cursor_rate seconds. It also blinks a trailing underscore every 0.2 seconds through a
 * self-rescheduling Invoke. Calling setNewText restarts typing and adds a ">" prompt in front.
 */
using UnityEngine;

public class terminal_cursor : MonoBehaviour
{
	public string textToPrint=string.Empty;
	public float cursor_rate=0.01f;
	private string newTmpText;
	private float cursor_counter;
	public bool replaceColorText;

	public int soundCounterBeat=4;
	private int soundCounter;
	// Use this for initialization
	void Start ()
	{
		Invoke("checkCursor",0.2f);
	
	}

	public void setNewText(string newText)
	{
		newTmpText=string.Empty;
		GetComponent<TextMesh>().text=string.Empty;
		textToPrint=">"+newText;
		// Starting one below the beat makes the first non-space character, the ">", play a key
		// sound.
		soundCounter=soundCounterBeat-1;
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (Time.time > cursor_counter) 
		{
			cursor_counter= Time.time+cursor_rate;

			if (textToPrint.Length<1){
				return;
			}

			newTmpText+=textToPrint.Substring(0,1);
			soundCounter+=1;

			// Spaces reset the count, so with a beat of 4 a sound plays on every fourth character
			// of each word.
			if (textToPrint.Substring(0,1)==" ")
			{
				soundCounter=0;
			}

			if (soundCounter==soundCounterBeat)
			{
				soundCounter=0;

				if (textToPrint.Substring(0,1)!=" ")
					engine.Instance.playSoundByID("terminal_key");

			}

			if (replaceColorText && newTmpText.Contains("*****"))
			newTmpText=newTmpText.Replace("*****",textBase.Instance.getTextByID("S1E1_red_error",30));

			GetComponent<TextMesh>().text=newTmpText;
			textToPrint=textToPrint.Substring(1, textToPrint.Length-1);
		}
	}

	void checkCursor()
	{ 
		string tmpText= GetComponent<TextMesh>().text;
		if (tmpText.Length>0)
		{
			if (tmpText.Substring(tmpText.Length-1,1)=="_")
			{
				tmpText=tmpText.Substring(0,tmpText.Length-1);
			}else
			{
				tmpText+="_";
			}
			GetComponent<TextMesh>().text=tmpText;
		}

		Invoke("checkCursor",0.2f);
	}
}
