// Stand-in for Dynamic Bone (global namespace): the base of its colliders, with the placement fields a collider
// reads (axis, centre, inside or outside) and the Collide step a bone chain calls. No bone simulation runs here.
using UnityEngine;

public abstract class DynamicBoneColliderBase : MonoBehaviour
{
    public enum Direction { X, Y, Z }

    public enum Bound { Outside, Inside }

    /// <summary>The local axis the collider is built along (for a plane, its normal).</summary>
    public Direction m_Direction = Direction.Y;

    /// <summary>Centre of the collider in the transform's local space.</summary>
    public Vector3 m_Center = Vector3.zero;

    /// <summary>Whether particles are kept outside the collider or inside it.</summary>
    public Bound m_Bound = Bound.Outside;

    /// <summary>Pushes a particle of the given radius out of (or into) the collider; true when it was touching.</summary>
    public abstract bool Collide(ref Vector3 particlePosition, float particleRadius);
}
