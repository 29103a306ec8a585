/*
 * Extension methods that replace one axis of a Transform's local rotation, local position or world
 * position. Each copies the Vector3 out, sets the one field and assigns it back, because a struct
 * returned by a property cannot be changed in place.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void SetLocalEulerAngleX(this Transform transform, float x)
    {
        Vector3 angles = transform.localEulerAngles;
        angles.x = x;
        transform.localEulerAngles = angles;
    }

    public static void SetLocalPositionZ(this Transform transform, float z)
    {
        Vector3 position = transform.localPosition;
        position.z = z;
        transform.localPosition = position;
    }

    public static void SetPositionY(this Transform transform, float y)
    {
        Vector3 position = transform.position;
        position.y = y;
        transform.position = position;
    }
}
