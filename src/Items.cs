/*
 * A plain price and icon pair, not a component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Items
{
    public int Price;
    public RawImage Icon;
}
