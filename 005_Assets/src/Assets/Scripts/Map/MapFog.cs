/*
 * Scrolls fog on the shared material. Each frame it multiplies the _Speed vector by time, wraps
 * each component to one texture tile period and sends the result as _SpeedMulTime.
 */
using UnityEngine;
 
public class MapFog : MonoBehaviour
{
    private Material material;
    private Vector4 speed;
    private Vector4 speedMulTime;
    private Vector2 tiling;
 
    void Start()
    {
        material = renderer.sharedMaterial;
        speed = material.GetVector("_Speed");
        tiling = material.GetTextureScale("_FogTex");
    }
 
    void Update()
    {
        speedMulTime = speed * Time.time;
 
        // Components 0 and 2 wrap at 1/tiling.x and components 1 and 3 at 1/tiling.y; a tiling of
        // 2 gives a period of 0.5.
        for (int i = 0;i < 4; i++)
        {
            speedMulTime[i] = Mathf.Repeat(speedMulTime[i],
                i % 2 == 0 ? 1.0f / tiling.x : 1.0f / tiling.y);
        }

        material.SetVector("_SpeedMulTime", speedMulTime);
    }
}
