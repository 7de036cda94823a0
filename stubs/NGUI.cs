// Stand-in for NGUI, the widget kit the panels draw with: only the members the game calls.
// Nothing is drawn here, so the widgets and tweens only keep their state.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
    public int depth;
    public float fillAmount = 1;

    public void MakePixelPerfect()
    {
    }
}

public class UIInput : MonoBehaviour
{
}

// A tween's factor runs from 0 at its beginning to 1 at its end; with no frames drawn, playing
// goes straight to the end it plays towards.
public class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1;
    public float tweenFactor;

    public void PlayForward()
    {
        tweenFactor = 1;
    }

    public void PlayReverse()
    {
        tweenFactor = 0;
    }

    public void ResetToBeginning()
    {
        tweenFactor = 0;
    }
}

public class TweenAlpha : UITweener
{
}

public class TweenPosition : UITweener
{
}

public class TweenScale : UITweener
{
}

public static class NGUITools
{
    // An active copy of the prefab under the parent.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = Object.Instantiate(prefab);
        child.transform.parent = parent.transform;
        child.SetActive(true);
        return child;
    }

    public static void DestroyChildren(Transform transform)
    {
        while (transform.childCount > 0)
            Object.Destroy(transform.GetChild(0).gameObject);
    }
}
