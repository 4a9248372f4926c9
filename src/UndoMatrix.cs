using UnityEngine;

/// <summary>
/// Holds the grid saved for one operation, indexed [column, row].
/// </summary>
public class UndoMatrix
{
    public bool[,] UMatrix;

    void Start()
    {
    }

    void Update()
    {
    }
}
