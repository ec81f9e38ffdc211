/*
 * A generic factory that builds any class with a parameterless constructor, and an
 * IsBuildingPlayer property that returns false in every case.
 */
using UnityEngine;
using UnityEditorInternal;
using UnityEditor.SceneManagement;
using UnityEditor;
using UnityEditor.Compilation;

namespace PrefabEvolution
{
    public static class Utils
    {
        public static T Create<T>() where T : class, new()
        {
            return new T();
        }

        public static bool IsBuildingPlayer
        {
            get
            {
                return false;
            }
        }
    }
}
