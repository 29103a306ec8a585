using UnityEngine;

/// <summary>
/// The floor reflection of the garage, rendered from mainCamera's view.
/// </summary>
public class ReflectionFx : MonoBehaviour
{
    public Camera mainCamera;
}
