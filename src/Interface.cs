/*
 * Holds the screen-scaled GUI metrics, text styles and UI textures shared by all screens. The
 * static constructor runs Init on first use. Init reads the banner flag and bundle id from text
 * resources, sizes buttons and banner from the shorter screen side, builds the styles and loads
 * the UI textures into a name-keyed dictionary. Reinit repeats all of this after a resolution
 * change, while setting FontColor or ShadowColor rebuilds only the styles. The drawing and button
 * helpers use these styles and sizes and must be called from OnGUI.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Interface 
{
	public static bool Inited = false;
	
	static Dictionary<string, Texture2D> textures;
	
	public static bool BannerShow = false;
	public static bool UseAccelerometer = false;
	
	static float _defaultButtonSizeX;
	static float _defaultButtonSizeY;
	static float _bannerSizeX;
	static float _bannerSizeY;
	
	/// <summary>
	/// Stays zero-sized unless Init finds the banner flag set, and bannerSizeX/Y then stay 0 too,
	/// so callers can subtract bannerSizeY without checking.
	/// </summary>
	static Rect _bannerRect = new Rect(0,0,0,0);
	static Rect fullScreen;
	
	public static string BundleID;

	public static float ShadowShift = 0.003f;
	
	public static float defaultButtonSizeX {
		get { return _defaultButtonSizeX; }
	}
	
	public static float defaultButtonSizeY {
		get { return _defaultButtonSizeY; }
	}
	
	public static float bannerSizeX {
		get { return _bannerSizeX; }
	}
	
	public static float bannerSizeY {
		get { return _bannerSizeY; }
	}
	
	public static Rect bannerRect {
		get { return _bannerRect; }
	}
	
	public static Rect FullScreen {
		get { return fullScreen;}
	}
	
	public static GUIStyle defaultStyle;
	public static GUIStyle TextStyle;
	public static GUIStyle ShadowTextStyle;
	
	private static Color fontColor = Color.white;
	private static Color shadowColor = Color.black;
	
	/// <summary>
	/// Font size is the shorter screen side divided by this: 720 / 12 gives 60. A change applies
	/// only at the next InitStyles (a colour setter or Reinit).
	/// </summary>
	public static float FontCoeff = 12;
	
	public static string UserFontName = string.Empty;
	
	public static string KoreanFontName = "font";
	
	static Interface()
	{
		Init();
	}
	
	public static Color FontColor
	{
		set
		{
			fontColor = value;
			InitStyles();
		}
		get
		{
			return fontColor;
		}
	}
	
	public static Color ShadowColor
	{
		set
		{
			shadowColor = value;
			InitStyles();
		}
		get
		{
			return shadowColor;
		}
	}
	
	static void Init()
	{
		Inited = true;
				
		BannerShow = GetBannerFromFile ();
		SetBundleFromFile ();
		
		float minSide = Mathf.Min(Screen.width, Screen.height);
		
		// Buttons are square, one eighth of the shorter side: a 1280x720 screen gives 90x90.
		_defaultButtonSizeX = minSide/8;
		_defaultButtonSizeY = minSide/8;
		
		if (BannerShow)
		{
			_bannerSizeX = Screen.width;
			// The banner height is 50 per 320 of the shorter side (720 gives 112.5). fullScreen
			// then leaves out that strip at the bottom.
			_bannerSizeY = minSide * 50/320;
			
			_bannerRect = new Rect (0, Screen.height - _bannerSizeY, _bannerSizeX, _bannerSizeY);
			
			fullScreen = new Rect(0, 0, Screen.width, Screen.height - _bannerSizeY);
		}
		else
		{
			fullScreen = new Rect(0, 0, Screen.width, Screen.height);
		}

		InitStyles();
		
		// The dictionary is recreated so that a Reinit does not Add keys that already exist.
		textures = new Dictionary<string, Texture2D>();
		LoadResources();
	}
	
	static void InitStyles()
	{
		float minside = Mathf.Min(Screen.width, Screen.height);
		
		defaultStyle = new GUIStyle();
		
		TextStyle = new GUIStyle();
		TextStyle.normal.textColor = FontColor;
		TextStyle.fontStyle = FontStyle.Bold;
		TextStyle.alignment = TextAnchor.MiddleCenter;
		TextStyle.fontSize = (int)(minside/FontCoeff);
		
		ShadowTextStyle = new GUIStyle();
		ShadowTextStyle.fontStyle = FontStyle.Bold;
		ShadowTextStyle.alignment = TextAnchor.MiddleCenter;
		ShadowTextStyle.fontSize = (int)(minside/FontCoeff);
		ShadowTextStyle.normal.textColor = ShadowColor;

		// A named user font takes priority. Otherwise a font is loaded only when Localizator
		// reports Korean. A font that fails to load leaves Unity's default on all three styles.
		if(UserFontName != string.Empty)
		{
			Font tempFont = Resources.Load("Fonts/"+UserFontName) as Font;
			if (tempFont != null)
			{
				TextStyle.font = tempFont;
				ShadowTextStyle.font = tempFont;
				defaultStyle.font = tempFont;
			}
		}
		else
		{
			if (Localizator.defaultLanguage == SystemLanguage.Korean)
			{
				Font tempFont = Resources.Load("Fonts/"+KoreanFontName) as Font;
				if (tempFont != null)
				{
					TextStyle.font = tempFont;
					ShadowTextStyle.font = tempFont;
					defaultStyle.font = tempFont;
				}
			}
		}
	}
	
	static bool GetBannerFromFile()
	{
		try
		{
			string filename = "banner";
			TextAsset asset = Resources.Load(filename) as TextAsset;
			// A missing asset (null access) or text other than true/false falls into the catch and
			// means no banner.
			bool isBannered = bool.Parse(asset.text);
			return isBannered;
		}
		catch
		{
			Debug.LogError("Banner file not found");
			return false;
		}
	}
	
	static void SetBundleFromFile()
	{
		try
		{
			string filename = "bundle";
			TextAsset asset = Resources.Load(filename) as TextAsset;
			// If the resource is missing, BundleID is left as it was (null on first run).
			BundleID = asset.text;
		}
		catch
		{
			Debug.Log("Can't read bundle id!");
		}
	}
	
	public static void Reinit()
	{
		Init();
	}
		
	static void LoadResources()
	{
		Object[] resObjects = Resources.LoadAll("Images/Interface/UI");
		foreach(Object resObject in resObjects)
		{
			// Every asset in this folder must be a Texture2D with a unique name, or the cast or
			// Add throws.
			textures.Add(resObject.name, (Texture2D)resObject);
		}
	}
	
	public static Texture2D[] GetTextures(string firstLetters)
	{
		List<Texture2D> textList = new List<Texture2D>();
		foreach(string name in textures.Keys)
		{
			// This is a plain prefix test; the result order follows dictionary enumeration.
			if (name.StartsWith(firstLetters))
				textList.Add(textures[name]);
		}
		
		return textList.ToArray();
	}
	
	public static Texture2D GetTexture(string name)
	{
		// Throws KeyNotFoundException for a name that was not loaded.
		return textures[name];
	}
	
	public static bool IsClosable()
	{
		// Only the iOS player is treated as non-closable.
		return Application.platform != RuntimePlatform.IPhonePlayer;
	}
	
	public static void LoadControlsSettings()
	{
		// A missing preference defaults to 1, so the accelerometer is on unless 0 was stored.
		if (PlayerPrefs.GetInt("UseAccelerometer", 1) == 0)
			UseAccelerometer = false;
		else
			UseAccelerometer = true;
	}
	
	
	static Rect GetShadowRect(Rect rect)
	{
		// The shift scales with the screen: 0.003 on 1280x720 moves the shadow about 3.8 px right
		// and 2.2 px down.
		return new Rect(rect.x+ShadowShift*Screen.width,
						rect.y+ShadowShift*Screen.height,
						rect.width,
						rect.height);
	}
	
	#region Useful GUI functions
	
	public static void ShadowLabel(Rect rect,
					 string text,
					 TextAnchor anchor)
	{
		GUIStyle temp = new GUIStyle(ShadowTextStyle);
		temp.alignment = anchor;
		// The shadow is drawn first so the main text lands on top of it.
		GUI.Label(GetShadowRect(rect), text, temp);
	
		temp = new GUIStyle(TextStyle);
		temp.alignment = anchor;
		GUI.Label(rect, text, temp);
	}
	
	public static void ShadowLabel(Rect rect,
					 string text)
	{
		GUI.Label(GetShadowRect(rect), text, ShadowTextStyle);
		GUI.Label(rect, text, TextStyle);
	}
	
	public static void ShadowLabel (Rect rect,
						string text,
						GUIStyle style,
						GUIStyle shadow_style)
	{
		GUI.Label(GetShadowRect(rect), text, shadow_style);
		GUI.Label(rect, text, style);
	}
	
	public static bool DrawPartedButton(Rect centerRect, Texture2D leftPart, Texture2D rightPart, Texture2D centerPart, string text, float rightWidth)
	{
		// The left cap is always 1.5 button widths; the right cap uses the caller's rightWidth.
		GUI.DrawTexture(new Rect(centerRect.x-defaultButtonSizeX*1.5f, centerRect.y, defaultButtonSizeX*1.5f, centerRect.height), leftPart);
		GUI.DrawTexture(new Rect(centerRect.x+centerRect.width, centerRect.y, rightWidth, centerRect.height), rightPart);
		GUI.DrawTexture(centerRect, centerPart);
		
		ShadowLabel(centerRect, text);
		
		// An invisible button covering the centre plus 1.5 button widths on each side; it draws
		// nothing itself.
		Rect buttonRect = new Rect(centerRect.x-defaultButtonSizeX*1.5f, centerRect.y, centerRect.width+defaultButtonSizeX*3, centerRect.height);
		return GUI.Button(buttonRect, string.Empty, defaultStyle);
	}
	
	#endregion
	
	#region Buttons
	
	public static bool RepeatButton(Rect rect, Texture2D texture)
	{
		if (GUI.RepeatButton(rect, texture, defaultStyle))
			return true;
		
		foreach(Touch touch in Input.touches)
		{
			// Touch y counts from the bottom, so the GUI rect is flipped: y 100, height 50 on a
			// 720-high screen accepts touch y 570..620.
			if (touch.position.x >= rect.x && touch.position.x <= rect.x + rect.width)
				if (touch.position.y >= Screen.height-rect.y-rect.height && touch.position.y <= Screen.height-rect.y)
					return true;
		}
		
		return false;
	}
	
	public static bool Button(Rect rect, Texture2D texture, bool onEnd = true)
	{
		// Returns true on the frame a click on the rect completes.
		return GUI.Button(rect, texture, defaultStyle);
	}
	
	#endregion
}
