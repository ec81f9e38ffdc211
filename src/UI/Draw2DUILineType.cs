/*
 * Brings UnityEngine into scope and declares a two-value line type enum in the UI namespace.
 */
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Draw2D导UI线的类型，Immediate为立即类型，Anim为动画类型；
    /// </summary>
    public enum Draw2DUILineType
    {
        Immediate, Anim
    }
}
