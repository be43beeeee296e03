// Stand-in for the cross-platform input plug-in (CrossPlatformInputManager): the on-screen
// joystick and hold-buttons report through SetAxis, PressButton and ReleaseButton, which the host
// calls. Written from the scripts' calls; it is not the plug-in.
using System.Collections.Generic;
using UnityEngine;

namespace CrossPlatForm
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> downFrames = new Dictionary<string, int>();
        static readonly Dictionary<string, int> upFrames = new Dictionary<string, int>();

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        // The press and the release each show in the next frame only.
        public static void PressButton(string name)
        {
            downFrames[name] = Engine.frameCount + 1;
        }

        public static void ReleaseButton(string name)
        {
            upFrames[name] = Engine.frameCount + 1;
        }

        public static void Clear()
        {
            axes.Clear();
            downFrames.Clear();
            upFrames.Clear();
        }

        public static float GetAxis(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0f;
        }

        public static bool GetButtonDown(string name)
        {
            int f;
            return downFrames.TryGetValue(name, out f) && f == Engine.frameCount;
        }

        public static bool GetButtonUp(string name)
        {
            int f;
            return upFrames.TryGetValue(name, out f) && f == Engine.frameCount;
        }
    }
}
