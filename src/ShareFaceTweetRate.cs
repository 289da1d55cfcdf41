/*
 * Runs the end-of-game share and rate screen. On enable it records the current score, shows the
 * share button for the running platform and decides whether the rate popup appears. Share buttons
 * wait 0.1 seconds, then open a Facebook feed dialog or a tweet built from the score, or capture
 * the screen to a PNG and hand it to an Android share chooser. Rate choices persist in
 * ObscuredPrefs under "rate" and "gamesToRate", and each one slides the popup away before
 * deactivating it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine.UI;

public class ShareFaceTweetRate : MonoBehaviour
{

	const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";

	const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

	const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";

	const string TWEET_LANGUAGE = "en";

	/// <summary>
	/// Checked in OnEnable; with no connection the rate popup keeps whatever active state it had.
	/// </summary>
	public CheckInternetConnection internetConnection;


	public GameObject ratePopUp;

	public GameObject androidShare;
	public GameObject iOSShare;



	RectTransform rateRectTransform;


	/// <summary>
	/// Copied from GameStats on enable, so every share text uses the score at the moment the screen
	/// appears.
	/// </summary>
	public int score;


	bool isProcessing = false;



	void Start ()
	{

		rateRectTransform  = ratePopUp.GetComponent<RectTransform>();

	}

	void OnEnable()
	{

		score = GameStats.CurrentScore;

		// Exactly one share button is active: the iOS one on iPhone, the Android one on every
		// other platform.
		androidShare.SetActive(Application.platform != RuntimePlatform.IPhonePlayer);
		iOSShare.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);

		if(internetConnection.internetConnection)
		{
			// The popup is shown once five or more games are counted in gamesToRate.
			if(ObscuredPrefs.GetInt("gamesToRate")>=5)
			{
				ratePopUp.SetActive(true);
			}
			else
				ratePopUp.SetActive(false);

			// A stored 1 (rated) or 3 (never) hides the popup regardless of the count check above;
			// 2 (later) still lets it show.
			if(ObscuredPrefs.GetInt("rate")==1 || ObscuredPrefs.GetInt("rate")==3)
			{
				ratePopUp.SetActive(false);
			}

		}

	}

	public void ShareIntentAndroid()
	{
		Debug.Log ("Starting share intent android button");

		// The share starts 0.1 seconds after the press, and the coroutine then waits for the frame
		// to finish before capturing.
		Invoke ("ShareIntentAndroidDelay", 0.1f);
	}
	
	void ShareIntentAndroidDelay()
	{


		StartCoroutine(ShareScreenshot());

	}

	public void ShareIntentIOS()
	{
		Debug.Log ("Starting share intent IOS button");


	}

	//CHERRY PICK

	public void SylaVanButton()
	{
		
		Invoke ("SylaVanButtonDelay", 0.1f);
		
	}

	void SylaVanButtonDelay ()
	{

		Application.OpenURL ("https://play.google.com/store/apps/developer?id=sylavan+games");

	}

	//FACEBOOK

	public void FacebookButton()
	{

		Invoke ("FacebookButtonDelay", 0.1f);
		
	}

	void FacebookButtonDelay ()
	{

		string toolLink = "http://sylavangames.example/game/show/7";  //tool link or website link or facebook link...
		string toolName = "Touchdown Hero";//tool name
		// The caption embeds the score; a score of 12 gives a caption beginning "Just scored 12
		// in".
		string toolCaption = "Just scored " + score + " in Touchdown Hero! Beat that! ";//tool caption/ friendly text
		string toolDescription = "http://bit.ly/touchdownhero #nfl #superbowl #touchdown #football #mobilegame";//any other description...
		string toolUrlForPic = "http://bit.ly/1IhgkzO";
		string redirectUrl = "http://www.facebook.com/";

		ShareToFacebook (toolLink, toolName, toolCaption, toolDescription, toolUrlForPic, redirectUrl);

	}

	//TWITTER

	public void TwitterButton()
	{
		
		Invoke ("TwitterButtonDelay", 0.1f);
		
	}

	void TwitterButtonDelay()
	{
		string body = "Just scored " + score + " in Touchdown Hero! Beat that! http://bit.ly/touchdownhero "+ "#nfl #superbowl #touchdown #football #mobilegame";
		
		ShareToTwitter(body);
	}







	void ShareToFacebook(string linkParameter, string nameParameter, string captionParameter, string descriptionParameter, string pictureParameter, string redirectParameter)
	{
		
		// Joins the six fields into the dialog query string, escaping every value except the app
		// id so that spaces, '#' and '&' in the texts don't break the query.
		Application.OpenURL(FACEBOOK_URL + "?" + "app_id=" + FACEBOOK_APP_ID + "&" + "link=" + WWW.EscapeURL(linkParameter) + "&" + "name=" + WWW.EscapeURL(nameParameter) + "&" + "caption=" + WWW.EscapeURL(captionParameter) + "&" + "description=" + WWW.EscapeURL(descriptionParameter) + "&" + "picture=" + WWW.EscapeURL(pictureParameter) + "&" + "redirect_uri=" + WWW.EscapeURL(redirectParameter));
	}
	void ShareToTwitter(string textToDisplay)
	{
		// Escaping keeps the '#' hashtags inside the text parameter instead of turning them into a
		// URL fragment.
		Application.OpenURL(TWITTER_ADDRESS + "?" + "text=" + WWW.EscapeURL(textToDisplay) + "&" + "lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
	}






	//RATE POPMENU


	public void OpenRatePopUp()
	{
		// Opens only for a stored rate of 0 or 2 (later), so players who rated or declined never
		// see it again.
		if(ObscuredPrefs.GetInt("rate")==0 || ObscuredPrefs.GetInt("rate")==2)
		{
			ratePopUp.SetActive(true);
		}



	}
	

	public void Rate()
	{

		Application.OpenURL("http://play.google.com/store/apps/details?id=com.sylavangames.touchdown");
		// Storing 1 stops both OnEnable and OpenRatePopUp from showing the popup again.
		ObscuredPrefs.SetInt("rate",1);

		Debug.Log("RATE BUTTON CLICKED");


		Invoke ("TweenAway",0.2f);

	}

	public void RateLater()
	{
		
		ObscuredPrefs.SetInt("rate",2);

		// Resetting the count makes OnEnable keep the popup hidden until gamesToRate is back at 5
		// or more.
		ObscuredPrefs.SetInt("gamesToRate",0);

		Debug.Log("LATER BUTTON CLICKED");

		Invoke ("TweenAway",0.2f);


	}

	public void NeverRate()
	{

		ObscuredPrefs.SetInt("rate",3);

		ObscuredPrefs.SetInt("gamesToRate",0);

		Debug.Log("NEVER BUTTON CLICKED");


		Invoke ("TweenAway",0.2f);



	}

	public void TweenAway()
	{

		ratePopUp.GetComponent<Image>().enabled = false;

		// Slides the popup to y 900 over 0.4 seconds; deactivation at 0.5 seconds lands just after
		// the slide ends.
		LeanTween.move(rateRectTransform , new Vector3(0,900,0) ,0.4f).setEase(LeanTweenType.easeOutQuad);

		Invoke ("DisableRatePopUp",0.5f);




	}

	void DisableRatePopUp()
	{
		
		ratePopUp.SetActive(false);
		
	}


	public IEnumerator ShareScreenshot()

	{

		isProcessing = true;
		// wait for graphics to render

		yield return new WaitForEndOfFrame();
		
		// create a texture to pass to encoding

		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);

		// put buffer into texture

		screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);

		screenTexture.Apply();
		
		byte[] dataToSave = screenTexture.EncodeToPNG();

		Destroy(screenTexture);


		// save our image

		string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

		File.WriteAllBytes(destination, dataToSave);

		
		//evoke share intent

		


		if(!Application.isEditor)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");

			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

			// Builds an ACTION_SEND intent through JNI wrappers; each Call returns the intent
			// itself, and the return value is discarded.
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));


			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

			// A content link from the app's file provider, which the receiving app may read.
			AndroidJavaClass fileProviderClass = new AndroidJavaClass("androidx.core.content.FileProvider");

			// getUriForFile turns the saved path into a content URI; the authority must match a
			// FileProvider the app declares under its identifier plus ".fileprovider".
			AndroidJavaObject uriObject = fileProviderClass.CallStatic<AndroidJavaObject>("getUriForFile", currentActivity, Application.identifier + ".fileprovider", new AndroidJavaObject("java.io.File", destination)); 

			// Without the read-grant flag, the receiving app could not open the content URI.
			intentObject.Call<AndroidJavaObject>("addFlags", intentClass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION"));


			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"),uriObject);

			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),"Just scored " + score + " in Touchdown Hero! Try to beat that! http://bit.ly/touchdownhero http://sylavangames.example"); 

			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"),"Touchdown Hero"); 

			intentObject.Call<AndroidJavaObject>("setType", "image/png");
			
			// The chooser makes the user pick a target app each time; its second argument is the
			// chooser's title.
			AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "YO BRO! WANNA SHARE?");



			currentActivity.Call("startActivity",jChooser);
			

		}

		// Cleared as soon as the chooser starts, not when the user finishes sharing.
		isProcessing = false;

	}




}
