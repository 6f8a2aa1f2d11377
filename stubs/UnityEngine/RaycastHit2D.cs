// Stand-in for the Unity engine's UnityEngine.RaycastHit2D, not the real thing.
namespace UnityEngine
{
    /// <summary>What a 2D ray met; collider is null when it met nothing.</summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 centroid { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
}
