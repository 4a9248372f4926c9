/*
 * Lists the operations a drag can apply, plus none once they are used up.
 */
using UnityEngine;

public enum SelectMode
{
    none,
    add,
    sub,
    xor};
