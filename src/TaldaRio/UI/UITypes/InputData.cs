using UnityEngine;

namespace TaldaRio.UI.UITypes
{
    /// <summary>
    /// One frame of pointer input, in world space, built from the first touch or the mouse.
    /// </summary>
    public class InputData
    {
        public Vector3 WorldPos;
        public Vector2 TouchPos;
        public bool IsHeld;
        public bool IsDown;
        public bool IsUp;
        public Touch touch;

        public override string ToString()
        {
            return string.Format("{0} held:{1} down:{2} up:{3}", TouchPos, IsHeld, IsDown, IsUp);
        }
    }
}
