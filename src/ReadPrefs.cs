/*
 * On start, reads the score, the best score and 16 table cells through the same Android activity
 * method GameStorage uses, and prints them into a Text, one row per line.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadPrefs : MonoBehaviour {

    public Text text;

    // Use this for initialization
    void Start () {
        text.text = "read";
        readPrefs();
    }

    void readPrefs()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        int result = currentActivity.Call<int>("shareText", new object[2] { "com.elsarel.evo_preferences", "current.score" });
        string str = "score:" + result + "\n";

        result = currentActivity.Call<int>("shareText", new object[2] { "com.elsarel.evo_preferences", "2048.bestscore" });
        str += "best score:" + result + "\n";

        int x, y;
        for (y = 0; y < 4; y++)
        {
            for (x = 0; x < 4; x++)
            {
                // The first digit of the key is the outer loop index and is printed as the row, so
                // each line lists the keys that share a first digit.
                result = currentActivity.Call<int>("shareText", new object[2] { "com.elsarel.evo_preferences", "game.tableitem" + y + x });
                str += " " + y + x + ":" + result;
            }
            str += "\n";
        }

        text.text = str;
    }
}
