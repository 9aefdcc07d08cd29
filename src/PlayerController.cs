/*
 * Each frame, pressing Space tells the PlayerObject singleton to shoot a missile.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private void Update()
    {
        _UpdateKeyInput();
    }

    private void _UpdateKeyInput()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            PlayerObject.Instance.ShootMissile();
        }
    }
}
