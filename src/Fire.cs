/*
 * Makes a flame flicker by stepping its scale between three sizes every 0.5 seconds. Each
 * coroutine sets its own size, then starts one of the other two at random by name, so a single
 * chain runs from Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fire : MonoBehaviour
{
    void Start()
    {
        StartCoroutine("WaitForMiddle");
    }

    IEnumerator WaitForMin()
    {
        yield return new WaitForSeconds(0.5f);
        transform.localScale = new Vector3(0.35f,0.35f, 0.6f);
        // Random.Range(0f, 2f) truncated to an int is 1 about half the time, so the two other
        // sizes are chosen with roughly equal odds.
        if ((int) Random.Range(0f, 2f) == 1)
        {
            StartCoroutine("WaitForMax");
        }
        else
        {
            StartCoroutine("WaitForMiddle");
        }
    }
    
    IEnumerator WaitForMiddle()
    {
        yield return new WaitForSeconds(0.5f);
        transform.localScale = new Vector3(0.5f, 0.5f, 1);
        if ((int) Random.Range(0f, 2f) == 1)
        {
            StartCoroutine("WaitForMax");
        }
        else
        {
            StartCoroutine("WaitForMin");
        }
    }
    
    IEnumerator WaitForMax()
    {
        yield return new WaitForSeconds(0.5f);
        transform.localScale = new Vector3(0.65f,0.65f, 1.15f);
        if ((int) Random.Range(0f, 2f) == 1)
        {
            StartCoroutine("WaitForMiddle");
        }
        else
        {
            StartCoroutine("WaitForMin");
        }
    }
    
}
