using UnityEngine;

/// <summary>
/// Tapping steps back one operation.
/// </summary>
public class UndoBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown()
    {
        // Needs a scene object named "Main Camera" holding MainPole.
        var main = (MainPole)GameObject.Find("Main Camera").GetComponent("MainPole");
        main.Undo();
    }
}
