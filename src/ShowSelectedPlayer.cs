using UnityEngine;

/// <summary>
/// A selection figure: shows one of its character models and records its player's choice.
/// </summary>
public class ShowSelectedPlayer : MonoBehaviour
{
    [SerializeField]
    private GameObject[] models;
    /// <summary>
    /// The figure's player, 0-based.
    /// </summary>
    [SerializeField]
    private int playerIndex;
    private int shown;
    private float nextSwitch;

    /// <summary>
    /// Shows the next or previous model, wrapping. It is called every frame while the stick is
    /// pushed, so it switches at most once each 0.3 s.
    /// </summary>
    public void ShowFigure(bool next)
    {
        if (Time.unscaledTime < nextSwitch)
        {
            return;
        }
        nextSwitch = Time.unscaledTime + 0.3f;
        models[shown].SetActive(false);
        shown = (shown + (next ? 1 : models.Length - 1)) % models.Length;
        models[shown].SetActive(true);
        StaticClass.charactersSelected[playerIndex] = shown;
    }
}
