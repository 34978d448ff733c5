// Plain stand-in for the Unity engine: named objects, components woken as the engine wakes them, the log.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; } = "";
    }

    public class MonoBehaviour : Object
    {
    }

    public class AssetBundle : Object
    {
    }

    public class GameObject : Object
    {
        public GameObject(string name)
        {
            this.name = name;
        }

        // The component takes the object's name, then its Awake runs
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new() { name = name };
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
