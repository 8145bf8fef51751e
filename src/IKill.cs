/*
 * A contract for anything that other code ends through a single parameterless Kill call.
 */
using UnityEngine;

public interface IKill
{
    void Kill();
}
