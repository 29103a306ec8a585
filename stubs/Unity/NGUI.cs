// Stand-in for NGUI (the UI asset): widgets keep their state, tweeners jump to their end value, NGUIEvents does what NGUI's camera does on a click or press.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class UIWidget : MonoBehaviour
{
    public partial class AnchorPoint
    {
        public float relative;
        public float absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = absolute;
        }
    }

    public Color color = Color.white;
    public AnchorPoint leftAnchor = new AnchorPoint();

    /// <summary>
    /// Empty in this stub, so anchors such as leftAnchor never move or resize the widget. NGUI
    /// repositions the widget from its anchors here.
    /// </summary>
    public void UpdateAnchors()
    {
    }
}

public partial class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

public partial class UISprite : UIWidget
{
    public string spriteName = "";
}

public partial class UIPanel : MonoBehaviour
{
    Vector2 viewSize = new Vector2(1280f, 720f);

    public Vector2 GetViewSize()
    {
        // A fixed 1280 by 720 is returned whatever the panel's clipping or the screen size. NGUI
        // derives the size from the panel's clip region or the screen.
        return viewSize;
    }
}

public partial class UIInput : MonoBehaviour
{
    public string value = "";
}

public partial class UIToggle : MonoBehaviour
{
    public bool value;
}

public partial class UISlider : MonoBehaviour
{
    float sliderValue;

    public float value
    {
        get { return sliderValue; }
        set { sliderValue = Mathf.Clamp01(value); }
    }
}

public partial class UIScrollBar : UISlider
{
}

public partial class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool Execute()
    {
        return target && Engine.Call(target, methodName, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            d.Execute();
        }
    }
}

public partial class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public abstract partial class UITweener : MonoBehaviour
{
    protected abstract void Sample(float factor);

    public void ResetToBeginning()
    {
        Sample(0f);
    }

    public void PlayForward()
    {
        Sample(1f);
        enabled = false;
    }
}

public partial class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public partial class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
    }
}

public static partial class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.name = prefab.name;
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}

public static partial class NGUIEvents
{
    public static void Click(GameObject go)
    {
        UIButton[] buttons = go.GetComponents<UIButton>();
        if (!go.activeInHierarchy || buttons.Any(b => !b.isEnabled))
        {
            return;
        }
        Engine.Send(go, "OnClick", null);
        foreach (UIButton b in buttons)
        {
            EventDelegate.Execute(b.onClick);
        }
    }

    public static void Press(GameObject go, bool down)
    {
        if (go.activeInHierarchy)
        {
            Engine.Send(go, "OnPress", down);
        }
    }
}
