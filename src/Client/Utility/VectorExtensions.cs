/*
 * Rotates a 2D vector counterclockwise by an angle in degrees using the standard rotation matrix.
 */
using UnityEngine;

namespace Client.Utility
{
    public static class VectorExtensions
    {
        public static Vector2 Rotate(this Vector2 _vec, float _angleDeg)
        {
            float angleRad = Mathf.Deg2Rad * _angleDeg;
            float cos = Mathf.Cos(angleRad);
            float sin = Mathf.Sin(angleRad);
            Vector2 rotatedVector = Vector2.zero;
            // Example: (1, 0) rotated by 90 becomes about (0, 1).
            rotatedVector.x = _vec.x * cos - _vec.y * sin;
            rotatedVector.y = _vec.x * sin + _vec.y * cos;
            return rotatedVector;
        }
    }
}
