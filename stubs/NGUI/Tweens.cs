// A small replacement for NGUI's tweens: each plays from `from` to `to` over `duration` seconds of
// real time (as NGUI's tweens ignore the time scale), applied to its own object.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public float factor;
    bool playing;

    public void PlayForward() { playing = true; }
    public void ResetToBeginning() { factor = 0; playing = false; Apply(0); }

    void Update()
    {
        if (!playing) return;
        factor = Mathf.Clamp01(factor + Host.Step / duration);
        Apply(factor);
        if (factor >= 1) playing = false;
    }

    protected abstract void Apply(float f);
    protected static Vector3 Lerp(Vector3 a, Vector3 b, float f) { return a + (b - a) * f; }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    protected override void Apply(float f) { GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float f) { transform.localPosition = Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1, 1, 1), to = new Vector3(1, 1, 1);
    protected override void Apply(float f) { transform.localScale = Lerp(from, to, f); }
}

/// <summary>Plays the tweens on its target object.</summary>
public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;

    public void Play(bool forward)
    {
        foreach (UITweener t in tweenTarget.GetComponents<UITweener>())
            if (forward) t.PlayForward();
    }
}
