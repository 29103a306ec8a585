/*
 * Scrolls a texture by adding the speeds to its offset every frame, so the speed is per frame
 * rather than per second.
 */
using UnityEngine;

public class UVMove : MonoBehaviour
{
    //纹理参数
    public float speedX = 0.5f;
    public float speedY;
    private float timeWentX;
    private float timeWentY;
    public string TexName= "_MainTex";

     void Start()
    {
    }

    void Update()
    {
        //使用sharedMaterial，因为用material会报错！。
        timeWentY += speedY;
        timeWentX += speedX;
        // Writing to sharedMaterial makes every object that uses this material scroll together.
        renderer.sharedMaterial.SetTextureOffset(TexName, new Vector2(timeWentX, timeWentY));
    }
}
