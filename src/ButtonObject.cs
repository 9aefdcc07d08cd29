using UnityEngine;

/// <summary>
/// The give-up button shown in flight; its touch gives up the run (IngameUIManager.GiveUp), as the
/// back key does. The open and close clips that follow each state change place it.
/// </summary>
public class ButtonObject : ObjectBase
{
}
