/*
 * Blits a source texture through a material into a render texture after setting _Range to the
 * given value, then turns the Mask off and on again so the mask is rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
[RequireComponent(typeof(Mask))]
public class FadeUI : MonoBehaviour, IFade
{
    public float Range { get; private set; }
    [SerializeField]
    Material mat;
    [SerializeField]
    RenderTexture rt;
    [SerializeField]
    Texture texture;
    public void UpdateMaskCutout(float range)
    {
        mat.SetFloat("_Range", range);
        Graphics.Blit(texture, rt, mat);
        var mask = GetComponent<Mask>();
        mask.enabled = false;
        mask.enabled = true;
    }
}
