// Stand-in for the Unity engine's Object base class (naming, destruction with destroyed-is-null
// semantics, Instantiate by deep copy), ScriptableObject and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        private static int nextId;
        private string objectName = "";
        private readonly int instanceId = ++nextId;
        internal bool destroyed;
        internal bool destroyQueued;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj) || obj.destroyQueued) return;
            obj.destroyQueued = true;
            Engine.QueueDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        /// <summary>
        /// This stub ignores allowDestroyingAssets, while Unity refuses to destroy an asset unless
        /// it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }

        /// <summary>
        /// This stub marks the root of any object it is given, while Unity only warns when the
        /// target is not a root GameObject or a component on one.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, position, rotation);
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        }

        // ---- Instantiate: a deep copy of a GameObject hierarchy, references re-pointed ----

        private static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                Dictionary<object, object> none = new Dictionary<object, object>();
                Object copy = (Object)CopyObject(original, none, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            Engine.buildDepth++;
            GameObject rootCopy;
            try
            {
                rootCopy = CopyHierarchy(sourceRoot, null, map, pairs);
                foreach (KeyValuePair<Component, Component> pair in pairs)
                    CopyFields(pair.Key, pair.Value, map, pair.Key.GetType().Assembly == typeof(Object).Assembly);
            }
            finally { Engine.buildDepth--; }

            rootCopy.name = sourceRoot.name + "(Clone)";
            Transform t = rootCopy.transform, s = sourceRoot.transform;
            t.localPosition = position ?? s.position;
            t.localRotation = rotation ?? s.rotation;
            t.localScale = s.localScale;
            if (Engine.buildDepth == 0 && rootCopy.activeSelf) Engine.Activate(rootCopy);
            return (Object)map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform ct = copy.transform, st = source.transform;
            if (parent != null) ct.AttachTo(parent);
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = copy.CreateComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)cc).enabledValue = b.enabledValue;
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.children.ToArray())
                CopyHierarchy(child.gameObject, ct, map, pairs);
            return copy;
        }

        private static readonly HashSet<Type> coreTypes = new HashSet<Type>
        { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        // Stand-in types (this assembly) keep all their fields; project types keep what Unity serializes:
        // public or [SerializeField] fields that are not [NonSerialized], static, readonly or delegates.
        private static void CopyFields(object source, object target, Dictionary<object, object> map, bool allFields)
        {
            for (Type t = source.GetType(); t != null && !coreTypes.Contains(t) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!allFields && !(IsSerialized(f) && IsSerializable(f.FieldType))) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, allFields));
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsInterface || t.IsAbstract) return false;
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.Namespace == "UnityEngine" || t.IsSerializable;
        }

        private static object CopyValue(object value, Dictionary<object, object> map, bool shallow)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, shallow), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, shallow));
                return copy;
            }
            if (shallow || t.Namespace == "UnityEngine") return value;
            return CopyObject(value, map, false);
        }

        private static object CopyObject(object source, Dictionary<object, object> map, bool allFields)
        {
            Type t = source.GetType();
            object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t)
                : Activator.CreateInstance(t, true);
            if (source is Object so) ((Object)copy).objectName = so.objectName;
            CopyFields(source, copy, map, allFields);
            return copy;
        }
    }
#pragma warning restore 660, 661

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.SendTo(instance, "Awake", null);
            Engine.SendTo(instance, "OnEnable", null);
            return instance;
        }

        public static ScriptableObject CreateInstance(string className) { return CreateInstance(Engine.FindType(className)); }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();

        /// <summary>Host/test API: makes an asset loadable under its Resources path.</summary>
        public static void Register(string path, Object asset)
        {
            if (!assets.TryGetValue(path, out List<Object> list)) assets[path] = list = new List<Object>();
            list.Add(asset);
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>
        /// Only paths handed to Register resolve here, and the first live asset of the requested
        /// type registered under that path wins, while Unity loads from the project's Resources
        /// folders.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (assets.TryGetValue(path, out List<Object> list))
                foreach (Object asset in list)
                    if (asset && systemTypeInstance.IsInstanceOfType(asset)) return asset;
            return null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// This stub unloads nothing and returns an operation that is already done, while Unity
        /// unloads unreferenced assets asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }
}
