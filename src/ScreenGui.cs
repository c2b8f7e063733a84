/*
 * Base for screens tracked in ScreenManager.Instance.activeScreens: Show adds the screen and
 * activates it, Hide reverses both. Awake reads the depth from a UILabel on the same object.
 */
using UnityEngine;

public class ScreenGui : MonoBehaviour {

    int depth;

    public virtual void Awake()
    {
        depth = this.gameObject.GetComponent<UILabel>().depth;
    }

    public virtual void Show()
    {
        ScreenManager.Instance.activeScreens.Add(this);
        this.gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        ScreenManager.Instance.activeScreens.Remove(this);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// True only when no active screen has a greater depth.
    /// </summary>
    public bool IsTopScreen()
    {
        if (ScreenManager.Instance.activeScreens.Count > 0)
        {
            foreach (ScreenGui screen in ScreenManager.Instance.activeScreens)
            {
                if (screen.GetDepth() > depth)
                    return false;
            }
        }
        return true;
    }

    public int GetDepth()
    {
        return depth;
    }
}
