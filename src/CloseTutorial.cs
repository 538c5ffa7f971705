using UnityEngine;
using UnityEngine.SceneManagement;

public class CloseTutorial : MonoBehaviour
{
    /// <summary>
    /// The canvas is hidden on the first Select1 or click; later presses do nothing.
    /// </summary>
    private bool tutorial = true;
    [SerializeField]
    private Canvas tutorialCanvas;

    private void Update()
    {
        if (Input.GetButtonUp("Select1") || Input.GetMouseButtonUp(0))
        {
            if (tutorial)
            {
                tutorialCanvas.enabled = false;
                tutorial = false;
                
            }
    
        }
    }
}
