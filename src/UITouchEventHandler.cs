/*
 * Base component with empty virtual handlers for hover, press, click, drag, wheel, zoom and
 * multi-touch, so derived classes override only the events they need.
 */
using UnityEngine;

public class UITouchEventHandler : MonoBehaviour
{
    public virtual void OnHover(bool hover)
    {

    }

    public virtual void OnPress(bool press, Vector2 start)
    {

    }

    public virtual void OnClick()
    {

    }

    public virtual void OnDrag(Vector3 delta, Vector2 current)
    {

    }

    public virtual void OnWheel(float delta)
    {

    }

    public virtual void OnZoom(float value)
    {

    }

    public virtual void OnMulti(bool hover)
    {

    }
}
