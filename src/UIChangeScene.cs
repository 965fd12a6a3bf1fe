/*
 * Loads the scene named by sceneName; buttons call LoadScene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIChangeScene : MonoBehaviour {

	public string sceneName;

	public void LoadScene() {
		SceneManager.LoadScene(sceneName);
	}
}
