using UnityEngine;

/// <summary>
/// Sales counter: a glass let go on it is sold for its potion's value. Its object's name holds
/// "Counter", so the glass rests on it.
/// </summary>
public class Sell : MonoBehaviour
{
    [SerializeField]
    private GameObject priceLabelPrefab;

    private Glass glass;

    void Update()
    {
        // Like GlassPortal, a glass that arrives held waits until it is let go.
        if (glass != null && glass.transform.parent == null)
        {
            int value = glass.potionData.Value;
            // In versus, glasses last held by players 2 and 4 earn for the second team.
            bool versus = StaticClass.versusMode && (glass.lastPlayerNumber == 2 || glass.lastPlayerNumber == 4);
            GameManager.instance.AddMoney(value, versus);
            Instantiate(priceLabelPrefab, glass.transform.position + new Vector3(0, 0.7f, 0), priceLabelPrefab.transform.rotation).GetComponent<PriceLabel>().SetAmount(value);
            Destroy(glass.gameObject);
            glass = null;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Glass"))
        {
            glass = other.GetComponent<Glass>();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Glass"))
        {
            glass = null;
        }
    }
}
