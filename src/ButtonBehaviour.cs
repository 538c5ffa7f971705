/*
 * Drives the main menu and the player-join screen. The mode buttons set the static mode flags and
 * call ChoosePlayers, which opens the placeholder canvas and hides the first four figures. While
 * both menu canvases are hidden, Update lets each of four players join with a first Select release
 * and confirm with a second. Between joining and confirming, a player picks a figure with the
 * horizontal axis. The start button appears once every joined player has confirmed (at least two
 * in versus mode), and it writes the confirmed count to StaticClass.playersSelected before
 * StartGame loads the Labor scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ButtonBehaviour : MonoBehaviour
{
    public GameObject menuCanvas;
    [SerializeField]
    private GameObject coopCanvas;
    [SerializeField]
    private GameObject placeholderCanvas;
    [SerializeField]
    private GameObject[] placeholderPanels;
    [SerializeField]
    Button normalButton;
    [SerializeField]
    Button startButton;
    [SerializeField]
    public GameObject[] figures;
    /// <summary>
    /// Join flags for players 0 to 3; nothing in this class sets them back to false, so each player
    /// joins at most once.
    /// </summary>
    private bool[] participatingPlayers;
    /// <summary>
    /// Number of true entries in participatingPlayers, raised in the same step that sets a flag.
    /// </summary>
    private int participating;
    /// <summary>
    /// Confirm flags; a player can only be confirmed after joining, because the confirm branch is
    /// the else of the join branch.
    /// </summary>
    private bool[] confirmedPlayers;
    /// <summary>
    /// Number of true entries in confirmedPlayers; the start button compares it with participating.
    /// </summary>
    private int confirmed;
    void Start()
    {
       // Every figure is shown here; ChoosePlayers hides the first four again until their players
       // join.
       for (int i = 0; i < figures.Length; i++)
       {
            figures[i].SetActive(true);
            
       }   
       participatingPlayers = new bool[4];
       confirmedPlayers = new bool[4];
        for (int i = 0; i < 4; i++)
        {
            participatingPlayers[i] = false;
            confirmedPlayers[i] = false;
        }
        // Clears every entry of the shared StaticClass.charactersSelected array to 0 so a new
        // round starts from the first choice.
        for (int i = 0; i < StaticClass.charactersSelected.Length; i++)
        {
            StaticClass.charactersSelected[i] = 0;
        }
    }

    /// <summary>
    /// Reads the selection buttons and sticks once a frame, so each release counts once.
    /// </summary>
    void Update()
    {
        
        // The join logic runs only while both the menu and coop canvases are hidden; if menuCanvas
        // is unset, nothing here runs.
        if (menuCanvas != null && !menuCanvas.activeSelf && !coopCanvas.activeSelf)
        {
            // A left mouse release acts for player 0 exactly like Select1: the first release joins
            // and the second confirms.
            if (Input.GetMouseButtonUp(0))
            {
                if (!participatingPlayers[0])
                {
                    participating++;
                    participatingPlayers[0] = true; 
                    figures[0].SetActive(true);
                    SetFigureGrayscale(0);
                    placeholderPanels[0].SetActive(false);
                }
                else if (!confirmedPlayers[0])
                {
                    confirmedPlayers[0] = true;
                    confirmed++;
                    SetFigureNormal(0);
                    JumpAndRotate(0);
                }
            }
            for (int i = 0; i < 4; i++)
            {
                // Input names are 1-based, so index i reads "Select" + (i+1); index 0 uses
                // Select1.
                if (Input.GetButtonUp("Select" + (i+1)))
                {
                    if (!participatingPlayers[i])
                    {
                        participatingPlayers[i] = true;
                        participating++;
                        figures[i].SetActive(true);
                        SetFigureGrayscale(i);
                        placeholderPanels[i].SetActive(false);
                    }
                    else if (!confirmedPlayers[i])
                    {
                        confirmedPlayers[i] = true;
                        confirmed++;
                        SetFigureNormal(i);
                        JumpAndRotate(i);
                    }
                }
                
                // Only joined, unconfirmed players can switch figures. Axis values between -0.5
                // and 0.5 change nothing. The check runs every frame, so ShowFigure is called each
                // frame while the stick is held past the threshold.
                if(participatingPlayers[i] && !confirmedPlayers[i])
                {
                    if (Input.GetAxis("Horizontal" + (i+1)) > 0.5f)
                    {
                        figures[i].GetComponent<ShowSelectedPlayer>().ShowFigure(true);
                    }
                    else if (Input.GetAxis("Horizontal" + (i+1)) < -0.5f)
                    {
                        figures[i].GetComponent<ShowSelectedPlayer>().ShowFigure(false);
                    }
                }
            }

            // Example: with two joined and one confirmed, 2 != 1 and the button hides; once both
            // confirm it shows. In versus mode with a single confirmed player, the early return
            // leaves the button as it was.
            if (participating == confirmed && participating != 0)
            {
                if (StaticClass.versusMode)
                {
                    if (participating < 2)
                    {
                        return;
                    }
                }
                startButton.gameObject.SetActive(true);
                // Select is called each frame, which keeps keyboard and controller focus on the
                // start button.
                startButton.Select();
                StaticClass.playersSelected = confirmed;
            }
            else 
            {
                startButton.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Fades a joined figure to half alpha until its player confirms.
    /// </summary>
    private void SetFigureGrayscale(int i)
    {
        // Reading renderer.materials gives each renderer its own material instances, so the alpha
        // change affects only this figure.
        var renderers = figures[i].GetComponentsInChildren<Renderer>();
        foreach (var renderer in renderers)
        {
            var materials = renderer.materials;
            foreach (var material in materials)
            {
                var color = material.color;
                color.a = 0.5f;
                material.color = color;
            }
        }
    }

    /// <summary>
    /// Restores alpha 1 on every material of the figure, undoing SetFigureGrayscale after the
    /// player confirms.
    /// </summary>
    private void SetFigureNormal(int i)
    {
        var renderers = figures[i].GetComponentsInChildren<Renderer>();
        foreach (var renderer in renderers)
        {
            var materials = renderer.materials;
            foreach (var material in materials)
            {
                var color = material.color;

                color.a = 1;
                material.color = color;

            }
        }
    }
    /// <summary>
    /// Fires the Animator trigger "PlayerSelected" on the figure of the player who just confirmed.
    /// </summary>
    private void JumpAndRotate(int playerNumber)
    {
        figures[playerNumber].GetComponent<Animator>().SetTrigger("PlayerSelected");
    }

    /// <summary>
    /// Swaps the main menu for the coop menu and focuses normalButton so controller navigation
    /// starts there.
    /// </summary>
    public void CoopModeSelected()
    {
        menuCanvas.SetActive(false);
        coopCanvas.SetActive(true);
        normalButton.Select();
    }
    
    /// <summary>
    /// Each mode button sets both flags: normal clears both, hardcore sets only hardCoreMode, and
    /// versus sets only versusMode.
    /// </summary>
    public void NormalModeSelected()
    {
        StaticClass.hardCoreMode = false;
        StaticClass.versusMode = false;
        ChoosePlayers();
    }

    public void HardCoreModeSelected()
    {
        StaticClass.hardCoreMode = true;
        StaticClass.versusMode = false;
        ChoosePlayers();
    }

    public void VersusModeSelected()
    {
        StaticClass.hardCoreMode = false;
        StaticClass.versusMode = true;
        ChoosePlayers();
    }

    public void TutorialSelected()
    {
        SceneManager.LoadScene("Tutorial");
    }

    /// <summary>
    /// Hides only the first four figures, so figures must hold at least four entries; each figure
    /// reappears when its player joins.
    /// </summary>
    private void ChoosePlayers()
    {
        menuCanvas.SetActive(false);
        coopCanvas.SetActive(false);
        placeholderCanvas.SetActive(true);
        
        for (int i = 0; i < 4; i++)
        {
            figures[i].SetActive(false);
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// GameManager.ShowMenu sets Time.timeScale to 0; resetting it here keeps the loaded scene from
    /// starting frozen.
    /// </summary>
    public void StartGame()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("Labor");
    }
}
