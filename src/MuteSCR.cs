using UnityEngine;

/// <summary>
/// Sound toggle; MainPole reads mute before playing any clip.
/// </summary>
public class MuteSCR : MonoBehaviour
{
    public bool mute;

    public Sprite SoundOn;
    public Sprite SoundOff;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        var render = (SpriteRenderer) GetComponent(typeof (SpriteRenderer));
        // The sprite is reset every frame to match the current flag.
        render.sprite = mute ? SoundOff : SoundOn;
    }

    void OnMouseDown()
    {
        mute = !mute;
    }
}
