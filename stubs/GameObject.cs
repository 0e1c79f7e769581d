// Stand-in for the Unity engine (UnityEngine): GameObject, a node of the scene hierarchy holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefabRoot;
        internal bool activeFlag = true;
        private string tagValue = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            objectName = name;
            transform = new Transform();
            Attach(transform);
            EngineLoop.Register(this);
        }

        public Transform transform { get; }

        public string tag
        {
            get { return tagValue; }
            // Any string is accepted here. Unity throws when the tag is not defined, and its
            // FindGameObjectWithTag throws for such a tag too.
            set { tagValue = value; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed)
                {
                    return false;
                }
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    if (!t.go.activeFlag || t.go.prefabRoot)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object is ignored quietly here, where Unity throws
            // MissingReferenceException.
            if (activeFlag == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeFlag = value;
            EngineLoop.ActiveChanged(this, was);
        }

        public bool CompareTag(string tag)
        {
            return tagValue == tag;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return transform;
            }
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (required.requiredType != null && GetComponent(required.requiredType) == null)
                {
                    AddComponent(required.requiredType);
                }
            }
            Component c = (Component)EngineLoop.Construct(componentType);
            Attach(c);
            if (!EngineLoop.loading && activeInHierarchy)
            {
                EngineLoop.AwakeAndEnable(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        // Inactive objects, this one included, are skipped unless asked for.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            if (!includeInactive && !activeInHierarchy)
            {
                return found.ToArray();
            }
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            foreach (Component c in go.components)
            {
                if (c is T t && !c.destroyed)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                if (includeInactive || child.go.activeFlag)
                {
                    Collect(child.go, includeInactive, found);
                }
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                // Only whole-name matches count here, whereas Unity's Find also takes a path with
                // '/' to reach a child.
                if (go.objectName == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if (go.tagValue == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
