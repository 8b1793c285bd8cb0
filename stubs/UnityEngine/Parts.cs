// Stand-in for Unity: sound, animation, camera, materials, renderers and settings, keeping what the game sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute, loop;
        public float volume = 1, pitch = 1;
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// Only raises the flag, which nothing here clears, unlike Unity, where isPlaying is
        /// read-only and turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
    }

    public class Animation : Behaviour
    {
        public string playing;
        /// <summary>
        /// Returns true for any name, unlike Unity, which returns false when no clip of that name
        /// exists.
        /// </summary>
        public bool Play(string animation) { playing = animation; return true; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f;
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out Texture t) ? t : null; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn = true;
    }

    public class Button : MonoBehaviour { }
}
