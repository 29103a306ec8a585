// Stand-in for the Unity engine (UnityEngine): objects, components, hierarchy, message methods, the frame loop, invokes and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !((object)o == null || o.destroyed);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            if (obj && !Engine.pendingDestroy.Contains(obj))
            {
                Engine.pendingDestroy.Add(obj);
            }
        }

        /// <summary>
        /// Empty in this stub; Unity marks the target so that loading a new scene does not destroy
        /// it.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, (Vector3?)position, (Quaternion?)rotation);
        }

        static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            Component comp = original as Component;
            GameObject source = comp != null ? comp.gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = Engine.CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = position ?? source.transform.position;
            clone.transform.localRotation = rotation ?? source.transform.rotation;
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    Engine.CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            Engine.SyncTree(clone);
            return comp != null ? (Object)map[comp] : clone;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    found.AddRange(go.components.OfType<T>());
                }
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public partial class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public partial class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken;
        internal bool started;
        internal bool live;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField != value)
                {
                    enabledField = value;
                    Engine.Sync(this);
                }
            }
        }
    }

    public partial class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.now + time, rate = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.now + time, rate = Math.Max(repeatRate, 0.0001f) });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => i.target == (object)this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.target == (object)this && i.method == methodName);
        }

        public bool IsInvoking()
        {
            return Engine.invokes.Exists(i => i.target == (object)this);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.invokes.Exists(i => i.target == (object)this && i.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }
    }

    public partial class YieldInstruction
    {
    }

    public partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal bool done;
    }

    public partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always true in this stub, so a coroutine that yields an operation resumes on the next
        /// Step; in Unity it stays false until the operation has finished.
        /// </summary>
        public bool isDone
        {
            get { return true; }
        }
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeField = true;
        internal readonly bool isAsset;
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.assetDepth > 0;
            Transform t = new Transform();
            t.go = this;
            components.Add(t);
            if (!isAsset)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return activeField; }
        }

        public bool activeInHierarchy
        {
            get { return activeField && (transform.parentField == null || transform.parentField.go.activeInHierarchy); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public void SetActive(bool value)
        {
            if (activeField != value)
            {
                activeField = value;
                Engine.SyncTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (c is Behaviour)
            {
                Engine.Sync((Behaviour)c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                child.go.Collect(found, includeInactive);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// Calls the matching method on every MonoBehaviour of the object whether or not the object
        /// is active; Unity sends messages only to active objects.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (!Engine.Send(this, methodName, value))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public partial class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentField; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                Vector3 scale = lossyScale;
                if (parentField != null)
                {
                    parentField.children.Remove(this);
                }
                parentField = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = pos;
                rotation = rot;
                Vector3 ps = value != null ? value.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                Engine.SyncTree(go);
            }
        }

        public Transform root
        {
            get { return parentField == null ? this : parentField.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal Vector3 lossyScale
        {
            get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
            set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentField == null ? v : parentField.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 v = parentField == null ? point : parentField.InverseTransformPoint(point);
            v = Quaternion.Inverse(localRotation) * (v - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        public Vector3 InverseTransformPoint(float x, float y, float z)
        {
            return InverseTransformPoint(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localRotation = localRotation * Quaternion.Euler(eulerAngles);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(dir);
            }
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }

    public static partial class Engine
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal double due;
            internal float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static int assetDepth;
        internal static double now;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static GameObject[] Roots
        {
            get { return objects.Where(g => !g.destroyed && g.transform.parentField == null).ToArray(); }
        }

        public static void Step(float dt = 1f / 60f)
        {
            Time.frameCount++;
            Time.deltaTime = dt;
            now += dt;
            Time.time = Time.unscaledTime = (float)now;

            foreach (Invocation inv in invokes.OrderBy(i => i.due).ToArray())
            {
                if (inv.due > now + 1E-06 || !invokes.Contains(inv))
                {
                    continue;
                }
                if (!inv.target)
                {
                    invokes.Remove(inv);
                    continue;
                }
                if (inv.rate > 0f)
                {
                    inv.due += inv.rate;
                }
                else
                {
                    invokes.Remove(inv);
                }
                if (!Call(inv.target, inv.method, null))
                {
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                }
            }

            // Coroutines resume here, before Start and Update run in this step; Unity resumes a
            // coroutine that yielded null after all Update calls of the next frame.
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (!c.owner)
                {
                    c.done = true;
                }
                else if (Ready(c))
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.done);

            List<Behaviour> live = LiveBehaviours();
            foreach (Behaviour b in live)
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            // Each started, live behaviour gets Update, then FixedUpdate, then OnGUI once per
            // step; Unity runs FixedUpdate on its own fixed timestep before Update, zero or more
            // times a frame, and may call OnGUI several times a frame.
            foreach (string message in new[] { "Update", "FixedUpdate", "OnGUI" })
            {
                foreach (Behaviour b in LiveBehaviours())
                {
                    if (b.started)
                    {
                        Call(b, message, null);
                    }
                }
            }

            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            Input.EndFrame();
        }

        public static void Broadcast(string message, object arg)
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                Call(b, message, arg);
            }
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    if (c is Behaviour && ((Behaviour)c).awoken && !c.destroyed)
                    {
                        Call((Behaviour)c, "OnDestroy", null);
                    }
                    c.destroyed = true;
                }
            }
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            Exceptions.Clear();
            assetDepth = 0;
            now = 0.0;
            Time.time = Time.deltaTime = Time.unscaledTime = 0f;
            Time.frameCount = 0;
            Input.Clear();
            Resources.Clear();
            Application.quitRequested = false;
        }

        static List<Behaviour> LiveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.destroyed && g.activeInHierarchy)
                {
                    list.AddRange(g.components.OfType<MonoBehaviour>().Where(b => b.live));
                }
            }
            return list;
        }

        internal static void Sync(Behaviour b)
        {
            GameObject g = b.go;
            if (g == null || g.isAsset || g.destroyed || b.destroyed || !(b is MonoBehaviour))
            {
                return;
            }
            if (!g.activeInHierarchy)
            {
                coroutines.RemoveAll(c => c.owner == (object)b);
                if (b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable", null);
                }
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
                if (!g.activeInHierarchy || b.destroyed)
                {
                    return;
                }
            }
            if (b.enabled && !b.live)
            {
                b.live = true;
                Call(b, "OnEnable", null);
            }
            else if (!b.enabled && b.live)
            {
                b.live = false;
                Call(b, "OnDisable", null);
            }
        }

        internal static void SyncTree(GameObject g)
        {
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
            {
                Sync(b);
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                SyncTree(child.go);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            GameObject g = o as GameObject;
            if (g == null)
            {
                Component c = (Component)o;
                if (c is Behaviour && ((Behaviour)c).live)
                {
                    ((Behaviour)c).live = false;
                    Call((Behaviour)c, "OnDisable", null);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
                return;
            }
            if (g.transform.parentField != null)
            {
                g.transform.parentField.children.Remove(g.transform);
            }
            Kill(g);
        }

        static void Kill(GameObject g)
        {
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
            {
                if (b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable", null);
                }
                if (b.awoken)
                {
                    Call(b, "OnDestroy", null);
                }
                b.destroyed = true;
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                Kill(child.go);
            }
            foreach (Component c in g.components)
            {
                c.destroyed = true;
            }
            g.destroyed = true;
            objects.Remove(g);
            coroutines.RemoveAll(c => c.owner.go == g);
        }

        internal static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(source.name);
            g.activeField = source.activeField;
            g.layer = source.layer;
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                g.transform.parentField = parent.transform;
                parent.transform.children.Add(g.transform);
            }
            foreach (Component c in source.components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.go, g, map);
            }
            return g;
        }

        internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Copies every field that is not readonly, private ones included, for each class
                // from the component's own type up to just below MonoBehaviour; Unity's
                // Instantiate copies only serialized fields and deep-copies serializable class
                // values, whereas here any value other than a remapped object, an array or a
                // List<T> is shared between original and clone.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly)
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
            if (from is Behaviour)
            {
                ((Behaviour)to).enabledField = ((Behaviour)from).enabledField;
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Array)
            {
                Array copy = (Array)((Array)value).Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            return value;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static bool Call(Behaviour target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                return false;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            return true;
        }

        static object Convert(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (!type.IsInstanceOfType(value) && value is IConvertible && type.IsPrimitive)
            {
                return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            return value;
        }

        internal static bool Send(GameObject g, string name, object arg)
        {
            bool found = false;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                found |= Call(b, name, arg);
            }
            return found;
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.ToString());
        }

        internal static void Advance(Coroutine c)
        {
            while (true)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        return;
                    }
                    continue;
                }
                c.wait = top.Current;
                if (c.wait is IEnumerator)
                {
                    c.stack.Push((IEnumerator)c.wait);
                    continue;
                }
                if (c.wait is WaitForSeconds)
                {
                    c.resumeAt = now + ((WaitForSeconds)c.wait).seconds;
                }
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.wait is WaitForSeconds)
            {
                return now + 1E-06 >= c.resumeAt;
            }
            if (c.wait is AsyncOperation)
            {
                return ((AsyncOperation)c.wait).isDone;
            }
            if (c.wait is Coroutine)
            {
                return ((Coroutine)c.wait).done;
            }
            if (c.wait is WWW)
            {
                return ((WWW)c.wait).isDone;
            }
            return true;
        }
    }
}
