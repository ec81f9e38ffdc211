// Stand-in for EasyTouch (HedgehogTeam): the finger's gesture, with only the members the game calls.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        // The finger's position on the screen, in pixels.
        public Vector2 position;

        public Vector3 GetTouchToWorldPoint(float z) => Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
    }
}
