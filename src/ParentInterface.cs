/*
 * Base class for GUI screens. It lays out a standard set of button and text rects from Interface's
 * sizes and forwards styles, labels and buttons to Interface. Start pushes UserFontColor into
 * Interface, which rebuilds the styles. It then lays out the rects, disables audio if sound is off
 * and finally calls the virtual Init that subclasses override. While DebugMode is on, Update
 * compares the screen size each frame and on a change reruns Interface.Reinit, the layout and
 * Init. Subclasses that override Start or Update must call the base versions to keep this
 * behaviour.
 */
using System;
using UnityEngine;

/// <summary>
/// Unity adds a SoundPlayer and an AudioSource when this component is added.
/// </summary>
[RequireComponent(typeof(SoundPlayer), typeof(AudioSource))]
public class ParentInterface : MonoBehaviour {

	public InterfaceMode Mode;
	protected Rect bannerRect;
	protected Rect fullScreen;
	
	protected Rect centerButton;
	protected Rect centerLeftButton;
	protected Rect centerRightButton;
	protected Rect leftTopButton;
	protected Rect rightTopButton;
	protected Rect leftBottomButton;
	protected Rect rightBottomButton;
	
	protected Rect centerTextRect;
	protected Rect leftTextRect;
	protected Rect topTextRect;
	
	public string LeftUpText;
	public string CenterText;
	
	public Color UserFontColor = Color.white;
	
	protected Texture2D Banner;
	
	protected float FontCoeff {
		get {
			return Interface.FontCoeff;
		}
	}
	
	public Color FontColor {
		get {
			return Interface.FontColor;
		}
	}
	
	protected Color ShadowColor {
		get {
			return Interface.ShadowColor;
		}
	}
	
	protected float ShadowShift {
		get {
			return Interface.ShadowShift;
		}
	}

	protected GUIStyle defaultStyle {
		get {
			return Interface.defaultStyle;
		}
	}
	
	protected GUIStyle TextStyle {
		get {
			return Interface.TextStyle;
		}
	}
	
	protected GUIStyle ShadowTextStyle {
		get {
			return Interface.ShadowTextStyle;
		}
	}
	
	/// <summary>
	/// Loads from Resources on every read; nothing is cached.
	/// </summary>
	public Font userFont {
		get {
			return Resources.Load("Fonts/"+Interface.UserFontName) as Font;
		}
	}
	
	public Rect CenterButton
	{
		set { centerButton = value; }
    	get { return centerButton; }
	}
	
	public Rect CenterLeftButton
	{
		set { centerLeftButton = value; }
    	get { return centerLeftButton; }
	}
	
	public Rect CenterRightButton
	{
		set { centerRightButton = value; }
    	get { return centerRightButton; }
	}
	
	public Rect LeftTopButton
	{
		set { leftTopButton = value; }
    	get { return leftTopButton; }
	}
	
	public Rect RightTopButton
	{
		set { rightTopButton = value; }
    	get { return rightTopButton; }
	}
	
	public Rect LeftBottomButton
	{
		set { leftBottomButton = value; }
    	get { return leftBottomButton; }
	}
	
	public Rect RightBottomButton
	{
		set { rightBottomButton = value; }
    	get { return rightBottomButton; }
	}
	
	public Rect CenterTextRect
	{
		set { centerTextRect = value; }
    	get { return centerTextRect; }
	}
	
	public Rect LeftTextRect
	{
		set { leftTextRect = value; }
    	get { return leftTextRect; }
	}
	
	public Rect TopTextRect
	{
		set { topTextRect = value; }
    	get { return topTextRect; }
	}
	
	/// <summary>
	/// The screen size at the last layout, compared in Update to detect resolution or orientation
	/// changes.
	/// </summary>
	private Rect lastScreen;
	private bool DebugMode = true;
	
	public virtual void Start()
	{
		// Runs before Init so the subclass sees styles in its chosen colour.
		Interface.FontColor = UserFontColor;
		ParentInit ();		
		Init ();
		if (DebugMode)
			lastScreen = new Rect(0, 0, Screen.width, Screen.height);
	}
	
	public void DrawBanner()
	{
		if (Interface.BannerShow)
			GUI.DrawTexture (bannerRect, Banner);
	}
	
	public virtual void Update()
	{
		if (DebugMode)
		{
			if (Screen.width != lastScreen.width || Screen.height != lastScreen.height)
			{
				// Interface is refreshed first because InitRects reads its new button and banner
				// sizes.
				Interface.Reinit();
				ParentInit();
				Init ();		
				lastScreen = new Rect(0, 0, Screen.width, Screen.height);
			}
		}
	}
	
	void ParentInit()
	{
		InitRects ();
		SetSounds ();
	}
	
	public virtual void Init()
	{
	}
	
	#region Inited methods
	
	void InitRects()
	{
		// With no banner, bannerRect keeps its zero default.
		if (Interface.BannerShow)
			bannerRect = new Rect (0, Screen.height - Interface.bannerSizeY, Interface.bannerSizeX, Interface.bannerSizeY);
		
		// bannerSizeY is 0 without a banner, so this is then the whole screen.
		fullScreen = new Rect (0, 0, Screen.width, Screen.height - Interface.bannerSizeY);
		// Centred square: with 90 px buttons on 1280x720 it sits at (595, 315).
		centerButton = new Rect (Screen.width/2 - Interface.defaultButtonSizeX/2,
		                              Screen.height/2 - Interface.defaultButtonSizeY/2,
		                              Interface.defaultButtonSizeX,
		                              Interface.defaultButtonSizeY);
		// The side buttons sit half a button from the centre one: left x = 595-90-45 = 460, right
		// x = 595+90+45 = 730.
		centerLeftButton = new Rect (centerButton.x-Interface.defaultButtonSizeX - Interface.defaultButtonSizeX/2,
		                               centerButton.y,
		                               Interface.defaultButtonSizeX,
		                               Interface.defaultButtonSizeY);
		centerRightButton = new Rect (centerButton.x + centerButton.width + Interface.defaultButtonSizeX/2,
		                                centerButton.y,
		                                Interface.defaultButtonSizeX,
		                                Interface.defaultButtonSizeY);
		
		leftTopButton = new Rect (10,
		                          10,
		                          Interface.defaultButtonSizeX,
		                          Interface.defaultButtonSizeY);
		
		rightTopButton = new Rect (Screen.width - Interface.defaultButtonSizeX - 10,
		                           10,
		                           Interface.defaultButtonSizeX,
		                           Interface.defaultButtonSizeY);
		
		// A full-width strip two buttons tall whose bottom edge is a quarter button above screen
		// centre.
		centerTextRect = new Rect (0,
		                           Screen.height/2 - Interface.defaultButtonSizeY*2.25f,
		                           Screen.width,
		                           Interface.defaultButtonSizeY*2);
		
		leftTextRect = new Rect (Interface.defaultButtonSizeX/8,
									Interface.defaultButtonSizeY/8,
									Interface.defaultButtonSizeX,
		                            Interface.defaultButtonSizeY);
		
		// Starts one eighth of a button left of screen centre and is one button wide.
		topTextRect = new Rect (Screen.width/2 - Interface.defaultButtonSizeX/8,
									Interface.defaultButtonSizeY/8,
									Interface.defaultButtonSizeX,
		                            Interface.defaultButtonSizeY);

		// The bottom corners use fullScreen, so they stay above the banner strip.
		leftBottomButton = new Rect (10,
		                             fullScreen.height - Interface.defaultButtonSizeY - 10,
		                             Interface.defaultButtonSizeX,
		                             Interface.defaultButtonSizeY);
		
		rightBottomButton = new Rect (fullScreen.width - Interface.defaultButtonSizeX - 10,
		                              fullScreen.height - Interface.defaultButtonSizeY - 10,
		                              Interface.defaultButtonSizeX,
		                              Interface.defaultButtonSizeY);

	}
	
	void SetSounds()
	{
		// Only AudioSources active when the layout runs are disabled; sources created later are
		// not touched.
		if (!SoundPlayer.Enabled)
		{
			var audiosources = FindObjectsOfType(typeof(AudioSource));
			foreach(var obj in audiosources)
			{
				AudioSource audio = (AudioSource) obj;
				audio.enabled = false;
			}
		}
	}
	
	#endregion
	
	#region Useful GUI functions
	
	public void ShadowLabel(Rect rect,
					 string text,
					 TextAnchor anchor)
	{
		Interface.ShadowLabel (rect, text, anchor);
	}
	
	public void ShadowLabel(Rect rect,
					 string text)
	{
		Interface.ShadowLabel (rect, text);
	}
	
	public void ShadowLabel (Rect rect,
						string text,
						GUIStyle style,
						GUIStyle shadow_style)
	{
		Interface.ShadowLabel (rect, text, style, shadow_style);
	}
	
	public bool DrawPartedButton(Rect centerRect, Texture2D leftPart, Texture2D rightPart, Texture2D centerPart, string text, float rightWidth) 
	{
		return Interface.DrawPartedButton (centerRect, leftPart, rightPart, centerPart, text, rightWidth);
	}
	
	#endregion
	
	#region Finders
	
	public static Vector2 ConvertCoords(Vector2 source)
	{
		// Turns bottom-up screen y into top-down GUI y: on a 720-high screen, mouse y 700 becomes
		// 20.
		return new Vector2(source.x, Mathf.Abs(Screen.height-source.y));
	}
	
	public static Vector2 GetMouseCoords()
	{
		return ConvertCoords(Input.mousePosition);
	}
	
	public bool OnBanner()
	{
		// Always false without a banner, because bannerRect is then zero-sized.
		return bannerRect.Contains(GetMouseCoords());
	}
	
	public bool FindObject(string subname)
	{
		// Scans every active GameObject with a case-sensitive substring test and stops at the
		// first match; GetObject returns that match, and which one comes first is not fixed by
		// this code.
		var objects = FindObjectsOfType(typeof(GameObject));
		foreach(var obj in objects)
			if (obj.name.Contains(subname))
				return true;
		return false;
	}
	
	public UnityEngine.Object GetObject(string subname)
	{
		var objects = FindObjectsOfType(typeof(GameObject));
		foreach(var obj in objects)
			if (obj.name.Contains(subname))
				return obj;
		return null;
	}
	
	#endregion
	
	#region Buttons
	
	public bool RepeatButton(Rect rect, Texture2D texture)
	{
		return Interface.RepeatButton (rect, texture);
	}
	
	public bool Button(Rect rect, Texture2D texture, bool onEnd = false)
	{
		return Interface.Button (rect, texture);
	}
	
	#endregion
}
