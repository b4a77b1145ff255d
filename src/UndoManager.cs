/*
 * Keeps the undo count on a static single instance so other classes can spend or add undos through
 * static methods. Each change is saved to PlayerPrefs under "Undos" and shown on the button label.
 * Start must run before any static call.
 */
using UnityEngine;
using UnityEngine.UI;

public class UndoManager : MonoBehaviour {

    public Text undoButtonText;
    int undos;

    static UndoManager inst;

    // Use this for initialization
    void Start () {
        inst = this;
        undos = PlayerPrefs.GetInt("Undos", -1);
        if (undos == -1)
        {
            undos = 7; // some initial number of undos in the game
        }
        SetUndoText();
    }

    private static void SetUndoText()
    {
        // A count of zero or less shows the bare label.
        if (inst.undos <= 0)
        {
            inst.undoButtonText.text = "UNDO";
        }
        else
        {
            inst.undoButtonText.text = "UNDO " + inst.undos;
        }
    }

    public static void AddUndo(int count)
    {
        inst.undos += count;
        PlayerPrefs.SetInt("Undos", inst.undos);
        SetUndoText();
    }

    public static bool UseUndo()
    {
        // With none left it returns false and changes nothing, so spending alone never takes the
        // count below zero.
        if (inst.undos > 0)
        {
            inst.undos--;
            PlayerPrefs.SetInt("Undos", inst.undos);
            SetUndoText();
            return true;
        }

        return false;
    }
}
