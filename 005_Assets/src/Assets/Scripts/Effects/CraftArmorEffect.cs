/*
 * Switches one renderer's material to an armor rim-outline shader with a shine texture, then sets
 * three shine parameters by upgrade level. ChangeEffect is the only entry point, and rend must be
 * assigned before it is called. Each call repeats the shader and texture setup before the level
 * switch runs.
 */
using UnityEngine;

public class CraftArmorEffect : MonoBehaviour
{
    public Renderer rend;

    public void ChangeEffect(int lvl)
    {
        Material mat = rend.material;
        // The shader and texture are set before the switch, so even a level outside 1–10 leaves
        // the material on this shader with the shine texture.
        Shader oldShader = Shader.Find("Characters/RimOutline2PassArmor");
        Texture2D tex = Resources.Load("ArmorUpgradeShinePSD") as Texture2D;
        mat.shader = oldShader;
        mat.SetTexture("_AddShineTex", tex);

        // Levels 1–10 raise the shine level (1, 2 or 3), the multiplier and the frequency. For
        // example, lvl 4 gives level 2, multiplier 2 and frequency 1. Lvl 8 starts the level-3
        // band at multiplier 1 and frequency 0.5.
        switch (lvl)
        {
            case 1:
                mat.SetFloat("_AddShineLevel", 1);
                mat.SetFloat("_AddShineMultiplier", 1);
                mat.SetFloat("_AddShineFrequency", 1);
                break;
            case 2:
                mat.SetFloat("_AddShineLevel", 1);
                mat.SetFloat("_AddShineMultiplier", 1);
                mat.SetFloat("_AddShineFrequency", 2);
                break;
            case 3:
                mat.SetFloat("_AddShineLevel", 1);
                mat.SetFloat("_AddShineMultiplier", 2);
                mat.SetFloat("_AddShineFrequency", 2);
                break;
            case 4:
                mat.SetFloat("_AddShineLevel", 2);
                mat.SetFloat("_AddShineMultiplier", 2);
                mat.SetFloat("_AddShineFrequency", 1);
                break;
            case 5:
                mat.SetFloat("_AddShineLevel", 2);
                mat.SetFloat("_AddShineMultiplier", 2);
                mat.SetFloat("_AddShineFrequency", 2);
                break;
            case 6:
                mat.SetFloat("_AddShineLevel", 2);
                mat.SetFloat("_AddShineMultiplier", 3);
                mat.SetFloat("_AddShineFrequency", 2);
                break;
            case 7:
                mat.SetFloat("_AddShineLevel", 2);
                mat.SetFloat("_AddShineMultiplier", 3);
                mat.SetFloat("_AddShineFrequency", 3);
                break;
            case 8:
                mat.SetFloat("_AddShineLevel", 3);
                mat.SetFloat("_AddShineMultiplier", 1f);
                mat.SetFloat("_AddShineFrequency", 0.5f);
                break;
            case 9:
                mat.SetFloat("_AddShineLevel", 3);
                mat.SetFloat("_AddShineMultiplier", 1.5f);
                mat.SetFloat("_AddShineFrequency", 0.9f);
                break;
            case 10:
                mat.SetFloat("_AddShineLevel", 3);
                mat.SetFloat("_AddShineMultiplier", 2);
                mat.SetFloat("_AddShineFrequency", 1.2f);
                break;
            // Any other level, including 0 or a negative value, keeps the float values the
            // material already had.
            default:
                break;
        }
    }
}
