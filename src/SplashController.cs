/*
 * Runs the splash screen. Awake sets Localization.language from the device language and country.
 * Start zeroes the slider, waits waitingTime_Logo seconds, shows the background and message, and
 * then proceeds as if the background had been tapped. Proceeding hides the message, shows the
 * slider, waits waitingTime_Bg seconds and starts loading the first main scene asynchronously;
 * Update copies its progress into the slider each frame. The static isClicked flag, set once and
 * never cleared here, lets the proceed step run at most once, and Escape quits at any time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;

public class SplashController : MonoBehaviour
{
	public static bool		begin	= true;
	public static bool		isClicked;

	public UISlider		slider;
	public float fillSliderVelocity			= 0.5f;

	public float waitingTime_Logo;
	public float waitingTime_Bg;

	private AsyncOperation loadOp;
	
	public GameObject Bg;
	public GameObject Splash_Message;

	void Awake()
	{
		CheckLanguage();
	}
	
	void Start () 
	{
		
		if(slider != null)
		{
			slider.value = 0;
		}
		
		StartCoroutine(WaitForLogoTime());
	}

	void Update()
	{
		OnBackPressed();
		fillSlider();
	}

	void OnBackPressed()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	void fillSlider ()
	{
		if(slider != null && loadOp != null)
		{
			// loadOp stays null until WaitForLoadingTime starts the load, so the slider holds at 0
			// through both waits.
			slider.value = loadOp.progress;
		}
	}
	
	IEnumerator WaitForLogoTime ()
	{
		yield return new WaitForSeconds(waitingTime_Logo);
		
		if(Splash_Message != null)
		{
			Splash_Message.SetActive(true);
		}
		
		if(Bg != null)
		{
			Bg.SetActive(true);
		}
		
		// Called as soon as the logo time ends; whichever call to ClickIntroBg comes first does
		// the work, and later ones return early.
		ClickIntroBg();
	}
	
	public void ClickIntroBg()
	{
		if(isClicked == true)
			return;
		
		isClicked= true;
		
		if(Splash_Message != null)
		{
			Splash_Message.SetActive(false);
		}
		
		if(slider != null)
		{
			slider.gameObject.SetActive(true);
		}
		
		StartCoroutine(WaitForLoadingTime ());
	}
	
	IEnumerator WaitForLoadingTime ()
	{
		yield return new WaitForSeconds(waitingTime_Bg);
		
		// The AsyncOperation stored here is the one fillSlider polls.
		loadOp = Application.LoadLevelAsync ("_Game_Scn_FirstMain");
	}
	
	///////////////////////////////////////////////////////////////////////////////
	string GetGameLanguage(string language, string country)
	{	
		// Matches the two-letter code exactly, case included; Chinese also needs the country.
		// Example: "zh" with "HK" falls through to "english", as does any unlisted code such as
		// "pt".
		if(language.Equals("ar"))
		{
			return "Arabic";	
		}
		
		if(language.Equals("es"))
		{
			return "Spanish";	
		}
		
		if(language.Equals("ko"))
		{
			return "korean";	
		}
		
		if(language.Equals("fr"))
		{
			return "French";	
		}

		if(language.Equals("hi"))
		{
			return "Hindi";	
		}

		if(language.Equals("it"))
		{
			return "Italian";	
		}

		if(language.Equals("ja"))
		{
			return "Japanese";	
		}

		if(language.Equals("ru"))
		{
			return "Russian";	
		}
			
		if(language.Equals("de"))
		{
			return "German";	
		}

		if(language.Equals("zh"))
		{
			if(country.Equals("TW"))
			{
				return "Chinesetraditionnal";	
			}
			else if(country.Equals("CN"))
			{
				return "Chinesesimple";	
			}
			else
			{
				return "english";	
			}
		}

		return "english";
	}

	void CheckLanguage()
	{
		string language = "en";
		string country = "US";

		language	= AndroidString.GetLanguage();
		country		= AndroidString.GetCountry();

		Localization.language 	= GetGameLanguage(language, country);
	}
}
