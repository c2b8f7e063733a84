// Stand-in for NGUI's tweens. Each keeps how far it has played, 0 at its beginning and 1 at its
// end; as nothing is drawn, playing takes no time.
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public float tweenFactor;

    public void PlayForward() => tweenFactor = 1f;
    public void PlayReverse() => tweenFactor = 0f;
    public void ResetToBeginning() => tweenFactor = 0f;
}

public class TweenScale : UITweener
{
}

public class TweenAlpha : UITweener
{
}

public class TweenTransform : UITweener
{
}
