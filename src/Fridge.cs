/*
 * Holds the fridge door renderer, which Glass shows while a glass cools and hides when it is done
 * or leaves.
 */
using UnityEngine;

public class Fridge : MonoBehaviour
{
    public MeshRenderer fridgeDoor;

    private int right = 1;
}
