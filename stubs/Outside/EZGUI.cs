// Stand-in for EZ GUI / SpriteManager 2 (PackedSprite, SpriteText, UVAnimation, UIButton): nothing is drawn; a sprite keeps its
// current animation and visibility, a text its text and colour, a button its state and its click.
using System.Collections.Generic;
using UnityEngine;

public class UVAnimation
{
    public string name;
    public int frameCount = 1;
    public float framerate = 15;
    public float GetLength() => frameCount / framerate;
}

public class PackedSprite : MonoBehaviour
{
    /// <summary>The animations this sprite has, in order, as the sprite's inspector lists them.</summary>
    public List<UVAnimation> animations = new List<UVAnimation>();
    UVAnimation current;
    public bool hidden;
    public Color color = Color.white;
    public UVAnimation GetCurAnim() => current;
    public void DoAnim(int index) => current = index >= 0 && index < animations.Count ? animations[index] : null;
    public void DoAnim(string name) => current = animations.Find(a => a.name == name);
    public void PlayAnim(string name) => DoAnim(name);
    public void PlayAnim(int index) => DoAnim(index);
    public void StopAnim() => current = null;
    public void Hide(bool hide) => hidden = hide;
    public bool IsHidden() => hidden;
    public void SetColor(Color c) => color = c;
}

public class SpriteText : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public Color Color { get => color; set => color = value; }
    public string Text { get => text; set => text = value; }
    public void SetColor(Color c) => color = c;
    public bool hidden;
    public void Hide(bool hide) => hidden = hide;
}

public enum UIButtonState { NORMAL, OVER, ACTIVE, DISABLED }

/// <summary>An EZ GUI button: it keeps its control state, which the pointer over its collider sets, and a click on it
/// calls the method the scene names on the script the scene gives it.</summary>
public class UIButton : MonoBehaviour
{
    public UIButtonState controlState = UIButtonState.NORMAL;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    void OnMouseEnter() => controlState = UIButtonState.OVER;
    void OnMouseExit() => controlState = UIButtonState.NORMAL;
    void OnMouseUpAsButton() { if (scriptWithMethodToInvoke && methodToInvoke != "") Messages.Call(scriptWithMethodToInvoke, methodToInvoke); }
}
