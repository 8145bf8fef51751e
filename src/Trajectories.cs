/*
 * An asset, created from the Points menu, storing a list of trajectories, each an ordered array of
 * Vector3 positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SubjectNerd.Utilities;
    [CreateAssetMenu(fileName = "points", menuName = "Points")]
    public class Trajectories : ScriptableObject
{
    [Reorderable]
    public List<Trajectory> trajectory;

    [Serializable]
    public class Trajectory
    {
        [Reorderable]
        public Vector3[] positions;
    }
}
