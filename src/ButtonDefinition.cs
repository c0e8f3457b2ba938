/*
 * Plain value struct grouping a button's placement, anchors, pivot and colors.
 */
using UnityEngine;

public struct ButtonDefinition
{
    public Vector2 position;
    public Vector2 anchorMin;
    public Vector2 anchorMax;
    public Vector2 pivot;
    public Color colorText;
    public Color colorBackground;
}
