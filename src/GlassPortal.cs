/*
 * Pairs two portals that move a released glass to each other. A held glass entering the trigger is
 * stored in glass. Once it is released, Update starts TeleportGlas if neither portal holds a
 * resting glass or is busy. The coroutine keeps this portal busy for one second while the
 * Animator's Teleports flag is on, moving the glass to the partner's x and z halfway through.
 */
using UnityEngine;

public class GlassPortal : MonoBehaviour
{
    [SerializeField]
    private GlassPortal otherPortal;

    private GameObject glass;
    private bool hasGlass;
    private bool inUse;
    
    void Update()
    {
        // inUse is set before the coroutine's first yield, so Update starts only one teleport per
        // glass.
        if (glass != null && glass.transform.parent == null && inUse == false && otherPortal.hasGlass == false &&
            otherPortal.inUse == false)
        {
            StartCoroutine(TeleportGlas());
        }
            
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Glass"))
        {
            if (other.transform.parent != null)
            {
                glass = other.gameObject;
            }
            else
            {
                // A glass with no parent when it enters, such as one just teleported in, only
                // marks hasGlass, so it is not sent back.
                hasGlass = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Exits are ignored while in use, so the glass leaving during its own teleport does not
        // clear the state.
        if (other.CompareTag("Glass") && inUse == false)
        {
            glass = null;
            hasGlass = false;
        }
    }

    System.Collections.IEnumerator TeleportGlas()
    {
        glass.GetComponent<Animator>().SetBool("Teleports", true);
        inUse = true; 
        yield return new WaitForSeconds(0.5f);
        glass.transform.position = new Vector3(otherPortal.transform.position.x, glass.transform.position.y, otherPortal.transform.position.z);
        yield return new WaitForSeconds(0.5f);
        glass.GetComponent<Animator>().SetBool("Teleports", false);
        inUse = false;
        glass = null;

    }
}
