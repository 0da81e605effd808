/*
 * Loads the scene named by sceneAsset or quits the application; ChangeScene logs an error and
 * stays in the current scene if that scene can't be loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManager : MonoBehaviour
{
    [SerializeField] private string sceneAsset;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ChangeScene() {
        if (!Application.CanStreamedLevelBeLoaded(sceneAsset))
        {
            Debug.LogError("Scene '" + sceneAsset + "' is not in the Build Settings or cannot be loaded.");
            return;
        }

        // Fully qualified because this class has the same name as Unity's SceneManager.
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneAsset);
    }
    public void ExitGame() {
        Debug.Log("Exiting game...");
        Application.Quit();
    }
}
