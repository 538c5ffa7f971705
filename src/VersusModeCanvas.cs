using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The versus display: the clock and both teams' money, which GameManager writes to in versus.
/// </summary>
public class VersusModeCanvas : MonoBehaviour
{
    public Text timer;
    public Text teamOneMoneyText;
    public Text teamTwoMoneyText;
    public Image teamOneMoneyImage;
    public Image teamTwoMoneyImage;
}
