/*
 * Saves and loads one board per game type in PlayerPrefs, with keys built from the type name:
 * Size, Score as a string, CustomFlags, and one int per cell keyed by its coordinates, where -1
 * marks an empty cell. When no Size key exists, a classic game falls back to reading a 4×4 board
 * and scores through an Android activity method, which can also overwrite GameController's static
 * classic best.
 */
using UnityEngine;

public class GameStorage : MonoBehaviour {

    bool ReadAndroidGameData(out int[,] table, out long score)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        score = currentActivity.Call<int>("shareText", new object[2] { "com.elsarel.evo_preferences", "current.score" });
        // A score of -1 from the activity means it holds no saved game.
        if (score == -1)
        {
            score = 0;
            table = null;
            return false;
        }

        table = new int[4, 4];

        int result;
        var bestScore = currentActivity.Call<int>("shareText", new object[2] { "com.elsarel.evo_preferences", "2048.bestscore" });
        // Any positive stored best overwrites the static classic best, even if it is lower than
        // the current value.
        if (bestScore > 0) GameController.classicBest = bestScore;

        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                result = currentActivity.Call<int>("shareText", new object[2] { "com.elsarel.evo_preferences", "game.tableitem" + x + y });
                // The y index is flipped: source cell x,0 lands in table[x,3] and x,3 lands in
                // table[x,0].
                table[x, 3 - y] = result;
            }
        }

        return true;
    }

    public bool ReadGameData(out int[,] table, out long score, out int customFlags, string gameType)
    {
        int size = PlayerPrefs.GetInt(gameType + "Size", -1);

        // -1 means nothing was written for this type. Only classic has a fallback, so a custom
        // type returns false with a null table.
        if (size == -1) {

            bool ret = false;
            table = null;
            score = 0;
            customFlags = 0;

            if (gameType == GameController.ClassicGameType)
            {
                ret = ReadAndroidGameData(out table, out score);
            }

            return ret;
        }

        table = new int[size, size];
        score = long.Parse(PlayerPrefs.GetString(gameType + "Score", "0"));
        customFlags = PlayerPrefs.GetInt(gameType + "CustomFlags", 0);

        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < size; y++)
            {
                // Cells written as -1 come back as -1, the same value a missing key gives.
                table[x, y] = PlayerPrefs.GetInt(gameType + x + "_" + y, -1);
            }
        }

        return true;
    }

    public bool WriteGameData(NumberTile[,] table, long score, string gameType, int customFlags)
    {
        // The size comes from the first dimension only, and both loops use it.
        int size = table.GetLength(0);
        PlayerPrefs.SetInt(gameType + "Size", size);
        PlayerPrefs.SetString(gameType + "Score", score.ToString());
        PlayerPrefs.SetInt(gameType + "CustomFlags", customFlags);

        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < size; y++)
            {
                if (table[x, y] == null)
                {
                    PlayerPrefs.SetInt(gameType + x + "_" + y, -1);
                }
                else
                {
                    // A cell stores the tile's id field, not its value field.
                    PlayerPrefs.SetInt(gameType + x + "_" + y, table[x, y].id);
                }
            }
        }

        return true;
    }
}
