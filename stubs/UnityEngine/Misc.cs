// Stand-in for the Unity engine (UnityEngine): camera, screen, touch input, animator, audio,
// particles and the blank art placeholders. Written from what the scripts call; it is not Unity.
// Nothing is drawn or heard: each part keeps the state that the host can read and print.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.SceneObjects(false, typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // Perspective projection; z is the depth in front of the camera, negative behind it.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            float depth = Math.Abs(p.z) < 1e-4f ? 1e-4f : Math.Abs(p.z);
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float aspect = (float)pixelWidth / pixelHeight;
            return new Vector3((p.x / (depth * h * aspect) + 1f) / 2f * pixelWidth, (p.y / (depth * h) + 1f) / 2f * pixelHeight, p.z);
        }
    }

    public static class Screen
    {
        public static int width = 854;
        public static int height = 480;
    }

    // Touches are set by the host for the frames that follow.
    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static void SetTouches(params Vector2[] positions)
        {
            touches.Clear();
            foreach (Vector2 p in positions) touches.Add(new Touch { position = p });
        }

        internal static void Clear()
        {
            touches.Clear();
        }
    }

    // The UI is laid out in screen units centred on the screen.
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 centre = rect.localPosition;
            localPoint = new Vector2(screenPoint.x - Screen.width / 2f - centre.x, screenPoint.y - Screen.height / 2f - centre.y);
            return true;
        }
    }

    public sealed class Animator : Behaviour
    {
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly List<string> triggers = new List<string>();
        public string playing;

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void Play(string stateName)
        {
            playing = stateName;
        }
    }

    // A blank clip: silent, with a length so that a source is playing for a while.
    public sealed class AudioClip : Object
    {
        public float length = 0.5f;

        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;
        public bool loop;
        public readonly List<string> played = new List<string>();
        private float until = -1f;

        public bool isPlaying { get { return until < 0f ? false : float.IsPositiveInfinity(until) || Time.unscaledTime < until; } }

        public void Play()
        {
            if (clip == null) return;
            played.Add(clip.name);
            until = loop ? float.PositiveInfinity : Time.unscaledTime + clip.length;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            played.Add(clip.name);
            until = Math.Max(isPlaying ? until : 0f, Time.unscaledTime + clip.length);
        }

        public void Stop()
        {
            until = -1f;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public float duration = 1f;
        public float startRotation;
        public float simulated;

        public void Stop() { }
        public void Play() { }
        public void Simulate(float t) { simulated = t; }
    }

    // A blank image.
    public sealed class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}
