// A plain stand-in for the Unity engine, not Unity: objects, components and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using SQ = System.Numerics.Quaternion;
using SV = System.Numerics.Vector3;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components)
            {
                // MemberwiseClone also copies the started flag, so a copy of an already started
                // script never gets Start, unlike in Unity; array fields stay shared with the
                // original.
                Component k = c.Clone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            foreach (Transform t in original.transform.children)
            {
                Transform child = Instantiate(t.gameObject).transform;
                child.gameObject.name = t.gameObject.name;
                child.parent = copy.transform;
                child.localPosition = t.localPosition;
                child.localRotation = t.localRotation;
            }
            return copy;
        }

        /// <summary>
        /// Only GameObjects can be destroyed here: passing a component throws InvalidCastException,
        /// whereas Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.doomed.Add(((GameObject)obj, Engine.time + t));
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool kept;
        internal bool destroyed;
        internal List<Component> components = new();

        /// <summary>
        /// With live false the object never joins the scene; Unity's GameObject constructors have
        /// no such parameter.
        /// </summary>
        public GameObject(string name = "New Game Object", bool live = true)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (live)
            {
                SceneManager.objects.Add(this);
            }
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;
        /// <summary>
        /// Sets the flag only, whereas Unity would also call OnDisable or OnEnable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => SceneManager.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => SceneManager.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        internal SQ localRotation = SQ.Identity;
        internal List<Transform> children = new();
        Transform up;

        public Transform parent
        {
            get => up;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + Vector3.From(SV.Transform(localPosition.N, up.rotation.q));
            set => localPosition = up == null ? value : Vector3.From(SV.Transform((value - up.position).N, SQ.Inverse(up.rotation.q)));
        }

        public Quaternion rotation
        {
            get => new Quaternion { q = up == null ? localRotation : up.rotation.q * localRotation };
            set => localRotation = up == null ? value.q : SQ.Inverse(up.rotation.q) * value.q;
        }

        public Vector3 forward => Vector3.From(SV.Transform(SV.UnitZ, rotation.q));
        public Transform GetChild(int index) => children[index];
        public void Rotate(Vector3 eulers) => localRotation *= SQ.CreateFromYawPitchRoll(eulers.y * Mathf.Deg2Rad, eulers.x * Mathf.Deg2Rad, eulers.z * Mathf.Deg2Rad);

        public void LookAt(Transform target)
        {
            SV z = SV.Normalize((target.position - position).N);
            SV x = SV.Normalize(SV.Cross(SV.UnitY, z));
            SV y = SV.Cross(z, x);
            rotation = new Quaternion { q = SQ.CreateFromRotationMatrix(new System.Numerics.Matrix4x4(x.X, x.Y, x.Z, 0f, y.X, y.Y, y.Z, 0f, z.X, z.Y, z.Z, 0f, 0f, 0f, 0f, 1f)) };
        }
    }
}
