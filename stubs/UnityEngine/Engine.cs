// Stand-in for the Unity engine: time, input, logging, the camera, assets, audio, sprites and
// the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            // Fixed at one thirtieth of a second in this stub, whatever the frame really took;
            // Unity reports the measured time of the last frame.
            get { return 1f / 30f; }
        }

        public static float time
        {
            get { return (float)Player.g_Time; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("warning: " + message);
        }
    }

    public static class Application
    {
        // The host plays the editor's part, with a mouse.
        public static bool isEditor
        {
            get { return true; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("application quit");
            Player.Quit();
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Player.g_MousePosition; }
        }

        public static int touchCount
        {
            // Always 0 in this stub, so there is never any touch input; Unity counts the touches
            // on the screen.
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            return new Touch();
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Player.g_MouseDown;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && Player.g_Key == key;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            // Unlike Unity, this checks only that the object is active and tagged MainCamera, not
            // that the Camera component itself is enabled.
            get { return Player.SceneRoots.SelectMany(AllCameras).FirstOrDefault(c => c.tag == "MainCamera" && c.gameObject.activeInHierarchy); }
        }

        private static IEnumerable<Camera> AllCameras(GameObject go)
        {
            return go.m_Components.OfType<Camera>().Concat(go.transform.m_Children.SelectMany(t => AllCameras(t.gameObject)));
        }

        // Screen and world coordinates are the same here.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, List<Object>> g_Folders = new Dictionary<string, List<Object>>();

        /// <summary>
        /// Puts an asset in a Resources folder (the host's part).
        /// </summary>
        public static void Add(string folder, Object asset)
        {
            if (asset is GameObject go)
            {
                Player.Asset(go);
            }
            if (!g_Folders.TryGetValue(folder, out List<Object> list))
            {
                g_Folders[folder] = list = new List<Object>();
            }
            list.Add(asset);
        }

        public static Object[] LoadAll(string path)
        {
            return g_Folders.TryGetValue(path, out List<Object> list) ? list.OrderBy(o => o.name, StringComparer.Ordinal).ToArray() : new Object[0];
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts half a second here; in Unity the length comes from the imported audio.
        /// </summary>
        public float length = 0.5f;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float spatialBlend;

        public void Play()
        {
            Console.WriteLine("audio: " + (clip ? clip.name : "none") + " " + (volume * AudioListener.volume));
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public bool interactable = true;
    }

    public class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float m_Seconds;

        public WaitForSecondsRealtime(float time)
        {
            m_Seconds = time;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    // Only the namespace is used by the scripts.
    public static class SceneManager
    {
    }
}
