/*
 * Holds the level's money, timer and glass registry in a scene singleton reached through instance.
 * Start spawns the extra players and, in versus mode, switches the displays to the versus canvas
 * and enables the second fire and fridge. Update counts down from 240 seconds and then loads Win,
 * Lose or VersusResult; outside versus mode it loads Lose early when money and glasses run low.
 * AddMoney and SubMoney show running +/- totals for 2 seconds before NormalMoneyDisplay restores
 * the balance. Glasses register in Awake and leave in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public int level = 1;
    public int money = 100;
    public Text moneyInfo;
    private Text versusMoneyInfo;
    /// <summary>
    /// Second team's balance; callers use it only in versus mode, for players 2 and 4.
    /// </summary>
    private int versusMoney = 100;
    /// <summary>
    /// Seconds left in the round; 240 is shown as 4:00.
    /// </summary>
    private float timeLeft = 240;
    public Image moneyImage;
    private Image versusMoneyImage;
    public Sprite moneyAdd, moneySub, moneyNormal;
    [SerializeField]
    private GameObject pauseMenu;
    [SerializeField]
    private GameObject info;
    [SerializeField]
    private GameObject versusModeInfoCanvas;
    public Text time;
    [SerializeField]
    private Transform playerPrefab;
    [SerializeField]
    private Transform[] spawnPositions;
    [SerializeField]
    private Transform versusFridge;
    [SerializeField]
    private Transform versusFire;

    /// <summary>
    /// Running totals of the current burst of changes, shown instead of the balance and zeroed by
    /// NormalMoneyDisplay.
    /// </summary>
    private float positiveCountAmount;
    private float negativeCountAmount;
    private float versusPositiveCountAmount;
    private float versusNegativeCountAmount;

    /// <summary>
    /// Live glasses, kept current by each Glass's Awake and OnDestroy; Update uses it for the early
    /// loss check.
    /// </summary>
    private HashSet<Glass> glasses;


    private void Start()
    {
        moneyInfo.text = money + "";

        // Player 1 is already in the scene; player i spawns at spawnPositions[i-2], so three spawn
        // points are needed for four players.
        for (int i = 2; i <= StaticClass.playersSelected; i++)
        {
            var player = Instantiate(playerPrefab, spawnPositions[i-2].position, Quaternion.identity);
            player.GetComponent<Player>().playerNumber = i;
        }

        if (StaticClass.versusMode)
        {
            info.SetActive(false);
            versusModeInfoCanvas.SetActive(true);
            // In versus mode, the inspector-set displays are replaced by the versus canvas's
            // widgets, so all later money and timer updates go there.
            time = versusModeInfoCanvas.GetComponent<VersusModeCanvas>().timer;
            moneyInfo = versusModeInfoCanvas.GetComponent<VersusModeCanvas>().teamOneMoneyText;
            versusMoneyInfo = versusModeInfoCanvas.GetComponent<VersusModeCanvas>().teamTwoMoneyText;
            moneyImage = versusModeInfoCanvas.GetComponent<VersusModeCanvas>().teamOneMoneyImage;
            versusMoneyImage = versusModeInfoCanvas.GetComponent<VersusModeCanvas>().teamTwoMoneyImage;
            versusFire.gameObject.SetActive(true);
            versusFridge.gameObject.SetActive(true);
        }

        glasses = new HashSet<Glass>();
    }

    // Update is called once per frame
    void Update()
    {
        // Example: money 5, one glass worth 15 gives 5 < 10, 1 < 2 and 15 < 20, so Lose loads with
        // amount 5.
        if (money < 10 && glasses.Count < 2 && !StaticClass.versusMode && GlassesValue() < 20)
        {
            StaticClass.amount = money;
            SceneManager.LoadScene("Lose");
        }
            
        // Time.deltaTime is 0 while ShowMenu has timeScale at 0, so the countdown stops during
        // pause.
        timeLeft -= Time.deltaTime;

        if (timeLeft <= 0)
        {
            if (StaticClass.versusMode)
            {
                // Index 0 stores team one's balance and index 1 stores the versus balance, for the
                // result scene.
                StaticClass.versusMoneyAmounts[0] = money;
                StaticClass.versusMoneyAmounts[1] = versusMoney;
                SceneManager.LoadScene("VersusResult");
                return;
            }
                
            StaticClass.amount = money;
            // A round outside versus mode is won only with a final balance of at least 150.
            if (money >= 150)
            {
                SceneManager.LoadScene("Win");
            }
            else
            {
                SceneManager.LoadScene("Lose");
            }
        }

        // Example: timeLeft 125.7 gives minutes 2 and seconds 5, displayed as 2:05.
        int minutes = (int) (timeLeft / 60);
        int seconds = (int) (timeLeft % 60);
        
        if (seconds < 10)
            time.text = minutes + ":0" + seconds;
        else 
            time.text = minutes + ":" + seconds;
        
        // Escape opens the pause menu with player number 0.
        if (Input.GetKeyDown("escape"))
        {
            ShowMenu(0);
        }
    } 
    
    public int GetMoney()
    {
        return money;
    }
    public int GetVersusMoney()
    {
        return versusMoney;
    }

    /// <summary>
    /// Repeated changes add up in the display: two AddMoney(10) calls show +10 and then +20. Each
    /// call starts its own 2-second NormalMoneyDisplay, and whichever finishes first zeroes the
    /// totals and shows the balance.
    /// </summary>
    public void AddMoney(int amount, bool versus = false)
    {
        if (versus)
        {
            versusPositiveCountAmount += amount;
            versusMoneyInfo.text = "+" + versusPositiveCountAmount;
            versusMoneyImage.sprite = moneyAdd;
            versusMoney += amount;
        }
        else
        {
            positiveCountAmount += amount;
            moneyInfo.text = "+" + positiveCountAmount;
            moneyImage.sprite = moneyAdd;
            money += amount;
        }

        StartCoroutine(NormalMoneyDisplay(versus));
    }

    /// <summary>
    /// Mirrors AddMoney, but shows a minus total and subtracts. The balance can go below zero here;
    /// Buy checks the balance before calling.
    /// </summary>
    public void SubMoney(int amount, bool versus = false)
    {
        if (versus)
        {
            versusNegativeCountAmount += amount;
            versusMoneyInfo.text = "-" + versusNegativeCountAmount;
            versusMoneyImage.sprite = moneySub;
            versusMoney -= amount;
        }
        else
        {
            negativeCountAmount += amount;
            moneyInfo.text = "-" + negativeCountAmount;
            moneyImage.sprite = moneySub;
            money -= amount;
        }

        StartCoroutine(NormalMoneyDisplay(versus));
    }

    /// <summary>
    /// Freezes game time, swaps the info panel for the pause menu and tells PauseMenu which player
    /// opened it.
    /// </summary>
    public void ShowMenu(int playerNumber)
    {
        Time.timeScale = 0f;
        info.SetActive(false);
        pauseMenu.SetActive(true);
        pauseMenu.GetComponent<PauseMenu>().CalledFromPlayer(playerNumber);
    }

    /// <summary>
    /// The balance is read after the 2-second wait, so the display shows the value at that moment
    /// rather than when the change was made.
    /// </summary>
    private IEnumerator NormalMoneyDisplay(bool versus = false)
    {
        yield return new WaitForSeconds(2f);

        Image image = moneyImage;
        Text text = moneyInfo;
        int amount = money;
        
        if (versus)
        {
            image = versusMoneyImage;
            text = versusMoneyInfo;
            amount = versusMoney;
            versusPositiveCountAmount = 0;
            versusNegativeCountAmount = 0;
        }
        else
        {
            positiveCountAmount = 0;
            negativeCountAmount = 0;
        }
        image.sprite = moneyNormal;
        text.text = amount + "";
    }

    /// <summary>
    /// The first instance to wake becomes instance, and any later GameManager destroys its own
    /// GameObject.
    /// </summary>
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            if (instance != this)
            {
                Destroy(gameObject);
            }
        }
    }

    public void AddGlass(Glass glass)
    {
        glasses.Add(glass);
    }

    public void RemoveGlass(Glass glass)
    {
        glasses.Remove(glass);
    }

    /// <summary>
    /// Sums the Value of the potion in every registered glass.
    /// </summary>
    private int GlassesValue()
    {
        int value = 0;
        foreach (var glass in glasses)
        {
            value += glass.potionData.Value;
        }

        return value;
    }
}
