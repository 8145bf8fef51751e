/*
 * Abstract base for counters exposing one int value; T is the subclass itself.
 */
using UnityEngine;

public abstract class Counter<T> : MonoBehaviour where T : Counter<T>
{
    public abstract int value { get; set; }
}
