using UnityEngine;

/// <summary>
/// Tapping reloads the current level from scratch.
/// </summary>
public class ResetBtn : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnMouseDown()
    {
        // Needs a scene object named "Main Camera" with a MainPole component.
        var main = (MainPole) GameObject.Find("Main Camera").GetComponent("MainPole");
        main.Clear();
    }
}
