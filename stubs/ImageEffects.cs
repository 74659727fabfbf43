// Stand-in for the Standard Assets blur image effect: it only holds its settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects;

public class BlurOptimized : MonoBehaviour
{
    public int downsample = 1;
}
