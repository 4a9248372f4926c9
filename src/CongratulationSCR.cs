using UnityEngine;

/// <summary>
/// Tapping the win banner hides it and loads the level that CheckFinish saved.
/// </summary>
public class CongratulationSCR : MonoBehaviour
{
    void OnMouseDown()
    {
        var render = (SpriteRenderer) GetComponent(typeof(SpriteRenderer));
        render.enabled = false;
        var box = (BoxCollider2D) GetComponent(typeof(BoxCollider2D));
        box.enabled = false;

        // Needs a scene object named "Main Camera" with a MainPole component.
        var main = (MainPole) GameObject.Find("Main Camera").GetComponent("MainPole");
        main.Clear();
    }
}
