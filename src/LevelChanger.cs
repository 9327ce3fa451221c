using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChanger : MonoBehaviour
{
    /// <summary>
    /// Always loads build index 1, whatever scene is current.
    /// </summary>
    public void animEnd(){
        //Loads the next level
        SceneManager.LoadScene(1);
    }
}
