// Stand-in for the NGUI widget kit: the widgets, buttons, grid, typewriter and event delegates that
// src/ and the example use. What a player would see (text, alpha, colour, fill, value) is printed.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    float _alpha = 1f;
    Color _color = Color.white;
    public int width = 100;
    public int height = 100;

    protected void Show(string what, object value) { Engine.Print(gameObject.path + " " + what + " = " + value); }

    public float alpha { get { return _alpha; } set { if (_alpha != value) Show("alpha", value); _alpha = value; } }
    public Color color { get { return _color; } set { if (!_color.Equals(value)) Show("color", value); _color = value; } }
}

public class UISprite : UIWidget
{
    float _fill = 1f;
    public float fillAmount { get { return _fill; } set { if (_fill != value) Show("fill", value.ToString("0.00")); _fill = value; } }
}

public class UILabel : UIWidget
{
    string _text = "";
    public int fontSize = 16;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;
    public string text { get { return _text; } set { if (_text != value) Show("text", "\"" + value + "\""); _text = value; } }
    internal void Retype() { Show("text", "\"" + _text + "\""); }
}

public class UIPanel : MonoBehaviour
{
    float _alpha = 1f;
    public float alpha { get { return _alpha; } set { if (_alpha != value) Engine.Print(gameObject.path + " alpha = " + value); _alpha = value; } }
}

/// <summary>Setting the value (a drag) runs onChange.</summary>
public class UISlider : MonoBehaviour
{
    float _value;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public float value
    {
        get { return _value; }
        set
        {
            if (_value == value) return;
            _value = value;
            Engine.Print(gameObject.path + " value = " + value);
            foreach (EventDelegate d in onChange) d.Execute();
        }
    }
}

public class UIInput : MonoBehaviour
{
    public string value = "";
    public bool isSelected;
}

/// <summary>A click (OnClick) runs onClick.</summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    void OnClick() { foreach (EventDelegate d in onClick) d.Execute(); }
}

/// <summary>Lays its active children out in one column.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellHeight = 100f;
    public void Reposition()
    {
        int i = 0;
        foreach (Transform t in transform.GetComponentsInChildren<Transform>())
            if (t.parent == transform) t.localPosition = new Vector3(0, -cellHeight * i++, 0);
    }
}

/// <summary>Types its label's text again from the start.</summary>
public class TypewriterEffect : MonoBehaviour
{
    public void ResetToBeginning() { GetComponent<UILabel>().Retype(); }
}

/// <summary>A method of a target, called by name.</summary>
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }
    public void Execute() { Engine.Call(target, methodName); }
}
