// Stands in for Unity's UnityEngine.Object: names, Instantiate, Destroy at the end of the frame, DontDestroyOnLoad,
// FindObjectOfType, and the ==/bool overloads that make a destroyed object equal null.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        /// <summary>
        /// This is a hash of the reference, which need not be unique, unlike Unity's instance IDs,
        /// which are unique among loaded objects.
        /// </summary>
        public int GetInstanceID() => RuntimeHelpers.GetHashCode(this);

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && IsNull(this));
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Engine.Instantiate(original, parent, instantiateInWorldSpace);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T clone = (T)Engine.Instantiate(original, parent, false);
            Transform tr = clone is GameObject go ? go.transform : (clone as Component)?.transform;
            if (tr != null) { tr.position = position; tr.rotation = rotation; }
            return clone;
        }
        public static Object Instantiate(Object original) => Engine.Instantiate(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Engine.Instantiate(original, parent, false);

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null && go.transform.parent == null) go.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindObjects(type, false)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T), false)) list.Add((T)o);
            return list.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Engine.NewScriptableObject(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => Engine.NewScriptableObject(type);
    }

    // Art and sound assets: blank placeholders that carry only their name.
    public class Sprite : Object { }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { }
    public class Material : Object { }
    public class Font : Object { }
    public class AudioClip : Object { public float length; }
    public class RuntimeAnimatorController : Object { }
    public class Mesh : Object { }
}
