/*
 * Colours a character's cloth and buttons by player. When a Player component exists up the
 * hierarchy, its 1-based playerNumber becomes a 0-based index; otherwise the serialized
 * playerNumber is used as the index. That index picks one material from each array.
 */
using UnityEngine;

public class Einstein : MonoBehaviour
{
    [SerializeField]
    private Material[] clothMaterials;
    [SerializeField]
    private Renderer cloth;

    [SerializeField]
    private Material[] innerButtonMaterials;

    [SerializeField]
    private Material[] outerButtonMaterials;

    [SerializeField]
    private Renderer buttons;
    
    [SerializeField]
    private int playerNumber;

    // Start is called before the first frame update
    void Start()
    {
        if (GetComponentInParent<Player>() != null)
        {
            playerNumber = GetComponentInParent<Player>().playerNumber-1;
        }
        cloth.material = clothMaterials[playerNumber];
        // The buttons renderer gets the outer material in slot 0 and the inner material in slot 1.
        buttons.materials = new[] { outerButtonMaterials[playerNumber], innerButtonMaterials[playerNumber]};
    }
}
