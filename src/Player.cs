/*
 * Drives one player each frame: escape pauses, the axes ending in its number turn and move it, and
 * its Select button (or the left mouse button for player 1) takes, fills or lets go of a glass.
 * Trigger messages track the glass in reach, and the held glass is the one among its children.
 * Pausing sets timeScale to 0, which stops movement through deltaTime until resume sets it back to
 * 1.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public int playerNumber = 1;
    public GameObject pauseMenu;
    public GameObject ground;

    private Glass glassInReach;

    void Update()
    {
        if (Input.GetKeyDown("escape"))
        {
            Time.timeScale = 0;
            pauseMenu.SetActive(true);
        }

        // At axis 1 and a 0.02 s frame this gives a 3° turn and 0.06 forward; both are 0 while
        // paused.
        float turn = Input.GetAxis("Horizontal" + playerNumber) * Time.deltaTime * 150;
        float move = Input.GetAxis("Vertical" + playerNumber) * Time.deltaTime * 3;

        transform.Rotate(0, turn, 0);
        transform.Translate(0, 0, move);

        // Player 1 can also use the left mouse button, as in the menu.
        if (Input.GetButtonUp("Select" + playerNumber) || (playerNumber == 1 && Input.GetMouseButtonUp(0)))
        {
            Glass heldGlass = GetComponentInChildren<Glass>();
            if (heldGlass == null)
            {
                // Glass turns its collider off while it changes, so it can't be taken then.
                if (glassInReach != null && glassInReach.GetComponent<Collider>().enabled)
                {
                    glassInReach.transform.parent = transform;
                    // 0.5 up and 0.6 ahead in its facing, so from y 1 the glass rides at 1.5.
                    glassInReach.transform.position = transform.position + transform.TransformDirection(new Vector3(0, 0.5f, 0.6f));
                }
            }
            else if (heldGlass.otherGlass != null)
            {
                heldGlass.TakePotion(heldGlass.otherGlass.potionData);
            }
            else
            {
                // Glass decides what happens to a glass that is let go.
                heldGlass.transform.parent = null;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Glass"))
        {
            glassInReach = other.GetComponent<Glass>();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // A glass leaving that is not the tracked one leaves glassInReach as it is.
        if (other.CompareTag("Glass") && other.GetComponent<Glass>() == glassInReach)
        {
            glassInReach = null;
        }
    }

    public void resume()
    {
        Time.timeScale = 1;
    }
}
