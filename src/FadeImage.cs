/*
 * UI graphic that drives a mask material: the cutout call writes 1 - range to _Range and disables
 * the graphic at range 0, and the texture call sets the mask texture and colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeImage : Graphic, IFade
{
    public float Range { get; private set; }
    [SerializeField]
    Texture maskTexture;
    public void UpdateMaskCutout(float range)
    {
        enabled = true;
        material.SetFloat("_Range", 1 - range);
        if(range == 0) {
            enabled = false;
        }

    }
    public void UpdateMaskTexture(Texture texture)
    {
        material.SetTexture("_MaskTex", texture);
        material.SetColor("_Color", color);
    }
}
