using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pause menu; its resume button calls Player.resume.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    [SerializeField]
    private Button resumeButton;

    /// <summary>
    /// Selects the resume button, so the pausing player can press it.
    /// </summary>
    public void CalledFromPlayer(int playerNumber)
    {
        resumeButton.Select();
    }
}
