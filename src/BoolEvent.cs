/*
 * Serializable UnityEvent carrying a bool, so inspector-assigned listeners receive one flag.
 */
using UnityEngine.Events;

[System.Serializable]
public class BoolEvent : UnityEvent<bool> {
}
