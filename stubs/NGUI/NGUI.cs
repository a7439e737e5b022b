// Stand-in for the NGUI UI library (not served by NuGet): labels print their text, tweens move
// their factor over their duration each frame, and UICamera.onClick is what the host calls for a tap.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    string labeltext = string.Empty;

    public string text
    {
        get { return labeltext; }
        set { labeltext = value; Console.WriteLine("label " + name + ": " + value); }
    }
}

public class UIBasicSprite : MonoBehaviour { }

public class UI2DSprite : UIBasicSprite
{
    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();

    public class AnchorPoint
    {
        public int absolute;
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float tweenFactor;
    int direction;

    public void PlayForward() { direction = 1; }
    public void PlayReverse() { direction = -1; }
    public void ResetToBeginning() { tweenFactor = direction < 0 ? 1f : 0f; }

    void Update()
    {
        if (direction == 0) return;
        tweenFactor = Math.Clamp(tweenFactor + direction * Time.deltaTime / Math.Max(duration, 0.0001f), 0f, 1f);
    }
}

public class TweenAlpha : UITweener { }
public class TweenPosition : UITweener { }
public class TweenScale : UITweener { }

public class UICamera : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public static VoidDelegate onClick;

    static Camera camera;
    public static Camera mainCamera { get { return camera ?? (camera = new Camera()); } }
}
