// Stand-in for the Unity engine: objects, components and the object tree of the scene.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// Copies original's whole object tree into the scene; references inside the tree point at
        /// the copies. The copy is awake at once.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = GameObjectOf(original).CopyTree(map);
            foreach (var clone in map.Values)
                for (var type = clone.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(clone) is Object value && map.TryGetValue(value, out var mapped))
                            field.SetValue(clone, mapped);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var gameObject in map.Values.OfType<GameObject>())
                gameObject.Awake();
            return (T)map[original];
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var transform = GameObjectOf(original).transform;
            return Instantiate(original, transform.position, transform.rotation);
        }

        /// <summary>
        /// The object goes at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.pendingDestroy.Add((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => GameObjectOf(target).kept = true;

        /// <summary>
        /// Active objects only.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        static GameObject GameObjectOf(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

        internal Object Clone() => (Object)MemberwiseClone();

        static bool Exists(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;

        /// <summary>
        /// A destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object a, Object b) => Exists(a) || Exists(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { owner = this };
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public int layer { get; set; }

        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        /// <summary>
        /// Awakes the component at once, unless a scene is loading: that awakes all its objects after.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { owner = this };
            components.Add(component);
            if (!Engine.loading && activeInHierarchy)
                Engine.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal void Awake()
        {
            if (activeInHierarchy)
                foreach (var component in components.ToArray())
                    Engine.Send(component, "Awake");
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { layer = layer, active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (var component in components)
                copy.components.Add((Component)(map[component] = component.Clone()));
            foreach (var child in transform.children)
                child.gameObject.CopyTree(map).transform.parent = copy.transform;
            return copy;
        }

        internal void DestroyTree()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(this);
            foreach (var child in transform.children)
                child.gameObject.DestroyTree();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// Setting it keeps the local position and rotation.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 up => rotation * Vector3.up;

        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public void Rotate(Vector3 eulers) => rotation *= Quaternion.Euler(eulers);

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield at once; the engine resumes it each frame after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext())
                    Engine.coroutines.Remove(this);
                else if (routine.Current is WaitForSecondsRealtime wait)
                    resumeAt = Time.realtime + wait.seconds;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                Engine.coroutines.Remove(this);
            }
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
