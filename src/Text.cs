/*
 * Holds the story text for the chosen language as static state shared by every scene.
 * detecteLangue stores the system language under "lang" in PlayerPrefs if none is set. It then
 * loads the Resources text asset named "text" plus that language, splits it into lines, and caches
 * the Texte component on "decor". phrase returns one line by index, or one of its three
 * star-separated parts, and fills placeholders with lines chosen by Texte's variant counters.
 * detecteLangue must run before phrase, since phrase reads lines and texteScript.
 */
using System;
using UnityEngine;


[Serializable]
public class Text : MonoBehaviour
{
	/// <summary>
	/// langue holds display names and langueSetting holds stored values, matched by index, so both
	/// arrays must keep the same order and length.
	/// </summary>
	[NonSerialized]
	public static string[] langue = new string[]{"Français", "English", "Japanese*", "Chinese*"};
	[NonSerialized]
	public static string[] langueSetting = new string[]{"French", "English", "Japanese", "Chinese"};
	[NonSerialized]
	public static string[] links = new string[]{"https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID", "https://www.facebook.com/ExampleBookPage", "mailto:contact@mail.example"};
	[NonSerialized]
	public static TextAsset texteAsset;
	[NonSerialized]
	public static string[] lines;
	[NonSerialized]
	public static Texte texteScript;

	public static void detecteLangue()
	{
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("lang")))
		{
			PlayerPrefs.SetString("lang", Application.systemLanguage.ToString());
		}
		chargeLesTextes();
		texteScript = (Texte)GameObject.Find("decor").GetComponent(typeof(Texte));
	}

	public static string getLangue()
	{
		string lang = PlayerPrefs.GetString("lang");
		int i = 0;
		while (i < langue.Length)
		{
			if (lang == langueSetting[i])
			{
				return langue[i];
			}
			i++;
		}
		// An unsupported stored value is replaced with English, so the next asset load finds a
		// matching text file.
		PlayerPrefs.SetString("lang", "English");
		return "English";
	}

	public static void changeLangue(int i)
	{
		PlayerPrefs.SetString("lang", langueSetting[i]);
		chargeLesTextes();
	}

	public static bool valideLangue()
	{
		string lang = PlayerPrefs.GetString("lang");
		int i = 0;
		while (i < langue.Length)
		{
			if (lang == langueSetting[i])
			{
				return true;
			}
			i++;
		}
		PlayerPrefs.SetString("lang", "English");
		return false;
	}

	public static void chargeLesTextes()
	{
		// Validating first turns an unsupported stored value, such as a system language of German,
		// into English before the asset name is built.
		valideLangue();
		texteAsset = Resources.Load("text" + PlayerPrefs.GetString("lang")) as TextAsset;
		lines = texteAsset.text.Split('\n');
	}

	public static string phrase(int numero)
	{
		return phrase(numero, 0);
	}

	public static string phrase(int numero, int bout)
	{
		// For a line "xAAA*BBB*CCC", part 1 gives "AAA" with the first character dropped, part 2
		// gives " BBB", and part 3 gives "CCC". Any other part value keeps the whole line.
		string retour = lines[numero];
		if (bout == 1)
		{
			retour = retour.Substring(1, retour.IndexOf("*") - 1);
		}
		else if (bout == 2)
		{
			retour = " " + retour.Substring(retour.IndexOf("*") + 1, retour.LastIndexOf("*") - retour.IndexOf("*") - 1);
		}
		else if (bout == 3)
		{
			retour = retour.Substring(retour.LastIndexOf("*") + 1);
		}
		if (retour.IndexOf("=") > -1)
		{
			retour = changeDoubleCrochet(retour);
		}
		if (retour.IndexOf("[") > -1)
		{
			retour = changeCrochet(retour);
		}
		return retour;
	}

	public static string changeDoubleCrochet(string retour)
	{
		retour = retour.Replace("=rançon=", phrase(178 + texteScript.Nogre));
		retour = retour.Replace("=echange=", phrase(148 + texteScript.Npoucet));
		retour = retour.Replace("=devore=", phrase(154 + texteScript.Nogre));
		return retour;
	}

	public static string changeCrochet(string retour)
	{
		retour = retour.Replace("[poucet]", phrase(100 + texteScript.Npoucet));
		retour = retour.Replace("[cailloux]", phrase(106 + texteScript.Ncailloux));
		retour = retour.Replace("[chercher cailloux]", phrase(112 + texteScript.Ncailloux));
		retour = retour.Replace("[endroit plus éloigné]", phrase(118 + texteScript.Ndecor));
		retour = retour.Replace("[les miettes de pain]", phrase(124 + texteScript.Npains));
		retour = retour.Replace("[ogresse]", phrase(130 + texteScript.Nogre));
		retour = retour.Replace("[ogre]", phrase(136 + texteScript.Nogre));
		retour = retour.Replace("[filles]", phrase(142 + texteScript.Nfilles));
		retour = retour.Replace("[couronnes]", phrase(160 + texteScript.Nfilles));
		retour = retour.Replace("[bonnets]", phrase(166 + texteScript.Npoucet));
		retour = retour.Replace("[bottes]", phrase(172 + texteScript.Nbottes));
		retour = retour.Replace("[maison]", phrase(184 + texteScript.Nogre));
		return retour;
	}

	public static string link(int numero)
	{
		return links[numero];
	}
}
