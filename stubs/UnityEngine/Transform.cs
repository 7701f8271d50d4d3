// Stand-in for Unity's UnityEngine.Transform: the parent/child hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPositionField;
        internal Quaternion localRotationField = Quaternion.identity;
        internal Vector3 localScaleField = Vector3.one;
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        protected Transform() { }

        public bool hasChanged { get; set; } = true;

        // ---- hierarchy ----
        public Transform parent { get => parentField; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField) return;
            for (var t = p; t != null; t = t.parentField)
                if (t == this) { Debug.LogError("Cannot set the parent of '" + name + "' to itself or one of its children."); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            var oldScene = root.gameObject.sceneData;
            SetParentRaw(p);
            if (p == null) gameObject.sceneData = oldScene;
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                if (p != null)
                {
                    Vector3 ps = p.lossyScale;
                    scale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                }
                localScaleField = scale;
            }
            hasChanged = true;
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive && !nowActive) Engine.Deactivate(gameObject);
            else if (!wasActive && nowActive) Engine.Activate(gameObject);
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        internal void SetParentRaw(Transform p)
        {
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
        }

        internal void TakeOver(Transform old)
        {
            localPositionField = old.localPositionField; localRotationField = old.localRotationField; localScaleField = old.localScaleField;
            parentField = old.parentField;
            if (parentField != null) parentField.children[parentField.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var c in children) c.parentField = this;
            old.children.Clear();
            old.parentField = null;
        }

        public Transform root { get { var t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// This iterates over a copy of the child list taken when enumeration starts, so children
        /// added, removed or reordered meanwhile are not seen. Unity's enumerator reads the live
        /// children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentField) if (t == p) return true; return false; }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetSiblingIndex(int index)
        {
            // A transform with no parent keeps its place here, while Unity reorders it among the
            // scene's root objects.
            if (parentField == null) return;
            var list = parentField.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        // ---- local and world values ----
        public Vector3 localPosition { get => localPositionField; set { localPositionField = value; hasChanged = true; } }
        public Quaternion localRotation { get => localRotationField; set { localRotationField = value; hasChanged = true; } }
        public Vector3 localScale { get => localScaleField; set { localScaleField = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get => localRotationField.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentField == null ? localPositionField : parentField.TransformPoint(localPositionField);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentField == null ? localRotationField : parentField.rotation * localRotationField;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(localPositionField, localRotationField, localScaleField);
                return parentField == null ? m : parentField.localToWorldMatrix * m;
            }
        }

        // ---- conversions ----
        public Vector3 TransformPoint(Vector3 p)
        {
            p = localPositionField + localRotationField * Vector3.Scale(localScaleField, p);
            return parentField == null ? p : parentField.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentField != null) p = parentField.InverseTransformPoint(p);
            return InverseScale(Quaternion.Inverse(localRotationField) * (p - localPositionField));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        Vector3 InverseScale(Vector3 v) => new Vector3(Div(v.x, localScaleField.x), Div(v.y, localScaleField.y), Div(v.z, localScaleField.z));

        // ---- movement ----
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo) => ApplyRotation(Quaternion.Euler(eulers), relativeTo);
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        void ApplyRotation(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRotationField * q;
            else rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
        }
    }
}
