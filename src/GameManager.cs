using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public Candle curPlayer;

    void Awake()
    {
        instance = this;
    }

    // Reloads the active scene, which brings back a fresh candle.
    public void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
