/*
 * Stores a list of positions and moves its own transform to and from them, mostly through
 * inspector context-menu commands that act on the selected number. Two commands record the current
 * local or world position into that slot, and one jumps to it. The int overloads let code jump by
 * index in world or local space. Out-of-range indices are ignored silently.
 */
using UnityEngine;

public class VectorArray : MonoBehaviour
{
    public Vector3[] vectors;
    public int number;

    [ContextMenu("SetVectorFromPositionLocal")]
    public void SetVectorFromPosLocal()
    {
        if(number >= 0 && number < vectors.Length)
        {
            vectors[number] = transform.localPosition;
            Debug.Log("PositionSet");
        }
    }

    [ContextMenu("SetVectorFromPosition")]
    public void SetVectorFromPos()
    {
        if (number >= 0 && number < vectors.Length)
        {
            vectors[number] = transform.position;
            Debug.Log("PositionSet");
        }
    }
    [ContextMenu("JumpTo")]
    public void SetPosFromVector()
    {
        if (number >= 0 && number < vectors.Length)
        {
            transform.position = vectors[number];
        }
    }
    public void SetPosFromVector(int index)
    {
        if (index >= 0 && index < vectors.Length)
        {
            transform.position = vectors[index];
        }
    }

    public void SetLocalPosFromVector(int index)
    {
        if (index >= 0 && index < vectors.Length)
        {
            // Local and world entries share one array, so an entry must be applied in the same
            // space it was recorded in.
            transform.localPosition = vectors[index];
        }
    }
}
