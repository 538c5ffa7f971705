using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating label that shows a money change for a second.
/// </summary>
public class PriceLabel : MonoBehaviour
{
    public void SetAmount(int amount)
    {
        GetComponent<Text>().text = amount < 0 ? amount + "" : "+" + amount;
        Destroy(gameObject, 1f);
    }
}
