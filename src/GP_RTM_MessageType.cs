/*
 * Marks whether a real-time message is sent reliably or unreliably.
 */
using UnityEngine;


public enum GP_RTM_MessageType {
	Reliable,
	Unreliable
}
