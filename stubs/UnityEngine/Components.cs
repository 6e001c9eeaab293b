// Stand-in for Unity: the built-in components the scripts use - Camera, Canvas, CanvasGroup, AudioSource, Animator,
// 2D colliders/rigidbody (no physics runs), renderers, ParticleSystem. They hold their values.
using System.Collections.Generic;

namespace UnityEngine
{
    // Screen and world coincide: the mappings are the identity.
    public sealed class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5f;
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
        // The first live, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in World.LiveObjects())
                    if (go.m_Tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.comps) if (c is Camera cam && !cam.destroyed && cam.m_Enabled) return cam;
                return null;
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] bool m_OverrideSorting;
        [SerializeField] int m_SortingOrder;
        public bool overrideSorting { get => m_OverrideSorting; set => m_OverrideSorting = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }

    // Play() plays for the clip's length in scaled time on the frame loop (looping: until Stop); no clip, no play.
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] float m_Volume = 1f;
        bool playing;
        double endTime;
        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public void Play()
        {
            if (!Alive(m_Clip)) return;
            playing = true;
            endTime = World.time + m_Clip.length;
        }
        public void Stop() => playing = false;
        public bool isPlaying
        {
            get
            {
                if (playing && (!Alive(m_Clip) || !m_Enabled || m_GameObject == null || !m_GameObject.Live || !m_Loop && World.time >= endTime - 1e-4))
                    playing = false;
                return playing;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string n) => n == state || state != null && n != null && n.EndsWith("." + state);
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state = "";
        [SerializeField] float m_Speed = 1f;
        /// <summary>
        /// The speed is only stored; no state advances here, so it changes nothing.
        /// </summary>
        public float speed { get => m_Speed; set => m_Speed = value; }
        public void Play(string s) => state = s;
        /// <summary>
        /// The value is stored but never read, so it drives no transition, while in Unity the
        /// parameters steer the controller's transitions.
        /// </summary>
        public void SetBool(string n, bool v) => bools[n] = v;
        /// <summary>
        /// The layer index is ignored; every layer reports the state last passed to Play.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int l) => new AnimatorStateInfo { state = state };
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
    }
    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
    }
    public sealed class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }
    }
    public sealed class PolygonCollider2D : Collider2D { }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] float m_GravityScale = 1f;
        public float gravityScale { get => m_GravityScale; set => m_GravityScale = value; }
    }

    // No physics runs, so none is ever reported.
    public class Collision2D
    {
        internal GameObject other;
        public GameObject gameObject => other;
        public Transform transform => other != null ? other.transform : null;
    }

    public class Renderer : Component
    {
        [SerializeField] int m_SortingOrder;
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[2];
        [SerializeField] Color m_StartColor = Color.white, m_EndColor = Color.white;
        [SerializeField] float m_StartWidth = 1f, m_EndWidth = 1f;
        public int positionCount { get => m_Positions.Length; set => System.Array.Resize(ref m_Positions, System.Math.Max(0, value)); }
        public void SetPosition(int i, Vector3 p) { if (i >= 0 && i < m_Positions.Length) m_Positions[i] = p; }
        public Color startColor { get => m_StartColor; set => m_StartColor = value; }
        public Color endColor { get => m_EndColor; set => m_EndColor = value; }
        public float startWidth { get => m_StartWidth; set => m_StartWidth = value; }
        public float endWidth { get => m_EndWidth; set => m_EndWidth = value; }
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Does nothing here, so no particles are emitted, unlike Unity, which starts the system.
        /// </summary>
        public void Play() { }
    }
}
