// Stand-in for the 2DxFX shader components: renderer effects reduced to the fields the game sets.
using UnityEngine;

public class _2dxFX_CircleFade : MonoBehaviour
{
    public float _InOut, _Offset;
}

public class _2dxFX_4Gradients : MonoBehaviour
{
    public Color _Color1, _Color2, _Color3, _Color4;
}
