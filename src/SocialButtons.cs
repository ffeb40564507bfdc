/*
 * Shows Facebook and Twitter buttons in the bottom corners above the banner when the links
 * resource has an entry for this app. LoadLinks parses lines of alias;facebook;twitter into
 * parallel arrays. SetLinks builds an alias from the bundle resource and enables each button whose
 * link is non-empty. OnGUI opens the matching link when a button is clicked.
 */
using UnityEngine;

public class SocialButtons : MonoBehaviour {

	bool facebookEnabled = false;
	bool twitterEnabled = false;
	
	Texture2D facebookButton;
	Texture2D twitterButton;
	
	Rect facebookRect;
	Rect twitterRect;

	string facebookLink;
	string twitterLink;
	
	string[] aliases;
	string[] fb_links;
	string[] tw_links;
	
	void Start () 
	{
		// GetTexture throws if either texture was not loaded by Interface.
		facebookButton = Interface.GetTexture ("facebookButton");
		twitterButton = Interface.GetTexture ("twitterButton");
		
		facebookRect = new Rect(10,
		                        Interface.FullScreen.height - Interface.defaultButtonSizeY*1.25f,
		                        Interface.defaultButtonSizeX,
		                        Interface.defaultButtonSizeY);
		
		twitterRect = new Rect(Interface.FullScreen.width - Interface.defaultButtonSizeX - 10,
		                        Interface.FullScreen.height - Interface.defaultButtonSizeY*1.25f,
		                        Interface.defaultButtonSizeX,
		                        Interface.defaultButtonSizeY);
		
		LoadLinks();
		SetLinks();
	}
	
	void LoadLinks()
	{
		TextAsset asset = Resources.Load("links") as TextAsset;
		if (asset != null)
		{
			// Lines are split on newline only, so with CRLF text a carriage return stays on each
			// line's last field.
			string[] lines = asset.text.Split("\n"[0]);
			
			// The arrays are sized per line, so blank lines leave null entries at their index.
			aliases = new string[lines.Length];
			fb_links = new string[lines.Length];
			tw_links = new string[lines.Length];
			
			for(int i=0; i<lines.Length; i++)
			{
				string line = lines[i];
				if (!string.IsNullOrEmpty(line))
				{
					string[] split = line.Split(";"[0]);
					
					string bundle = string.Empty;
					if (split.Length > 0)
						bundle = split[0];
					
					string fb_link = string.Empty;
					if (split.Length > 1)
						fb_link = split[1];
					
					string tw_link = string.Empty;
					if (split.Length > 2)
						tw_link = split[2];
					
					aliases[i] = bundle;
					fb_links[i] = fb_link;
					tw_links[i] = tw_link;
				}
			}
		}
	}
	
	void SetLinks () 
	{
		if (aliases != null && aliases.Length > 0)
		{
			TextAsset asset = Resources.Load("bundle") as TextAsset;
			if (asset != null)
			{
				string bundle = asset.text;
				
				// Keeps the first two dot-separated parts: "com.studio.game" gives "com.studio",
				// "a.b" gives "a", and a name with no dot gives an empty string.
				string[] split = bundle.Split("."[0]);
				
				string parsed = string.Empty;
				if (split.Length > 1)
					parsed += split[0];
				if (split.Length > 2)
					parsed += "." + split[1];
				
				for(int i=0; i<aliases.Length; i++)
				{
					// Null entries from blank lines never match; if several lines match, the last
					// non-empty link wins.
					if (aliases[i] == parsed)
					{
						if (fb_links[i] != string.Empty)
						{
							facebookEnabled = true;
							facebookLink = fb_links[i];
						}
						if (tw_links[i] != string.Empty)
						{
							twitterEnabled = true;
							twitterLink = tw_links[i];
						}
					}
				}
					
			}
		}
	}
	
	void OnGUI () 
	{
		if (facebookEnabled)
		{
			if (Interface.Button(facebookRect, facebookButton))
			{
				Application.OpenURL(facebookLink);
			}
		}
		
		if (twitterEnabled)
		{
			if (Interface.Button(twitterRect, twitterButton))
			{
				Application.OpenURL(twitterLink);
			}
		}
	}
}
