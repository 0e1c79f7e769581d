// Stand-in for the Unity engine (UnityEngine): Transform, the place of an object and its link in the hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        Self = 1
    }

    // World position and rotation are stored; the local ones are derived from the parent. Scale does not affect positions.
    public class Transform : Component
    {
        private Vector3 worldPosition;
        private Quaternion worldRotation = Quaternion.identity;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 position
        {
            get { return worldPosition; }
            set { SetWorld(value, worldRotation); }
        }

        public Quaternion rotation
        {
            get { return worldRotation; }
            set { SetWorld(worldPosition, value); }
        }

        public Vector3 localPosition
        {
            get
            {
                if (parentTransform == null)
                {
                    return worldPosition;
                }
                return Quaternion.Inverse(parentTransform.worldRotation) * (worldPosition - parentTransform.worldPosition);
            }
            set { position = parentTransform == null ? value : parentTransform.worldPosition + parentTransform.worldRotation * value; }
        }

        public Quaternion localRotation
        {
            get { return parentTransform == null ? worldRotation : Quaternion.Inverse(parentTransform.worldRotation) * worldRotation; }
            set { rotation = parentTransform == null ? value : parentTransform.worldRotation * value; }
        }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Set-only here, while Unity also lets it be read.
        /// </summary>
        public Vector3 localEulerAngles
        {
            set { localRotation = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// A root always gives 0 here, while Unity gives a root's place among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex()
        {
            return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
        }

        /// <summary>
        /// A root is left where it is here, while Unity reorders the scene's root objects.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null)
            {
                return;
            }
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, parentTransform))
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
                    return;
                }
            }
            bool was = go.activeInHierarchy;
            SetParentRaw(parent, worldPositionStays);
            EngineLoop.ActiveChanged(go, was);
        }

        internal void SetParentRaw(Transform parent, bool worldPositionStays)
        {
            Vector3 local = localPosition;
            Quaternion localRot = localRotation;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            if (!worldPositionStays)
            {
                localPosition = local;
                localRotation = localRot;
            }
        }

        private void SetWorld(Vector3 newPosition, Quaternion newRotation)
        {
            int n = children.Count;
            Vector3[] childPositions = new Vector3[n];
            Quaternion[] childRotations = new Quaternion[n];
            for (int i = 0; i < n; i++)
            {
                childPositions[i] = children[i].localPosition;
                childRotations[i] = children[i].localRotation;
            }
            worldPosition = newPosition;
            worldRotation = newRotation;
            for (int i = 0; i < n; i++)
            {
                children[i].SetWorld(newPosition + newRotation * childPositions[i], newRotation * childRotations[i]);
            }
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.Euler(eulers);
            rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            SetWorld(point + turn * (position - point), turn * rotation);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position = relativeTo == Space.Self ? position + rotation * translation : position + translation;
        }
    }
}
