using Tayx.Graphy.Ram;
using UnityEngine;
using static SceneKit;

/// <summary>
/// Harbour's editor tools, on placeholder objects they act on, away from the roads at (-200, 0, -200):
/// a shed whose submeshes take their materials from a shed model lined up with it, a breakable tree,
/// a root of props to mark static, the icon renderer, the RAM monitor and the store screenshot maker
/// with its button.
/// </summary>
public static class EditorToolsContent
{
	public static void addTools()
	{
		Vector3 at = new Vector3(-200, 0, -200);

		// The model: a square of two triangles, each its own submesh and material.
		GameObject model = obj("ShedModel", null, at);
		model.AddComponent<MeshFilter>().sharedMesh = shedMesh(new[] { 0, 1, 2 }, new[] { 0, 2, 3 });
		model.AddComponent<MeshRenderer>().sharedMaterials = new[] { material("ShedWall", Color.red), material("ShedRoof", Color.grey) };

		// The shed: the same triangles in the other order, and a third one the model lacks.
		Material plain = material("Default", Color.white);
		GameObject shed = obj("Shed", null, at);
		shed.AddComponent<CopyMaterialsFrom>().matsSource = model;
		GameObject walls = obj("ShedWalls", shed.transform);
		walls.AddComponent<MeshFilter>().sharedMesh = shedMesh(new[] { 0, 2, 3 }, new[] { 0, 1, 2 }, new[] { 1, 4, 2 });
		walls.AddComponent<MeshRenderer>().sharedMaterials = new[] { plain, plain, plain };

		// Props to mark static; the tree is a breakable.
		GameObject props = obj("HarbourProps", null, at + new Vector3(20, 0, 0));
		primitive(PrimitiveType.Cube, "Warehouse", props.transform, Vector3.zero);
		primitive(PrimitiveType.Cube, "Crane", props.transform, new Vector3(10, 0, 0));
		GameObject tree = obj("Tree", props.transform, new Vector3(0, 0, 10));
		tree.AddComponent<MeshFilter>().sharedMesh = PrimitiveMeshes.Create(PrimitiveType.Cylinder);
		tree.AddComponent<MeshRenderer>();
		tree.AddComponent<MeshCollider>();
		tree.AddComponent<BoxCollider>();
		tree.AddComponent<Rigidbody>();
		tree.AddComponent<PropBreakForce>();
		props.AddComponent<SetEverythingToStaticExceptBreakables>();

		// The icon renderer clears the background of the level's main camera (Unity's default colour).
		NewIconRenderer nir = obj("IconRenderer", null, at + new Vector3(0, 0, 20)).AddComponent<NewIconRenderer>();
		nir.bTransparency = true;
		nir.targetBackgroundColor = new Color(49 / 255f, 77 / 255f, 121 / 255f, 5 / 255f);

		obj("RamMonitor").AddComponent<RamMonitor>();

		MyScreenshotMaker shots = uiObj("ScreenshotMaker", null).AddComponent<MyScreenshotMaker>();
		button("Screenshots", shots.transform, shots, "TakeHiResShot", "Screenshots");
	}

	/// <summary>
	/// A 1 x 1 wall square in the x-y plane, plus a point beside it; one submesh per triangle given.
	/// </summary>
	static Mesh shedMesh(params int[][] submeshes)
	{
		Mesh m = new Mesh();
		m.name = "Shed";
		m.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0), new Vector3(2, 0, 0) };
		m.subMeshCount = submeshes.Length;
		for (int i = 0; i < submeshes.Length; i++)
			m.SetTriangles(submeshes[i], i);
		m.RecalculateBounds();
		return m;
	}
}
