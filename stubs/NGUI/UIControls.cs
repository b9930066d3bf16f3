// Stand-in for NGUI (UIScrollView, UIInput, UICamera): not NGUI's code; keeps their state only (no input handling, no scrolling).
using UnityEngine;

/// <summary>A scroll view; nothing scrolls here, so resetting its position changes nothing.</summary>
public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }
}

/// <summary>A text input field; keeps its value.</summary>
public class UIInput : MonoBehaviour
{
    private string mValue = "";

    public string value { get { return mValue; } set { mValue = value ?? ""; } }
}

/// <summary>NGUI's event camera component, placed on a camera's object.</summary>
public class UICamera : MonoBehaviour
{
    /// <summary>As in NGUI: the Camera of the first enabled UICamera on an active object, or null when there is none.</summary>
    public static Camera mainCamera
    {
        get
        {
            foreach (GameObject go in EngineHost.AllObjects)
            {
                if (!go.activeInHierarchy) continue;
                UICamera ui = go.GetComponent<UICamera>();
                if (ui != null && ui.enabled) return go.GetComponent<Camera>();
            }
            return null;
        }
    }
}
