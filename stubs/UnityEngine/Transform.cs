// Stand-in for the Unity engine: Transform and RectTransform (every transform is a RectTransform).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A direct child of that name, active or not.</summary>
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (parent != null) parent.children.Remove(this);
            else Engine.Roots.Remove(gameObject);
            parent = p;
            if (p != null) p.children.Add(this);
            else Engine.Roots.Add(gameObject);
            if (p != null && gameObject.activeInHierarchy && !Engine.Building) Engine.Wake(gameObject);
        }

        /// <summary>
        /// For a root object this stub gives index 0, and SetSiblingIndex does nothing, where Unity
        /// orders roots within the scene.
        /// </summary>
        public int GetSiblingIndex() { return parent == null ? 0 : parent.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(System.Math.Max(0, System.Math.Min(index, parent.children.Count)), this);
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }
}
