using UnityEngine;

/// <summary>
/// An operation marker: its mode, and whether it is the operation the next drag applies.
/// </summary>
public class DUeScr : MonoBehaviour
{
    public enum SelectType
    {
        add,
        sub,
        xor
    };

    public SelectType CurrentMode;
    public bool Active;
}
