/*
 * Steps through three panels in order: accept, controls, then gameplay. Each public method hides
 * the current panel and shows the next, and the last one loads GameScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public GameObject acceptPanel;
    public GameObject controlsPanel;
    public GameObject gameplayPanel;
    // Start is called before the first frame update
    void Start()
    {
        // Only the accept panel is visible at start, so the walk-through begins there.
        acceptPanel.SetActive(true);
        controlsPanel.SetActive(false);
        gameplayPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AcceptMenu()
    {
        Debug.Log("Accepted Menu");
        acceptPanel.SetActive(false);
        controlsPanel.SetActive(true);
    }

    public void ControlsMenu()
    {
        Debug.Log("Confirmed Controls Menu");
        controlsPanel.SetActive(false);
        gameplayPanel.SetActive(true);
    }

    public void PlayGame()
    {
        Debug.Log("Confirmed Play Menu");
        gameplayPanel.SetActive(false);
        SceneManager.LoadScene("GameScene");
    }
}
