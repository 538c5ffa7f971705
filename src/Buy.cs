/*
 * Lets a player buy a new glass for 10 money. The player is tracked by collision and the truck by
 * trigger, and only while both are present does Update check the player's Buy button (right mouse
 * also works for player 1). In versus mode, players 2 and 4 pay from the second team's balance.
 * CheckCounter fills the first of three counter slots that has no child, charges through
 * GameManager.SubMoney and spawns a price label; if all three slots are taken, nothing is charged.
 */
using UnityEngine;

public class Buy : MonoBehaviour
{
    public Glass glass;
    public Transform position1;
    public Transform position2;
    public Transform position3;
    
    private Transform triggerPlayer;
    private Transform triggerTruck;

    private float z;

    [SerializeField]
    private GameObject priceLabelPrefab;
    // Update is called once per frame
    void Update()
    {
        if (triggerPlayer != null && triggerTruck != null)
        {
            // The button name is "Buy" plus the 1-based player number, for example Buy3 for player
            // 3.
            if (Input.GetButtonUp("Buy"+triggerPlayer.GetComponent<Player>().playerNumber) || (triggerPlayer.GetComponent<Player>().playerNumber == 1 && Input.GetMouseButtonUp(1)))
            {
                int money = GameManager.instance.GetMoney();
                if (StaticClass.versusMode)
                {
                    if(triggerPlayer.GetComponent<Player>().playerNumber == 2 || triggerPlayer.GetComponent<Player>().playerNumber == 4)
                    {
                        money = GameManager.instance.GetVersusMoney();
                    }
                }
                // Example: a balance of 10 passes (10 - 10 = 0), while a balance of 9 does not.
                if (money - 10 >= 0)
                    CheckCounter();
            }
        }
    }

    private void CheckCounter()
    {
        Transform glassTransform;
        if (position1.childCount == 0)
        {
            // Instantiating with a parent places the glass in the slot, and setting localPosition
            // to zero snaps it to the slot's origin.
            glassTransform = Instantiate(glass, Vector3.zero, Quaternion.Euler(-90,0,0), position1).transform;
            glassTransform.localPosition = Vector3.zero;
        }
        else if (position2.childCount == 0)
        {
            glassTransform = Instantiate(glass, Vector3.zero, Quaternion.Euler(-90,0,0), position2).transform;
            glassTransform.localPosition = Vector3.zero;
        }
        else if (position3.childCount == 0)
        {
            glassTransform = Instantiate(glass, Vector3.zero, Quaternion.Euler(-90,0,0), position3).transform;
            glassTransform.localPosition = Vector3.zero;
        } else {
            return;
        }
        // The versus flag decides which balance SubMoney deducts from; it repeats the team test
        // that Update used to read the balance.
        bool versus = false;
        if (StaticClass.versusMode)
        {
            if(triggerPlayer.GetComponent<Player>().playerNumber == 2 || triggerPlayer.GetComponent<Player>().playerNumber == 4)
            {
                versus = true;
            }
        }
        GameManager.instance.SubMoney(10, versus);
        // Shows -10 on a label 0.7 units above the new glass.
        Instantiate(priceLabelPrefab, glassTransform.position + new Vector3(0, 0.7f, 0), priceLabelPrefab.transform.rotation).GetComponent<PriceLabel>().SetAmount(-10);
    }
        
    /// <summary>
    /// Only the latest player to touch is remembered, and any player leaving clears it, even if
    /// another player is still in contact.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            triggerPlayer = other.transform;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Truck")
        {
            triggerTruck = other.transform;
        }
    }

    private void OnCollisionExit(Collision other)
    {
        if (other.gameObject.tag == "Player")
        {
            triggerPlayer = null;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Truck")
        {
            triggerTruck = null;
        }
    }
}
