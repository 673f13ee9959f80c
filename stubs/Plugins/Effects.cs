// Stand-ins for two image effects: Standard Assets' Water (holds its refraction textureSize) and
// FrostEffect (the camera's frost image effect: holds FrostAmount). Nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class Water : MonoBehaviour
    {
        public int textureSize = 256;
    }
}

public class FrostEffect : MonoBehaviour
{
    public float FrostAmount = 0.5f;
}
