// Stand-in for the Unity engine API (not Unity itself): Transform, the place of an object in the scene tree.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // Position and rotation only (no scale): world values are worked out from the parents.
    public class Transform : Component, IEnumerable
    {
        private Vector3 localPos;
        private Quaternion localRot = Quaternion.identity;
        private Transform parentTransform;

        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value.Normalized(); }
        }

        public Vector3 position
        {
            get
            {
                if (parentTransform == null)
                {
                    return localPos;
                }
                return parentTransform.position + parentTransform.rotation * localPos;
            }
            set
            {
                if (parentTransform == null)
                {
                    localPos = value;
                }
                else
                {
                    localPos = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                }
            }
        }

        public Quaternion rotation
        {
            get
            {
                if (parentTransform == null)
                {
                    return localRot;
                }
                return parentTransform.rotation * localRot;
            }
            set
            {
                if (parentTransform == null)
                {
                    localRotation = value;
                }
                else
                {
                    localRotation = Quaternion.Inverse(parentTransform.rotation) * value;
                }
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        // Moves this object under p (null: to the scene root); with worldPositionStays the world pose is kept.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform))
            {
                return;
            }
            for (Transform t = p; t != null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, this))
                {
                    throw new ArgumentException("A transform cannot become a child of itself or of its own children.");
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        // A direct child with that name (inactive ones included); "a/b" goes down one level per name.
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public int childCount
        {
            get { return children.Count; }
        }

        // Walks a copy of the children, so destroying or moving them while iterating is safe.
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        // Moves along the local axes.
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        // Turns by Euler angles in degrees, about the local axes.
        public void Rotate(Vector3 eulers)
        {
            localRotation = localRot * Quaternion.Euler(eulers);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude < 1e-12f)
            {
                return;
            }
            rotation = Quaternion.LookRotation(direction);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }
    }
}
