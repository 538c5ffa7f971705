/*
 * Models a potion glass. It picks a random starting potion, tracks which stations (fridge, fire,
 * robot, robot fire, bin) and which other glass it overlaps, and acts when its parent is cleared.
 * Released over a station, it snaps onto the station, turns off its collider and starts
 * TransformTimer, which after 4 or 6 seconds maps the potion through PotionMixes' fire or fridge
 * table. Released elsewhere, it either rests on a counter or portal surface or breaks. Leaving a
 * station's trigger stops the timer. Each glass registers with GameManager for its lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Glass : MonoBehaviour
{
    public GameObject potion_full;
    public GameObject potion_half;
    public GameObject splitPotion;
    /// <summary>
    /// Set when another glass's trigger is entered, and cleared on exit or by TakePotion.
    /// </summary>
    public Glass otherGlass;
    
    public PotionData potionData;
    public int filling = 1;

    /// <summary>
    /// Number of the Player the glass was last parented under; it stays 1 until a Player holds it.
    /// </summary>
    public int lastPlayerNumber = 1;
    
    [SerializeField]
    private AudioSource fridgeSound;
    [SerializeField]
    private AudioSource cookingSound;
    [SerializeField]
    private AudioSource binSound;
    [SerializeField]
    private AudioSource breakSound;
    [SerializeField]
    private AudioSource timerSound;

    /// <summary>
    /// True while inside a bin trigger; Update discards the glass only once this is true and the
    /// glass has no parent.
    /// </summary>
    private bool bin = false;
    /// <summary>
    /// Station references are set on trigger enter and cleared on exit; OnTransformParentChanged
    /// checks them in the order fridge, fire, robot, robot fire.
    /// </summary>
    private Transform fridge;
    private Transform fire;
    private Transform robot;
    private Transform robotFire;
    void Start()
    {
        // Random.Range with int arguments excludes the maximum, so the values are 0 to 2, and each
        // maps to one index into PotionMixes.instance.potions.
        int randomPotion = Random.Range(0, 3);
        int potionId = 0;
        switch (randomPotion)
        {
            case 0: 
                potionId = 7;
                break;
            case 1:
                potionId = 8;
                break;
            case 2:
                potionId = 2;
                break;
        }
        potionData = PotionMixes.instance.potions[potionId];
        
        UpdateColor();
    }

    void Update()
    {
        // A glass held inside the bin stays until its parent is cleared; it is then destroyed 0.5
        // seconds later.
        if (bin && transform.parent == null)
        {
            Destroy(gameObject, 0.5f);
            binSound.Play();
            // Once is enough: the glass is already on its way out.
            bin = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Glass")
        {
            otherGlass = other.GetComponent<Glass>();
        }
        if(other.CompareTag("Bin"))
        {
            bin = true;
        }

        if (other.CompareTag("Fridge"))
        {
            fridge = other.transform;
        }
        if (other.CompareTag("Fire"))
        {
            fire = other.transform;
        }
        if (other.CompareTag("Robot"))
        {
            robot = other.transform;
        }
        if (other.CompareTag("RobotFire"))
        {
            robotFire = other.transform;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        
        if(other.CompareTag("Glass"))
        {
            otherGlass = null;
        }
        if(other.CompareTag("Bin"))
        {
            bin = false;
        }
        if (other.CompareTag("Fridge"))
        {
            // Leaving the fridge turns the collider back on, hides the door and stops the timer.
            // StopCoroutine by name works because Transformator starts the coroutine with the same
            // string.
            GetComponent<Collider>().enabled = true;
            fridge.GetComponent<Fridge>().fridgeDoor.enabled = false;
            fridge = null;
            StopCoroutine("TransformTimer");
        }
        if (other.CompareTag("Fire"))
        {
            fire = null;
            StopCoroutine("TransformTimer");
        }
        if (other.CompareTag("Robot"))
        {
            robot = null;
            StopCoroutine("TransformTimer");
        }
        if (other.CompareTag("RobotFire"))
        {
            robotFire = null;
            StopCoroutine("TransformTimer");
        }
    }

    public void TakePotion(PotionData potionData)
    {
        // The result replaces this glass's potion; only the Id of the incoming potion is used.
        this.potionData = PotionMixes.instance.MixPotions(this.potionData.Id, potionData.Id);
        UpdateColor();
        otherGlass = null;
    }

    /// <summary>
    /// Both the full and half fill meshes take the current potion's material.
    /// </summary>
    private void UpdateColor()
    {
        potion_full.GetComponent<Renderer>().material = potionData.Color;
        potion_half.GetComponent<Renderer>().material = potionData.Color;
    }
    
    /// <summary>
    /// Runs on every parent change. Only a release (null parent) triggers the station logic, and
    /// the first station that matches wins if several overlap. Transformator's re-parenting calls
    /// this again with a non-null parent, so that second call only reaches the player check at the
    /// end.
    /// </summary>
    private void OnTransformParentChanged()
    {
        if(transform.parent == null)
        {
            if (fridge != null)
            {
                fridgeSound.Play();
                // The glass is placed 0.3 units below the fridge's origin, and the door renderer
                // is shown while it cools.
                Vector3 pos = new Vector3(fridge.position.x, fridge.position.y - 0.3f, fridge.position.z);
                fridge.GetComponent<Fridge>().fridgeDoor.enabled = true;
                Transformator(fridge, pos, "fridge");
            }
            else if (fire != null)
            {
                // The glass is placed 1.05 units above the fire's origin.
                Vector3 pos = new Vector3(fire.position.x, fire.position.y + 1.05f, fire.position.z);
                cookingSound.Play();
                Transformator(fire, pos, "fire");
            }
            else if (robot != null)
            { 
                // Robot stations offset the glass along z: 1 unit toward negative z here, and 1
                // unit toward positive z for the robot fire.
                Vector3 pos = new Vector3(robot.position.x, robot.position.y, robot.position.z - 1f);
                Transformator(robot, pos, "robot_fridge");
            }
            else if (robotFire != null)
            { 
                Vector3 pos = new Vector3(robotFire.position.x, robotFire.position.y, robotFire.position.z + 1f);
                Transformator(robotFire, pos, "robot_fire");
            }
            else
            {
                RaycastHit hit;
                if (Physics.Raycast(transform.position, Vector3.down, out hit))
                {
                    // The substring "ounter" matches both "Counter" and "counter" in the hit
                    // object's name; portals are recognised by tag.
                    if (hit.transform.gameObject.name.Contains("ounter") || hit.transform.gameObject.CompareTag("GlassPortal"))
                    {
                        // Rests the glass on the hit surface: half the child mesh's height times
                        // this object's scale, minus 0.01. Example: a mesh height of 1 and a scale
                        // of 0.4 put the centre 0.19 above the hit point.
                        transform.position = new Vector3(transform.position.x,
                            hit.point.y + GetComponentInChildren<MeshFilter>().mesh.bounds.size.y / 2 *
                            transform.localScale.y - 0.01f, transform.position.z);
                    }
                    else
                    {
                        // Any other surface breaks the glass: it hides the glass renderer, shows
                        // the spilled potion in the potion's material, plays the break sound and
                        // destroys the object after 2 seconds.
                        GetComponentInChildren<Renderer>().enabled = false;
                        splitPotion.GetComponent<Renderer>().material = potionData.Color;
                        splitPotion.SetActive(true);
                        splitPotion.GetComponent<ParticleSystemRenderer>().material = potionData.Color;
                        potion_full.SetActive(false);
                        potion_half.SetActive(false);
                        
                        transform.position = hit.point;
                        breakSound.Play();
                        Destroy(gameObject, 2f);
                    }
                }
                else
                {
                    // With nothing below the glass, it stays where it was released, and a debug
                    // ray is drawn in the Scene view.
                    Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.down) * 1000, Color.white);
                }
            }
        }
        // Records the owning player whenever the new parent chain contains a Player.
        if (transform.GetComponentInParent<Player>() != null)
        {
            lastPlayerNumber = transform.parent.GetComponentInParent<Player>().playerNumber;
        }
    }

    /// <summary>
    /// The collider stays off until TransformTimer finishes, or until a fridge exit turns it back
    /// on.
    /// </summary>
    void Transformator(Transform station, Vector3 newPosition, string type)
    {   
        transform.position = newPosition;
        transform.parent = station;
        GetComponent<Collider>().enabled = false;
        StartCoroutine("TransformTimer", type);
    }
        
    /// <summary>
    /// The type is matched exactly first: "fridge" waits 4 seconds, "fire" waits 6 seconds, and
    /// both robot types wait 4. Contains("fire") then sends both "fire" and "robot_fire" to the
    /// fire table.
    /// </summary>
    IEnumerator TransformTimer(string type)
    {
        if (type.Equals("fridge"))
        {
            yield return new WaitForSeconds(4);
            fridge.GetComponent<Fridge>().fridgeDoor.enabled = false;
        }
        else if (type.Equals("fire"))
        {
            yield return new WaitForSeconds(6);
            timerSound.Play();
        }
        else
        {
            yield return new WaitForSeconds(4);
        }

        GetComponent<Collider>().enabled = true;
        if (type.Contains("fire"))
        {
            // Indexed by the current PotionData, so the table must hold an entry for every potion
            // a glass can reach a station with.
            potionData = PotionMixes.instance.firePotions[potionData];
        } else {
            potionData = PotionMixes.instance.fridgePotions[potionData];
        }
        UpdateColor();
        // Stops the first AudioSource component on this object.
        GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// Registering in Awake and unregistering in OnDestroy keeps GameManager's set equal to the
    /// glasses that exist.
    /// </summary>
    private void Awake()
    {
        GameManager.instance.AddGlass(this);
    }

    private void OnDestroy()
    {
        GameManager.instance.RemoveGlass(this);
    }
}
