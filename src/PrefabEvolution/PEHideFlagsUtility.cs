/*
 * Extension methods that set or clear bits in a Unity object's hideFlags. HideFlagsSet picks add
 * or remove from the bool, and both keep other bits unchanged by using OR and AND-NOT.
 */
using UnityEngine;

namespace PrefabEvolution
{
    internal static class PEHideFlagsUtility
    {
        internal static void HideFlagsSet(this Object obj, HideFlags flags, bool value)
        {
            if (value)
                obj.AddHideFlags(flags);
            else
                obj.RemoveHideFlags(flags);
        }

        internal static void AddHideFlags(this Object obj, HideFlags flags)
        {
            obj.hideFlags = obj.hideFlags | flags;
        }

        internal static void RemoveHideFlags(this Object obj, HideFlags flags)
        {
            obj.hideFlags = obj.hideFlags & ~flags;
        }
    }
}
