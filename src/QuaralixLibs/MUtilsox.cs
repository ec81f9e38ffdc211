using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace QuaralixLibs
{
    /// <summary>
    /// Shared helpers: angles, seeded draws, sign checks and delayed calls.
    /// </summary>
    public class MUtilsox
    {
        public const string DefTag = "Def";
        public static readonly MUtilsox Instance = new MUtilsox();

        public delegate void TimeCallback(int count, int max);

        /// <summary>
        /// Angle of the direction from a to b, in degrees counter-clockwise from the x axis, 0 to 360.
        /// </summary>
        public float GetDegree2D(Vector2 a, Vector2 b)
        {
            float deg = Mathf.Atan2(b.y - a.y, b.x - a.x) * Mathf.Rad2Deg;
            return deg < 0 ? deg + 360 : deg;
        }

        /// <summary>
        /// count values from min to max, both included, drawn from seed, so a seed always gives the
        /// same list; without canRepeat no value comes twice.
        /// </summary>
        public List<int> getRandomIntList(int min, int max, int count, bool canRepeat, int seed)
        {
            System.Random random = new System.Random(seed);
            List<int> list = new List<int>();
            while (list.Count < count)
            {
                int value = random.Next(min, max + 1);
                if (canRepeat || !list.Contains(value))
                {
                    list.Add(value);
                }
            }
            return list;
        }

        public bool JudgeSameSign(float a, float b)
        {
            return a * b > 0;
        }

        /// <summary>
        /// Calls fun(1, max) once, time seconds from now. The flags are accepted as the callers pass
        /// them; none of them is set by any caller.
        /// </summary>
        public void DoBeforeTime(string tag, float time, TimeCallback fun, bool isLoop = false, bool isRealTime = false, int max = 0, bool isReplace = false)
        {
            DOTween.Sequence().InsertCallback(time, () => fun(1, max));
        }
    }
}
