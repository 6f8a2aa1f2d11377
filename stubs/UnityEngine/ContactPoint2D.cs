// Stand-in for the Unity engine's UnityEngine.ContactPoint2D, not the real thing.
namespace UnityEngine
{
    /// <summary>One point where two 2D colliders touch.</summary>
    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
    }
}
