/*
 * A contract for objects notified through OnMagicBuffPick, a parameterless hook with no return
 * value.
 */
using UnityEngine;

public interface IMagicBall
{
    void OnMagicBuffPick();
}
