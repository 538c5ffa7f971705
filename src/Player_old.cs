using UnityEngine;

public class Player_old : MonoBehaviour
{
    public GameObject pauseMenu;
    public GameObject ground;

    void Update()
    {
        if (Input.GetKeyDown("escape"))
        {
            Time.timeScale = 0;
            pauseMenu.SetActive(true);
        }

        // While paused, timeScale 0 makes deltaTime zero, which halts turning and moving. At full
        // tilt this gives 150 degrees per second.
        float turn = Input.GetAxis("Horizontal") * Time.deltaTime * 150;
        // At full tilt this gives 3 units per second.
        float move = Input.GetAxis("Vertical") * Time.deltaTime * 3;

        transform.Rotate(0, turn, 0);
        transform.Translate(0, 0, move);
    }

    public void resume()
    {
        Time.timeScale = 1;
    }
}
