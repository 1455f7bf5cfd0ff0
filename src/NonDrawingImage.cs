/*
 * Invisible UI Graphic: an empty mesh and ignored dirty calls, while it still acts as a raycast
 * area.
 */
using UnityEngine;
using UnityEngine.UI;

public class NonDrawingImage : Graphic
{
	public override void SetMaterialDirty() { }
	public override void SetVerticesDirty() { }

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
	}
}
