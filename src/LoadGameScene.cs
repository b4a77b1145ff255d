/*
 * Waits four seconds after start, then caps the frame rate at 60 and loads the "game" scene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadGameScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(load());
	}
    IEnumerator load()
    {
        yield return new WaitForSeconds(4.0f);
        Application.targetFrameRate = 60;
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("game");
    }
}
