using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Base of the touch buttons. The click action is set on the button in the scene: a click calls
/// the public method named method on target, without arguments or with argument (an enum value's
/// name, the coin shop's product); a method returning IEnumerator is started as a coroutine on
/// target. Subclasses that override OnClick without calling base skip the action.
/// </summary>
public class UIButton : UITouchEventHandler
{
    public MonoBehaviour target;
    public string method;
    public string argument;

    public override void OnClick()
    {
        if (target == null || string.IsNullOrEmpty(method))
            return;

        object result;
        if (string.IsNullOrEmpty(argument))
            result = target.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, null);
        else
        {
            System.Reflection.MethodInfo m = target.GetType().GetMethod(method);
            result = m.Invoke(target, new[] { Enum.Parse(m.GetParameters()[0].ParameterType, argument) });
        }
        if (result is IEnumerator)
        {
            target.StartCoroutine((IEnumerator)result);
        }
    }
}
