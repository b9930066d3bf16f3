// Stand-in for Unity Standard Assets' image effect (BloomOptimized): not Unity's code; an effect with only its enabled flag (nothing is rendered).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : MonoBehaviour { }
}
