using UnityEngine;

/// <summary>
/// A square of the board: its state, its target and whether the current drag covers it.
/// </summary>
public class KvodratSCR : MonoBehaviour
{
    public bool NeedOn;
    public bool IsOn;
    public bool selected;
}
