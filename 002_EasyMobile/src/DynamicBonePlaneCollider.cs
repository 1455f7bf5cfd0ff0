using UnityEngine;

[AddComponentMenu("Dynamic Bone/Dynamic Bone Plane Collider")]
public class DynamicBonePlaneCollider : DynamicBoneColliderBase
{
	private void OnValidate()
	{
	}

	/// <summary>
	/// Takes the particle position by ref, so a collider can move the particle directly.
	/// </summary>
	public override bool Collide(ref Vector3 particlePosition, float particleRadius)
	{
		return false;
	}

	private void OnDrawGizmosSelected()
	{
	}
}
