/*
 * A singleton that holds the coin counters and loads scenes by build index; Start subscribes
 * MainMenu to PJ.OnEscape, so that event returns to scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Destroy(this) removes only this component from a duplicate and leaves its GameObject
            // in the scene.
            Destroy(this);
        }
    }
    public int cantCoins;
    public int coinsCollected;

    private void Start()
    {
        PJ.OnEscape.AddListener(MainMenu);
    }

    public void Level1()
    {
        SceneManager.LoadScene(1);
    }
    public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }
    public void DeathScene()
    {
         SceneManager.LoadScene(3);
    }
    public void ShowCredist()
    {
        SceneManager.LoadScene(4);
    }
    public void Final()
    {
            SceneManager.LoadScene(2);
    }
    public void Exit()
    {
        Application.Quit();
    }
}
