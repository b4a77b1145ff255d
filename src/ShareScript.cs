using UnityEngine;
using UnityEngine.Analytics;
using System;
using UnityEngine.UI;

public class ShareScript : MonoBehaviour {

    private	string subject ="2048 Fibonacci";
    /// <summary>
    /// Appended straight after the caller's text with no separator between them.
    /// </summary>
    private	string message = "https://play.google.com/store/apps/details?id=com.elsarel.evo";
	/// <summary>
	/// Android only: sends a plain-text intent through a chooser started from the Unity activity.
	/// </summary>
	public void ShowShare(String m) 
	{
		// Instantiate the object of intent class to be added to share 
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
 
		// Create object of intent class for sharing intent
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
 
		// Add the subject for email sharing
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
 
		// Add text to share including the link
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), m + message);

		// Instantiate the class to be used for accessing the current activity.
		// This activity can then be used to launch the sharing intent in a chooser dialog
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
 
		// Create the intent chooser dialog for sharing the link. 
		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
 
		// Start the sharing intent chooser dialog from the current activity
		currentActivity.Call("startActivity", chooser);
	}

	public void ShowRate()
	{
		// Set before the store opens, so it is stored even if the player never rates.
		PlayerPrefs.SetInt ("Rate", 1);

		Application.OpenURL("https://play.google.com/store/apps/details?id=com.elsarel.evo");
	}

    public void OpenStoreFibonacci()
    {
        // Logged before the store opens and the app loses focus.
        Analytics.CustomEvent("OpenStore_Fibonacci");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.elsarel.game2048Fibonacci");
    }
}
