using UnityEngine;

public static class VectorExt
{
    /// <summary>
    /// Rotates about the Z axis, counter-clockwise for positive radians.
    /// </summary>
    public static Vector3 RotateRadians(this Vector3 v, float radians)
    {
        float cos = (float)System.Math.Cos(radians);
        float sin = (float)System.Math.Sin(radians);
        return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
    }
}
