using UnityEngine;

public class Ending : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        CheckForQuit();
    }

    /// <summary>
    /// Public so a UI button can call it; Application.Quit has no effect in the editor.
    /// </summary>
    public void QuitGame()
    {
        Debug.Log("Quit Button Pressed");
        Application.Quit();
    }

    private void CheckForQuit()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            QuitGame();
        }
    }
}
