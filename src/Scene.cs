using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game from the menu.
/// </summary>
public class Scene : MonoBehaviour
{
    public int GameScene;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void StartGame()
	{
        // GameScene is a build index, not a scene name.
        SceneManager.LoadScene(GameScene);
	}

    // Update is called once per frame
    void Update()
    {
        
    }
}
