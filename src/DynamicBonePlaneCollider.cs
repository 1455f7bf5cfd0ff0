/*
 * Keeps a sphere on one side of a plane that passes through the transformed m_Center, with the
 * normal taken from the transform's right, up or forward axis. Collide pushes the sphere back
 * along the normal when it crosses the plane. The gizmo draws the plane and its normal.
 */
using UnityEngine;

[AddComponentMenu("Dynamic Bone/Dynamic Bone Plane Collider")]
public class DynamicBonePlaneCollider : DynamicBoneColliderBase
{
	private void OnValidate()
	{
	}

	public override bool Collide(ref Vector3 particlePosition, float particleRadius)
	{
		Vector3 normale = PrendiNormale();
		Vector3 centro = transform.TransformPoint(m_Center);
		// Signed distance of the sphere's center from the plane, measured along the unit normal.
		float distanza = Vector3.Dot(particlePosition - centro, normale);

		// Outside keeps the particle on the normal's side of the plane, Inside on the other side.
		if (m_Bound == Bound.Outside)
		{
			if (distanza < particleRadius)
			{
				// With distanza 0.02 and radius 0.05, the sphere moves 0.03 along the normal, so
				// its center ends exactly one radius in front of the plane.
				particlePosition -= normale * (distanza - particleRadius);
				return true;
			}
		}
		else if (distanza > -particleRadius)
		{
			// With distanza -0.02 and radius 0.05, the sphere moves 0.03 against the normal and
			// ends one radius behind the plane.
			particlePosition -= normale * (distanza + particleRadius);
			return true;
		}

		return false;
	}

	private Vector3 PrendiNormale()
	{
		// Direction.Y and any other value fall through to transform.up.
		switch (m_Direction)
		{
			case Direction.X: return transform.right;
			case Direction.Z: return transform.forward;
			default: return transform.up;
		}
	}

	private void OnDrawGizmosSelected()
	{
		if (!enabled)
			return;

		Gizmos.color = m_Bound == Bound.Outside ? Color.yellow : Color.magenta;

		Vector3 normale = PrendiNormale();
		Vector3 centro = transform.TransformPoint(m_Center);
		// Vector3.up is swapped for Vector3.right when the normal is near vertical, which keeps
		// the cross product from collapsing toward zero.
		Vector3 lato = Vector3.Cross(normale, Mathf.Abs(normale.y) < 0.9f ? Vector3.up : Vector3.right).normalized * transform.lossyScale.x;
		Vector3 altroLato = Vector3.Cross(normale, lato);

		Gizmos.DrawLine(centro - lato, centro + lato);
		Gizmos.DrawLine(centro - altroLato, centro + altroLato);
		Gizmos.DrawLine(centro, centro + normale * 0.1f * transform.lossyScale.x);
	}
}
