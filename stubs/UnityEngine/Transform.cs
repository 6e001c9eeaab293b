// Stand-in for Unity: Transform and RectTransform (hierarchy, sibling order, local/world TRS) and RectTransformUtility.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        internal GameObject RootGO { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t.m_GameObject; } }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
                p = t.m_LocalRotation * Vector3.Scale(t.m_LocalScale, p) + t.m_LocalPosition;
            return p;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        // The parent setter and SetParent(p) keep the world position, rotation and scale.
        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == m_Parent) return;
            for (Transform t = p; t != null; t = t.m_Parent)
                if (t == this) { Debug.LogError("Cannot make a transform a child of itself or of its descendants."); return; }
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            World.Unlink(this);
            m_Parent = p;
            if (p != null) p.children.Add(this); else World.roots.Add(m_GameObject);
            if (worldPositionStays)
            {
                rotation = wr;
                position = wp;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            World.Refresh(m_GameObject);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new IndexOutOfRangeException("Transform child out of bounds");
            return children[index];
        }
        // Path of child names ("a/b"); inactive children are found too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.m_GameObject.m_Name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }
        public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }

        IList Siblings => m_Parent != null ? m_Parent.children : World.roots;
        object Self => m_Parent != null ? this : m_GameObject;
        public int GetSiblingIndex() => Siblings.IndexOf(Self);
        public void SetSiblingIndex(int index)
        {
            IList s = Siblings; s.Remove(Self);
            s.Insert(Math.Max(0, Math.Min(index, s.Count)), Self);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] internal Vector2 m_SizeDelta = new Vector2(100, 100), m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        // A root's parent area is the screen.
        Rect ParentRect => m_Parent is RectTransform pr ? pr.rect
            : new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);

        public Rect rect
        {
            get
            {
                Vector2 size = m_SizeDelta + Vector2Scale(m_AnchorMax - m_AnchorMin, ParentRect.size);
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        static Vector2 Vector2Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);

        // Offset of the anchor reference point from the parent's pivot.
        Vector2 AnchorRef()
        {
            Rect pr = ParentRect;
            Vector2 a = m_AnchorMin + Vector2Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
            return new Vector2(pr.x + a.x * pr.width, pr.y + a.y * pr.height);
        }
        /// <summary>
        /// Internal in this stub, unlike Unity, where anchoredPosition is public; the pivot has no
        /// public property here either.
        /// </summary>
        internal Vector2 anchoredPosition
        {
            get => (Vector2)m_LocalPosition - AnchorRef();
            set { Vector2 p = value + AnchorRef(); m_LocalPosition = new Vector3(p.x, p.y, m_LocalPosition.z); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                Vector2 d = value - offsetMax;
                m_SizeDelta += d;
                anchoredPosition += Vector2Scale(d, m_Pivot);
            }
        }
    }

    // Screen and world coincide (no real camera): screen points are world points.
    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Rect r = rect.rect;
            Vector3 a = rect.TransformPoint(new Vector3(r.xMin, r.yMin)), b = rect.TransformPoint(new Vector3(r.xMax, r.yMin));
            Vector3 c = rect.TransformPoint(new Vector3(r.xMax, r.yMax)), d = rect.TransformPoint(new Vector3(r.xMin, r.yMax));
            return Inside(screenPoint, a, b, c) || Inside(screenPoint, a, c, d);
        }
        static bool Inside(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
        {
            float d1 = Side(p, a, b), d2 = Side(p, b, c), d3 = Side(p, c, a);
            return !((d1 < 0 || d2 < 0 || d3 < 0) && (d1 > 0 || d2 > 0 || d3 > 0));
        }
        static float Side(Vector2 p, Vector2 a, Vector2 b) => (p.x - b.x) * (a.y - b.y) - (a.x - b.x) * (p.y - b.y);

        /// <summary>
        /// Always returns true and ignores the camera: x and y are taken straight from the screen
        /// point and z from the rectangle, whereas Unity casts a ray onto the rectangle's plane and
        /// returns false when it misses.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect != null ? rect.position.z : 0f);
            return true;
        }
        /// <summary>
        /// Ignores the camera and always returns true; Unity returns false when the screen ray does
        /// not meet the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
