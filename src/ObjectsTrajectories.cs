/*
 * Holds an inspector-assigned array of GameObjects, with no behaviour of its own.
 */
using UnityEngine;

public class ObjectsTrajectories : MonoBehaviour
{
    public GameObject[] objects;
}
