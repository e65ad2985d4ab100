using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The game's texts, read once from the texts xml in Resources: one text element an id.
/// </summary>
public class textBase : MonoBehaviour
{
	public static textBase Instance;

	private Dictionary<string, string> texts=new Dictionary<string, string>();

	void Awake()
	{
		Instance=this;

		XmlDocument xml=new XmlDocument();
		xml.LoadXml((Resources.Load("texts") as TextAsset).text);
		foreach(XmlElement text in xml.DocumentElement.SelectNodes("text"))
		{
			texts[text.GetAttribute("id")]=text.InnerText;
		}
	}

	/// <summary>
	/// The text with a line break put at a space wherever a line would pass lineLength characters;
	/// an id with no text gives the id itself.
	/// </summary>
	public string getTextByID(string id, int lineLength)
	{
		string text;
		if(!texts.TryGetValue(id, out text))
		{
			return id;
		}

		char[] symbols=text.ToCharArray();
		int lineStart=0;
		int lastSpace=-1;
		for(int i=0; i<symbols.Length; i++)
		{
			if(symbols[i]=='\n')
			{
				lineStart=i+1;
				continue;
			}

			// this symbol would pass the line length: break at it or at the last space before it
			if(i-lineStart>=lineLength)
			{
				if(symbols[i]==' ')
				{
					symbols[i]='\n';
					lineStart=i+1;
					continue;
				}
				if(lastSpace>=lineStart)
				{
					symbols[lastSpace]='\n';
					lineStart=lastSpace+1;
				}
			}

			if(symbols[i]==' ')
			{
				lastSpace=i;
			}
		}

		return new string(symbols);
	}
}
