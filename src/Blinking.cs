/*
 * Alternates two spheres between the yellow and white materials every 0.3 seconds for as long as
 * the object runs. Change1 and Change2 each wait, swap the materials, then start the other by
 * name, so one chain of coroutines runs after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blinking : MonoBehaviour
{
    public GameObject sphere1;
    public GameObject sphere2;
    public Material yellow;
    public Material white;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("Change1");
    }
    IEnumerator Change1(){
        yield return new WaitForSeconds(0.3f);
        sphere1.GetComponent<Renderer>().material = white;
        sphere2.GetComponent<Renderer>().material = yellow;
        StartCoroutine("Change2");
    }
    IEnumerator Change2(){
        yield return new WaitForSeconds(0.3f);
        sphere1.GetComponent<Renderer>().material = yellow;
        sphere2.GetComponent<Renderer>().material = white;
        StartCoroutine("Change1");
    }
}
