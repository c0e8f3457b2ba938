/*
 * Declares a MonoBehaviour component with no fields or methods of its own.
 */
using UnityEngine.UI;
using UnityEngine;

public class PanelLevelNode : MonoBehaviour
{
}
