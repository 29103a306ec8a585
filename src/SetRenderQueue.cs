/*
 * Sets this renderer's material render queue once at start, 2900 unless set otherwise.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour
{
    public int renderQueue = 2900;

    void Start()
    {
        renderer.material.renderQueue = renderQueue;
    }
}
