// Stand-in for Lean Touch (Lean.Touch): one finger read each frame from the stand-in Input's mouse button
// 0, raised as finger down, up, tap and gesture events. There is no UI to raycast, so GuiInUse is false.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public Vector2 ScreenDelta;
        internal float downTime;
        internal Vector3 lastPosition;
    }

    public class LeanTouch : MonoBehaviour
    {
        public static event Action<LeanFinger> OnFingerDown, OnFingerUp, OnFingerTap;
        public static event Action<List<LeanFinger>> OnGesture;
        const float TapThreshold = 0.2f;
        LeanFinger finger;

        public static bool GuiInUse => false;

        internal static void Reset()
        {
            OnFingerDown = OnFingerUp = OnFingerTap = null;
            OnGesture = null;
        }

        void Update()
        {
            bool held = Input.GetMouseButton(0);
            if (held && finger == null)
            {
                finger = new LeanFinger { downTime = Time.time, lastPosition = Input.mousePosition };
                OnFingerDown?.Invoke(finger);
            }
            if (finger == null)
                return;
            finger.ScreenDelta = new Vector2(Input.mousePosition.x - finger.lastPosition.x, Input.mousePosition.y - finger.lastPosition.y);
            finger.lastPosition = Input.mousePosition;
            if (held)
                OnGesture?.Invoke(new List<LeanFinger> { finger });
            else
            {
                OnFingerUp?.Invoke(finger);
                if (Time.time - finger.downTime < TapThreshold)
                    OnFingerTap?.Invoke(finger);
                finger = null;
            }
        }
    }
}
