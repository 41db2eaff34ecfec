using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace BunkerPunks.Start
{
    /// <summary>What Unity's editor does for a scene: makes objects, adds components, sets inspector values, wires buttons.</summary>
    public static class Build
    {
        public static GameObject Go(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }
        public static RectTransform Ui(string name, Transform parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return (RectTransform)go.transform;
        }
        public static T Add<T>(this GameObject go, Action<T> set) where T : Component
        {
            T c = go.AddComponent<T>();
            set(c);
            return c;
        }
        /// <summary>The scene's screen-sized Canvas, "Canvas": an overlay whose centre is the screen's, in pixels.</summary>
        public static RectTransform ScreenCanvas()
        {
            RectTransform canvas = Ui("Canvas", null);
            canvas.gameObject.AddComponent<Canvas>();
            canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
            canvas.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            return canvas;
        }
        public static Text Txt(string name, Transform parent) => Ui(name, parent).gameObject.AddComponent<Text>();
        public static Image Img(string name, Transform parent) => Ui(name, parent).gameObject.AddComponent<Image>();
        /// <summary>A button whose click calls method on target, as the inspector wires it.</summary>
        public static Button Btn(string name, Transform parent, Object target = null, string method = null, object arg = null)
        {
            Image img = Img(name, parent);
            Button b = img.gameObject.AddComponent<Button>();
            b.targetGraphic = img;
            if (target != null) b.onClick.AddPersistentListener(target, method, arg);
            return b;
        }
        public static void Wire(this Button b, Object target, string method, object arg = null) => b.onClick.AddPersistentListener(target, method, arg);
        /// <summary>Missing art: a blank sprite.</summary>
        public static Sprite Art(string name) => new Sprite { name = name, rect = new Rect(0, 0, 64, 64) };

        /// <summary>Fills a script's unset inspector references with what a scene would hold: a child UI object with a Text,
        /// Image, Button or RectTransform named after the field, a blank sprite, and an FMOD event id for each sound id.</summary>
        public static T Wired<T>(this T c, Transform uiParent = null) where T : Component
        {
            Transform parent = uiParent ?? c.transform;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = f.GetValue(c);
                Type t = f.FieldType;
                if (t == typeof(string) && string.IsNullOrEmpty((string)v) && (f.Name.EndsWith("ID") || f.Name.ToLower().Contains("sound")))
                    f.SetValue(c, "event:/" + c.GetType().Name + "/" + f.Name);
                if (v is Object o && o) continue;
                if (v != null && !(v is Object)) continue;
                if (t == typeof(Text)) f.SetValue(c, Txt(f.Name, parent));
                else if (t == typeof(Image)) f.SetValue(c, Img(f.Name, parent));
                else if (t == typeof(Button)) f.SetValue(c, Btn(f.Name, parent));
                else if (t == typeof(RectTransform)) f.SetValue(c, Ui(f.Name, parent));
                else if (t == typeof(Sprite)) f.SetValue(c, Art(f.Name));
            }
            return c;
        }
    }
}
