/*
 * Loads the localized strings for one language at startup and serves lookups to the rest of the
 * game through the static Instance. Awake picks an ISO code from forceLanguage or the system
 * language and reorders the fallback names of MainFont and BitxMapFont. It then loads a
 * language-specific XML resource, or the plain one, and fills TextStrings from string elements and
 * ArrayStrings from string-array elements. FontCleanup then keeps one entry of LocalizedFonts
 * chosen by language, and GetFont returns it. GetTS and GetAS answer "?" for missing keys, and
 * LocalizedNumbers maps digits through the numbers array.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;

public class FPLocalization : MonoBehaviour {
	
	/// <summary>
	/// Set by the first Awake; a later copy destroys its own GameObject and leaves this unchanged.
	/// </summary>
	public static FPLocalization Instance;
	
	/// <summary>
	/// Resources path prefix; Awake appends "-" plus the ISO code to find a language folder, e.g.
	/// Localization/values-de/strings, and falls back to Localization/values/strings.
	/// </summary>
	public string LocalizationPath    = "Localization/values";
	
	public string LocalizationFile    = "strings";
	
	/// <summary>
	/// When non-empty it is used instead of Application.systemLanguage. It goes through
	/// GetISOLanguage, so it must be an English language name such as "German", not a code like
	/// "de" (apart from "debug").
	/// </summary>
	public string forceLanguage = string.Empty;
	
	/// <summary>
	/// Keyed by the first attribute of each string element; on a duplicate key the first value
	/// loaded is kept.
	/// </summary>
	private Dictionary<string,string>        _TextStrings  = new Dictionary<string,string>();
	/// <summary>
	/// Keyed by the first attribute of each string-array element; item order follows the child
	/// nodes.
	/// </summary>
	private Dictionary<string,List<string>>  _ArrayStrings = new Dictionary<string,List<string>>();
	
	public Dictionary<string,string> TextStrings {
		get {
			return _TextStrings;
		}
		
		private set {
			_TextStrings = value;
		}
	}
	
	public Dictionary<string,List<string>> ArrayStrings {
		get {
			return _ArrayStrings;
		}
		
		private set {
			_ArrayStrings = value;
		}
	}
	
	//--
	
	public List<Font> LocalizedFonts = new List<Font>();
	
	/// <summary>
	/// Set by FontCleanup; while it is non-null, later FontCleanup calls return before choosing
	/// again.
	/// </summary>
	private Font LocalizedFont;
	
	public Font MainFont;
	public Font BitxMapFont;
	
	/// <summary>
	/// Index into LocalizedFonts picked by FontCleanup: 0 by default, 1 Turkish, 2 Arabic, 3
	/// Korean, 4 Thai.
	/// </summary>
	private int _SelectedFontID;
	
	public int SelectedFontID {
		get {
			return _SelectedFontID;
		}
		
		set {
			_SelectedFontID = value;
		}
	} 
	
	/// <summary>
	/// Two-letter code from GetISOLanguage, "debug", or empty when the language name is not mapped.
	/// </summary>
	private string _ISOLanguage;
	
	public string ISOLanguage {
		get {
			return _ISOLanguage;
		}
		
		set {
			_ISOLanguage = value;
		}
	}
	
	//--
	
	public string GetTS(string RequestedString) {
		// TryGetValue sets the out value to null on a miss, so the placeholder is assigned again
		// below; callers get "?" rather than null.
		var translatedString = "?";
		
		if(!TextStrings.TryGetValue(RequestedString, out translatedString)) {
			translatedString = "?";
		}
		
		return translatedString;
	}
	
	/// <summary>
	/// Returns "?" for a missing key or for an ID at or past the end of the list, e.g. ID 5 on a
	/// three-item array.
	/// </summary>
	public string GetAS(string RequestedString, int ID) {
		if (ArrayStrings.ContainsKey(RequestedString)) {
			if (ArrayStrings[RequestedString].Count > ID ) {
				return ArrayStrings[RequestedString][ID];
			} else {
				return "?";
			}
		} else {
			return "?";
		}
	}
	//--
	
	private void ChangeFontFallbackOrder() {
		// Puts "Traditional Arabic" first in both fallback lists for ar and last for every other
		// code; Awake calls this before loading strings.
		switch(ISOLanguage) {
		case "ar":
			MainFont.fontNames = new string[] {"Traditional Arabic", "Helvetica Neue LT Com", "Arial", "Courier"};
			BitxMapFont.fontNames = new string[] {"Traditional Arabic", "BitxMap Font tfb", "Helvetica Neue LT Com", "Arial", "Courier"};
			
			break;
			
		//-- for non-arabic languages, change here
			
		default:
			MainFont.fontNames = new string[] {"Helvetica Neue LT Com", "Arial", "Courier", "Traditional Arabic"};
			BitxMapFont.fontNames = new string[] {"BitxMap Font tfb", "Helvetica Neue LT Com", "Arial", "Courier", "Traditional Arabic"};
			break;
		}
	}
	
	//-------------------------------------------------------------------------
	
	private void Awake() {
		// Only the first instance survives; the duplicate returns before loading anything.
		if(Instance) {
			Debug.LogWarning("You have multiple Localization scripts in your scene!");
			Destroy(gameObject);
			return;
		} else {
			Instance = this;
		}
		
		// Application.systemLanguage.ToString() yields the enum name, e.g. "German", which
		// GetISOLanguage lowercases to match "german".
		ISOLanguage = GetISOLanguage(forceLanguage != string.Empty ? forceLanguage : Application.systemLanguage.ToString());
		
		ChangeFontFallbackOrder();

		// With ISOLanguage "fr" this loads Localization/values-fr/strings; an empty code asks for
		// values-/strings, and the fallback below covers the case where no such resource exists.
		TextAsset xmlData = Resources.Load(LocalizationPath + "-" + ISOLanguage + "/" + LocalizationFile, typeof(TextAsset)) as TextAsset;
		
		
		if(xmlData == null) {
			xmlData = Resources.Load(LocalizationPath + "/" + LocalizationFile, typeof(TextAsset)) as TextAsset;
		}
		
		XmlDocument xmldoc = new XmlDocument();
		// With no resolver, external DTDs or entities referenced by the XML are not fetched.
		xmldoc.XmlResolver = null;
		
		// At least one of the two resources must exist, because xmlData.text is read without a
		// null check.
		xmldoc.LoadXml(xmlData.text);
		
		XmlNodeList stringsList = xmldoc.GetElementsByTagName("string");
		XmlNodeList arrayList   = xmldoc.GetElementsByTagName("string-array");
		
		// Add throws ArgumentException on a duplicate key; it is logged with the key and the first
		// value stays.
		foreach (XmlNode nod in stringsList) {
			try {
				// For Arabic, every value except the toastRate entry goes through
				// ArabicSupport.ArabicFixer.Fix with both flags true, after unescaping.
				if(ISOLanguage == "ar" && nod.Attributes[0].Value != "toastRate") {
					TextStrings.Add(nod.Attributes[0].Value, ArabicSupport.ArabicFixer.Fix(UnescapeString(nod.InnerText), true, true));
				} else {
					TextStrings.Add(nod.Attributes[0].Value, UnescapeString(nod.InnerText));
				}
			} catch(ArgumentException e) {
				Debug.Log(e.Message + " - " + nod.Attributes[0].Value);
			}
		}
		
		// Every child node of a string-array becomes one item, trimmed and unescaped, in document
		// order.
		foreach (XmlNode nod in arrayList) {
			XmlNodeList nodeChildren = nod.ChildNodes;
			List<string> stringItems = new List<string>();
			
			foreach(XmlNode nodeChild in nodeChildren) {
					
				// For Arabic, arrays whose key contains levelDescription keep their text; others
				// go through ArabicFixer.Fix with its default flags.
				if(ISOLanguage == "ar" && !nod.Attributes[0].Value.Contains("levelDescription")) {
					stringItems.Add(ArabicSupport.ArabicFixer.Fix(UnescapeString(nodeChild.InnerText.Trim())));
				} else {
					stringItems.Add(UnescapeString(nodeChild.InnerText.Trim()));
				}
			}
			
			// This Add has no catch, so a duplicate array key throws out of Awake.
			ArrayStrings.Add(nod.Attributes[0].Value, stringItems);
		}
		
		// Runs after the tables are filled; picks the font for ISOLanguage and empties
		// LocalizedFonts.
		FontCleanup();
		
		return;
	}
	
	public string LocalizedNumbers(int inNumbers) {
		return LocalizedNumbers(inNumbers.ToString());
	}
	
	public string LocalizedNumbers(float inNumbers) {
		// float.ToString follows the current culture, and its decimal separator is copied through
		// unchanged.
		return LocalizedNumbers(inNumbers.ToString());
	}
	
	/// <summary>
	/// Replaces each digit with the item at that index of the "numbers" array, e.g. "12" becomes
	/// numbers[1] + numbers[2]. Other characters such as '-' pass through, and the array must hold
	/// ten items.
	/// </summary>
	public string LocalizedNumbers(string inNumbers) {
		string newStr = string.Empty;
		
		//
		// --
		// For translating the numbers into localized
		// representation of the numbers
		// --
		//
		
		for(int counter = 0; counter < inNumbers.Length; counter++) {
			if(Char.IsDigit(inNumbers[counter])) {
				newStr += ArrayStrings["numbers"][(int.Parse(inNumbers[counter].ToString()))].ToString();
			} else {
				newStr += inNumbers[counter];
			}
		}
		
		return newStr;
	}
	
	private string UnescapeString(string input) {
		// Regex.Unescape turns escapes such as \n or \t into their characters, and each "%26" then
		// becomes "&".
		return Regex.Unescape(input).Replace("%26","&");
	}
	
	
	//-------------------------------------------------------------------------
	
	
	private string GetISOLanguage(string Language) {
		// Maps a lowercased English language name to its code. Serbocroatian, unknown and any
		// unlisted name give an empty string, which FontCleanup's default case turns into font 0.
		string ISOValue = string.Empty;
		
		switch(Language.ToLower()) {
			case "afrikaans":
				ISOValue = "af";
				break;
			case "arabic":
				ISOValue = "ar";
				break;
			case "basque":
				ISOValue = "eu";
				break;
			case "belarusian":
				ISOValue = "be";
				break;
			case "bulgarian":
				ISOValue = "bg";
				break;
			case "catalan":
				ISOValue = "ca";
				break;
			case "chinese":
				ISOValue = "zh";
				break;
			case "czech":
				ISOValue = "cs";
				break;
			case "danish":
				ISOValue = "da";
				break;
			case "dutch":
				ISOValue = "nl";
				break;
			case "english":
				ISOValue = "en";
				break;
			case "estonian":
				ISOValue = "et";
				break;
			case "faroese":
				ISOValue = "fo";
				break;
			case "finnish":
				ISOValue = "fi";
				break;
			case "french":
				ISOValue = "fr";
				break;
			case "german":
				ISOValue = "de";
				break;
			case "greek":
				ISOValue = "el";
				break;
			case "hebrew":
				ISOValue = "he";
				break;
			case "icelandic":
				ISOValue = "is";
				break;
			case "indonesian":
				ISOValue = "id";
				break;
			case "italian":
				ISOValue = "it";
				break;
			case "japanese":
				ISOValue = "ja";
				break;
			case "korean":
				ISOValue = "ko";
				break;
			case "latvian":
				ISOValue = "lv";
				break;
			case "lithuanian":
				ISOValue = "lt";
				break;
			case "norwegian":
				ISOValue = "nb";
				break;
			case "polish":
				ISOValue = "pl";
				break;
			case "portuguese":
				ISOValue = "pt";
				break;
			case "romanian":
				ISOValue = "ro";
				break;
			case "russian":
				ISOValue = "ru";
				break;
			case "serbocroatian":
				ISOValue = "";
				break;
			case "slovak":
				ISOValue = "sk";
				break;
			case "slovenian":
				ISOValue = "sl";
				break;
			case "spanish":
				ISOValue = "es";
				break;
			case "swedish":
				ISOValue = "sv";
				break;
			case "thai":
				ISOValue = "th";
				break;
			case "turkish":
				ISOValue = "tr";
				break;
			case "ukrainian":
				ISOValue = "uk";
				break;
			case "vietnamese":
				ISOValue = "vi";
				break;
			case "unknown":
				ISOValue = "";
				break;
			case "hungarian":
				ISOValue = "hu";
				break;
			case "debug":
				// debug passes through as its own code, so Awake looks for a values-debug folder
				// first.
				ISOValue = "debug";
				break;
			
			default:
				ISOValue = "";
				break;
		}
		
		return ISOValue;
	}
	
	/// <summary>
	/// Chooses one font from LocalizedFonts by ISOLanguage and keeps only that one. The list must
	/// hold at least SelectedFontID + 1 entries, e.g. five for Thai.
	/// </summary>
	public void FontCleanup() {
		//Destroy all fonts that are not equal to the language!.
		
		if(LocalizedFonts.Count < 0 || LocalizedFont != null) {
			return;
		}
		
		switch(ISOLanguage.ToLower()) {
			case "af":	//Afrikaans
			case "eu":	//Basque
			case "be":	//Belarusian
			case "bg":	//Bulgarian
			case "ca":	//Catalan
			case "zh":	//Chinese
			case "cs":	//Czech
			case "da":	//Danish
			case "nl":	//Dutch
			case "en":	//English
			case "et":	//Estonian
			case "fo":	//Faroese
			case "fi":	//Finnish
			case "fr":	//French
			case "de":	//German
			case "el":	//Greek
			case "he":	//Hebrew
			case "is":	//Icelandic
			case "id":	//Indonesian
			case "ja":	//Japanese
			case "lv":	//Latvian
			case "lt":	//Lithanian
			case "nb":	//Norwegian
			case "pl":	//Polish
			case "pt":	//Portugese
			case "ro":	//Romanian
			case "ru":	//Russian
			case "sh":	//Serbian
			case "sk":	//Slovak
			case "sl":	//Slovenian
			case "es":	//Spanish
			case "sv":	//Swedish
			case "uk":	//Ukranian
			case "vi":	//Vietnamese
			case "hu":	//Hungarian
			case "it":	//Italian
			// The empty code and every code not listed further down also land here.
			default:	//Just in case...
				SelectedFontID = 0;
				break;
			case "tr":	//Turkish
				SelectedFontID = 1;
				break;
			case "ar":	//Arabic
				SelectedFontID = 2;
				break;
			case "ko":	//Korean
				SelectedFontID = 3;
				break;
			case "th":	//Thai
				SelectedFontID = 4;
				break;
		}
		
		// E.g. ko gives ID 3 and picks LocalizedFonts[3].
		LocalizedFont = LocalizedFonts[SelectedFontID];
		
		// The list is cleared after the pick; once a font is set, later calls return at the guard.
		LocalizedFonts.Clear();
	}
	
	/// <summary>
	/// Null until FontCleanup has run.
	/// </summary>
	public Font GetFont() {
		return LocalizedFont;
	}
}
