/*
 * Holds two Text references, one for the left and one for the right label of a stat row.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelResultsStat : MonoBehaviour {

    public Text labelLeft;
    public Text labelRight;
}
