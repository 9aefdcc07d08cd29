using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Base of the touch buttons. The click action is set on the button in the scene: a click calls
/// the public method named method, without arguments, on target; a method returning IEnumerator is
/// started as a coroutine on target. Subclasses that override OnClick without calling base skip
/// the action.
/// </summary>
public class UIButton : UITouchEventHandler
{
    public MonoBehaviour target;
    public string method;

    public override void OnClick()
    {
        if (target == null || string.IsNullOrEmpty(method))
            return;

        object result = target.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, null);
        if (result is IEnumerator)
        {
            target.StartCoroutine((IEnumerator)result);
        }
    }
}
