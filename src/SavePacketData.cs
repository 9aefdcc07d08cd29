/*
 * A MonoBehaviour whose Start and Update methods both have empty bodies.
 */
using UnityEngine;

public class SavePacketData : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }
}
