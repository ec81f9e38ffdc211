/*
 * Enumerates the anti-aliasing modes in the ImageEffects namespace.
 */
using UnityEngine;


namespace UnityStandardAssets.ImageEffects
{
    public enum AAMode
    {
        FXAA2,
        FXAA3Console,
        FXAA1PresetA,
        FXAA1PresetB,
        NFAA,
        SSAA,
        DLAA,
    }
}
