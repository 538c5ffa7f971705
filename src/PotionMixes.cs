using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton: every potion by id, what the fridge and the fire turn each into, and how two
/// potions mix.
/// </summary>
public class PotionMixes : MonoBehaviour
{
    public static PotionMixes instance;
    public PotionData[] potions;
    public Dictionary<PotionData, PotionData> fridgePotions;
    public Dictionary<PotionData, PotionData> firePotions;

    /// <summary>
    /// One material per id: spoiled, green, blue, orange, purple, ice, lava, red, yellow.
    /// </summary>
    [SerializeField]
    private Material[] materials;

    private void Awake()
    {
        instance = this;
        int[] values = { 0, 20, 5, 20, 20, 15, 15, 5, 5 };
        // The fridge turns blue to ice and lava to red; the fire turns ice to blue and red to
        // lava. Every other potion stays as it is.
        int[] fridge = { 0, 1, 5, 3, 4, 5, 7, 7, 8 };
        int[] fire = { 0, 1, 2, 3, 4, 2, 6, 6, 8 };
        potions = new PotionData[values.Length];
        fridgePotions = new Dictionary<PotionData, PotionData>();
        firePotions = new Dictionary<PotionData, PotionData>();
        for (int i = 0; i < potions.Length; i++)
        {
            potions[i] = new PotionData { Id = i, Value = values[i], Color = materials[i] };
        }
        for (int i = 0; i < potions.Length; i++)
        {
            fridgePotions[potions[i]] = potions[fridge[i]];
            firePotions[potions[i]] = potions[fire[i]];
        }
    }

    /// <summary>
    /// Blue and red give purple, blue and yellow green, red and yellow orange, in either order; a
    /// potion with itself stays, anything else spoils.
    /// </summary>
    public PotionData MixPotions(int id1, int id2)
    {
        if (id1 == id2)
        {
            return potions[id1];
        }
        switch (System.Math.Min(id1, id2) * 10 + System.Math.Max(id1, id2))
        {
            case 27:
                return potions[4];
            case 28:
                return potions[1];
            case 78:
                return potions[3];
            default:
                return potions[0];
        }
    }
}
