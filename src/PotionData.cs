using UnityEngine;

/// <summary>
/// One kind of potion: its place in PotionMixes.potions, its sale value and its colour.
/// </summary>
public class PotionData
{
    public int Id;
    public int Value;
    public Material Color;
}
