/*
 * Persistent scene loader that keeps the first instance across scene loads and destroys later
 * duplicates.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagger : MonoBehaviour {

    public static SceneManagger instance;  

	void Start () {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
	}

    public void LoadLevelMain()
    {
        SceneManager.LoadScene("Main");
    }

    public void LoadAppodealGDPR()
    {
        // The scene name comes from the GDPR helper class, not a literal here.
        SceneManager.LoadScene(GDPRAppodealEnwerFix.appodealGPDRSceneName);
    }

	void Update () {
		
	}
}
