// Stand-in for the Unity engine's built-in components and assets (colliders, sprites, animator,
// camera, text assets): no physics or rendering, only the state the game's scripts read and set.
using System;
using System.IO;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collider2D : Behaviour
    {
        public Bounds bounds;
    }

    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Sprite : Object { }

    public class Animator : Behaviour
    {
        public string state { get; private set; }
        public void Play(string stateName) { state = stateName; }
    }

    public class Camera : Behaviour
    {
        // An upright orthographic camera of size 1 centred on the origin, as NGUI's UI camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float unit = Screen.height / 2f;
            return new Vector3(Screen.width / 2f + position.x * unit, unit + position.y * unit, position.z);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        // The game's Resources folder is copied beside the program; a text asset is a .txt file there.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
            return (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }
}
