// The host's part: small helpers that make scene objects the way an editor would, with their
// names, tags, layers, children and field values.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Every helper builds a new object, attaches it and returns it or its main component; none
    /// keeps state, so the scene builders can call them in any order.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// The position is applied after parenting, so x, y and z are local to the parent; with a
        /// null parent the object stays at the root and they are world values.
        /// </summary>
        public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        /// <summary>
        /// The RectTransform is requested when the object is created, which is what makes the cast
        /// below hold. Every panel carries an Image, and the active flag is applied last, so a
        /// panel built inactive hides whatever is added under it later, as Step relies on.
        /// </summary>
        public static GameObject Panel(string name, Transform parent, float x = 0, float y = 0, float width = 854, float height = 480, bool active = true)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
            go.AddComponent<Image>();
            go.SetActive(active);
            return go;
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            Text t = go.AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Picture(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            Image image = go.AddComponent<Image>();
            // The sprite is named after the object, so each picture gets its own blank sprite.
            image.sprite = new Sprite(name);
            go.SetActive(active);
            return image;
        }

        // A button whose click calls method on target with the argument, as set in an editor.
        public static Button Btn(string name, Transform parent, UnityEngine.Object target, string method, object argument = null)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            // With a null target the button is left with no click action; an argument of null
            // suits methods that take no parameter.
            if (target != null) b.onClick.AddPersistentListener(target, method, argument);
            return b;
        }

        public static Slider Bar(string name, Transform parent, float value = 0)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.AddComponent<Image>();
            Slider s = go.AddComponent<Slider>();
            s.value = value;
            return s;
        }

        // Panels, images and texts of one tutorial step.
        public static Tutorials.TutorialInfo Step(string name, Transform parent, string text, string button, UnityEngine.Object target, string method)
        {
            // The describe panel starts inactive and holds the text, the button and one arrow
            // picture, so images always has exactly one entry.
            GameObject describe = Panel(name, parent, active: false);
            Label("Text", describe.transform, text);
            Btn(button, describe.transform, target, method);
            Tutorials.TutorialInfo info = new Tutorials.TutorialInfo();
            info.describeObject = describe;
            info.images = new[] { Picture("Arrow", describe.transform).gameObject };
            return info;
        }

        public static AudioClip Clip(string name)
        {
            return new AudioClip(name);
        }

        /// <summary>
        /// The trigger flag decides whether the collider only reports overlaps or also blocks;
        /// callers set the size or radius on the returned collider.
        /// </summary>
        public static T Collider<T>(GameObject go, bool trigger, Vector3 center) where T : Collider
        {
            T c = go.AddComponent<T>();
            c.isTrigger = trigger;
            c.center = center;
            return c;
        }
    }
}
