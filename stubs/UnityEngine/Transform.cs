// Stand-in for the Unity engine: a transform's place in the world through its parent chain.
using System.Collections.Generic;

namespace UnityEngine {
    public enum Space { World, Self }

    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        /// <summary>
        /// Unlike Unity, which folds the parent's rotation into lossy scale, this stub multiplies
        /// the scales axis by axis and ignores rotation.
        /// </summary>
        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        /// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
        public Transform parent {
            get { return parentTransform; }
            // Unity also adjusts localScale to keep the world scale and refuses a parent that is
            // this transform or one of its descendants; this stub keeps localScale unchanged and
            // makes no such check.
            set {
                var p = position;
                var r = rotation;
                Attach(value);
                position = p;
                rotation = r;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) {
            return children[index];
        }

        internal void Attach(Transform value) {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Translate(float x, float y, float z, Transform relativeTo) {
            var translation = new Vector3(x, y, z);
            position += relativeTo == null ? translation : relativeTo.rotation * translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        Vector3 TransformPoint(Vector3 point) {
            point = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? point : parentTransform.TransformPoint(point);
        }

        Vector3 InverseTransformPoint(Vector3 point) {
            if (parentTransform != null) point = parentTransform.InverseTransformPoint(point);
            var p = Quaternion.Inverse(localRotation) * (point - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }
    }

    public class RectTransform : Transform {
    }
}
