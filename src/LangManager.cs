/*
 * Loads the UI strings for one language from an XML file under Resources/Lang and hands them to
 * whichever game or tutorial controller owns the scene. The language comes first from the saved
 * "GameLanguage" preference, else from the Android device locale, and falls back to English when
 * no matching file exists. After loading, the choice is saved, the language toggle icon is swapped
 * and every Text under the canvas gets the font and style for that language. StringsSet is the XML
 * shape of each file, with one element per UI string.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

public class LangManager : MonoBehaviour
{

	/// <summary>
	/// Replaced as a whole on each setLanguage call; the same object is then handed to the game or
	/// tutorial controller.
	/// </summary>
	public StringsSet currentLangStrings;

	/// <summary>
	/// Every Text under this object, inactive ones included, gets its font and style reset on each
	/// language change.
	/// </summary>
	public GameObject canvas;

	public GameObject langToggle;

	/// <summary>
	/// Needs at least two entries: index 1 is used for English and Russian, index 0 for every other
	/// language.
	/// </summary>
	public Font[] fonts;

	/// <summary>
	/// When not empty, needs seven entries in this order: Azerbaijani, Turkish, English, Russian,
	/// Spanish, French, German.
	/// </summary>
	public Sprite[] langIcons;

	void Start()
	{
		currentLangStrings = new StringsSet();
		// A saved choice wins over the device locale, so a language the player picked stays in
		// place on later launches.
		setLanguage(PlayerPrefs.GetString("GameLanguage", GetLanguage()));
	}

	public void setLanguage(string language)
	{
		Debug.Log("BOOMBURGER System language is " + language);

		// Any name without a matching resource becomes English; for example GetLanguage's
		// "unknown" loads Lang/English.
		language = Resources.Load("Lang/" + language) == null ? "English" : language;

		string text = "Lang/" + language;

		// Resources folder
		TextAsset asset = Resources.Load<TextAsset>(text);

		XmlSerializer serializer = new XmlSerializer(typeof(StringsSet));

		// The XML root must be <Strings> with child elements named like the StringsSet properties.
		using (TextReader reader = new StringReader(asset.text))
		{
			currentLangStrings = (StringsSet)serializer.Deserialize(reader);
		}

		// Language is ignored by the serializer, so it is set here from the name actually loaded.
		currentLangStrings.Language = language;

		// When this object has no GameController, the strings go to a TutorialController on the
		// same tagged object.
		GameController GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		
		if (GC != null)
		{
			GC.currentLangStrings = currentLangStrings;
			
			GC.ChangeLanguage();
		}
		else
		{
			TutorialController TC = GameObject.FindGameObjectWithTag("GameController").GetComponent<TutorialController>();
			TC.strings = currentLangStrings;
			TC.ChangeLanguage();
		}
		
		// Saved after the fallback, so an unmatched device language is stored as English.
		PlayerPrefs.SetString("GameLanguage", language);
		
		
		SetLangIcon(language);
		
		// update fonts
		if(language == "English" || language == "Russian")
		{  
			foreach(Text text2 in canvas.GetComponentsInChildren<Text>(true))
			{
				text2.font = fonts[1];
				text2.fontStyle = FontStyle.Normal;
			}
		} else
		{  
			foreach(Text text2 in canvas.GetComponentsInChildren<Text>(true))
			{
				text2.font = fonts[0];
				text2.fontStyle = FontStyle.Bold;
			}
		}
	}

	/// <summary>
	/// Maps the two-letter code from Android's default Locale to the names used by the Lang files,
	/// such as "de" to "German"; codes outside the seven listed come back unchanged, such as "it".
	/// If the Java call throws, "unknown" is returned, which setLanguage turns into English.
	/// </summary>
	public static string GetLanguage()
	{
		try
		{
			AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
			string Language = obj_Locale.Call<string>("getLanguage");
			
			Language = Language.Replace("az", "Azerbaijani").Replace("tr", "Turkish")
				.Replace("en", "English").Replace("ru", "Russian").Replace("fr", "French")
					.Replace("de", "German").Replace("es", "Spanish");

			return Language;
		}
		catch(Exception)
		{
			return "unknown";
		}
	}
	
	/// <summary>
	/// Returns the three-letter code of the default Android locale, or "Error" when the Java call
	/// throws.
	/// </summary>
	public static string GetISO3Language()
	{
		try
		{
			AndroidJavaClass cls_Locale = new AndroidJavaClass("java.util.Locale");
			AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
			return obj_Locale.Call<string>("getISO3Language");
		}
		catch(Exception)
		{
			return "Error";
		}
	}

	public void SetLangIcon(string lang)
	{
		// An empty array skips the icon change entirely.
		if (langIcons.Length > 0)
		{
			Sprite icon = null;

			switch(lang)
			{
				case "Azerbaijani":
				icon = langIcons[0];
			break;
				case "Turkish":
				icon = langIcons[1];
			break;
				case "English":
				icon = langIcons[2];
			break;
				case "Russian":
				icon = langIcons[3];
			break;
				case "Spanish":
				icon = langIcons[4];
			break;
				case "French":
				icon = langIcons[5];
			break;
				case "German":
				icon = langIcons[6];
			break;

			}	

			// A language outside the seven cases leaves icon null, so the toggle's sprite is
			// cleared.
			langToggle.GetComponent<Image>().sprite = icon;
		}
	}
}


/// <summary>
/// Each property is read from the element of the same name under the &lt;Strings&gt; root.
/// </summary>
[Serializable]
[XmlRoot("Strings")]
public class StringsSet
{
	/// <summary>
	/// Not part of the file; setLanguage fills it in after deserializing.
	/// </summary>
	[XmlIgnore]
	public string Language { get; set; }

	[XmlElement("MrBrown")]
	public string MrBrown { get; set; }
	
	[XmlElement("MrBlue")]
	public string MrBlue { get; set; }
	
	[XmlElement("MrPink")]
	public string MrPink { get; set; }
	
	[XmlElement("MrGreen")]
	public string MrGreen { get; set; }

	[XmlElement("SelectYourBurgers")]
	public string SelectYourBurgers { get;set; }
	
	[XmlElement("SelectGameMode")]
	public string SelectGameMode { get; set; }

	[XmlElement("BattleModeIntroText")]
	public string BattleModeIntroText { get; set; }

	[XmlElement("SoccerModeIntroText")]
	public string SoccerModeIntroText { get; set; }

	[XmlElement("PaintModeIntroText")]
	public string PaintModeIntroText { get; set; }

	[XmlElement("BombModeIntroText")]
	public string BombModeIntroText { get; set; }

	[XmlElement("Wins")]
	public string Wins { get; set; }
	
	[XmlElement("LeftTeam")]
	public string LeftTeam { get; set; }

	[XmlElement("RightTeam")]
	public string RightTeam { get; set; }
	
	[XmlElement("Player")]
	public string Player { get; set; }

	[XmlElement("Players")]
	public string Players { get; set; }

	[XmlElement("Next")]
	public string Next { get; set; }
	
	[XmlElement("BurgerIsAlwaysRotating")]
	public string BurgerIsAlwaysRotating { get; set; }

	[XmlElement("HoldToMove")]
	public string HoldToMove { get; set; }

	[XmlElement("ReachTheTarget")]
	public string ReachTheTarget { get; set; }

	[XmlElement("WellDone")]
	public string WellDone { get; set; }

	[XmlElement("Finish")]
	public string Finish { get; set; }

	[XmlElement("Pause")]
	public string Pause { get; set; }

	[XmlElement("Resume")]
	public string Resume { get; set; }

	[XmlElement("TutorialAsk")]
	public string TutorialAsk { get; set; }

	[XmlElement("Yes")]
	public string Yes { get; set; }

	[XmlElement("No")]
	public string No { get; set; }

	[XmlElement("SomethingWentWrong")]
	public string SomethingWentWrong { get; set; }

	[XmlElement("Okay")]
	public string Okay { get; set; }

	[XmlElement("SwitchMode")]
	public string SwitchMode { get; set; }

	[XmlElement("UnlockAll")]
	public string UnlockAll { get; set; }

	[XmlElement("OpenAllModes")]
	public string OpenAllModes { get; set; }

	[XmlElement("WatchAd")]
	public string WatchAd { get; set; }

	[XmlElement("WatchVideoAndGetRandom")]
	public string WatchVideoAndGetRandom { get; set; }

	[XmlElement("Skip")]
	public string Skip { get; set; }

	[XmlElement("RateGame")]
	public string RateGame { get; set; }
}
