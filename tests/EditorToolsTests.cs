using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using Tayx.Graphy.Ram;
using Tayx.Graphy.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Issue 6: the editor tools that Harbour holds, pressed as the inspector does, and the small
/// library pieces.
/// </summary>
public class EditorToolsTests
{
	static T on<T>(string name) where T : Component
	{
		return TestHost.find(name).GetComponent<T>();
	}

	[Fact]
	public void CopyMaterialsGivesEachSubmeshTheMaterialOfTheSourceTriangle()
	{
		using (TestHost host = new TestHost("Harbour"))
		{
			Assert.Contains("fCopyMaterials", host.run("inspector Shed CopyMaterials"));
			// The third submesh's triangle is not in the source: it keeps its material.
			string[] names = on<MeshRenderer>("ShedWalls").sharedMaterials.Select(m => m.name).ToArray();
			Assert.Equal(new[] { "ShedRoof", "ShedWall", "Default" }, names);
		}
	}

	[Fact]
	public void TreeCollidersThinTheBoxThenMakeTheMeshConvex()
	{
		using (TestHost host = new TestHost("Harbour"))
		{
			host.run("inspector Tree SetupTreeBoxCollider");
			Assert.Equal(new Vector3(0.1f, 1f, 0.1f), on<BoxCollider>("Tree").extents);
			Assert.False(on<MeshCollider>("Tree").enabled);

			host.run("inspector Tree SetupDefaultConvexCollider");
			MeshCollider mc = on<MeshCollider>("Tree");
			Assert.True(mc.convex && mc.enabled);
			Assert.Null(on<BoxCollider>("Tree"));
		}
	}

	[Fact]
	public void EverythingButTheBreakablesTurnsStatic()
	{
		using (TestHost host = new TestHost("Harbour"))
		{
			host.run("inspector HarbourProps ToolSetEverythingToStaticExceptBreakables");
			foreach (string name in new[] { "HarbourProps", "Warehouse", "Crane" })
				Assert.True(TestHost.find(name).isStatic, name);
			Assert.False(TestHost.find("Tree").isStatic);
		}
	}

	[Fact]
	public void RenderIconWritesThePngWithItsBackgroundClearWhenTransparent()
	{
		string old = Directory.GetCurrentDirectory();
		string dir = Path.Combine(Path.GetTempPath(), "cargame-icon-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
		try
		{
			using (TestHost host = new TestHost("Harbour"))
			{
				NewIconRenderer nir = on<NewIconRenderer>("IconRenderer");
				host.run("inspector IconRenderer RenderIcon", "frames 1");
				string file = Assert.Single(Directory.GetFiles("screenshots"));
				Assert.Matches(@"^screen_icon_1280x720_\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d\.png$", Path.GetFileName(file));
				Assert.Equal(1280 * 720, nir.stat_backgroundPixels);
				Assert.True(allClear(file, 1280, 720));

				// Without transparency the camera's background stays.
				nir.bTransparency = false;
				File.Delete(file);
				host.run("inspector IconRenderer RenderIcon", "frames 1");
				Assert.False(allClear(Assert.Single(Directory.GetFiles("screenshots")), 1280, 720));
			}
		}
		finally
		{
			Directory.SetCurrentDirectory(old);
			Directory.Delete(dir, true);
		}
	}

	/// <summary>
	/// Whether the PNG is RGBA of that size with every pixel zero (a zero image stays zero under
	/// every row filter, so only the filter bytes may differ).
	/// </summary>
	static bool allClear(string file, int width, int height)
	{
		byte[] png = File.ReadAllBytes(file);
		MemoryStream idat = new MemoryStream();
		for (int at = 8; at < png.Length; )
		{
			int len = (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
			string type = System.Text.Encoding.ASCII.GetString(png, at + 4, 4);
			if (type == "IHDR")
			{
				Assert.Equal(width, (png[at + 10] << 8) | png[at + 11]);
				Assert.Equal(height, (png[at + 14] << 8) | png[at + 15]);
				Assert.Equal(6, png[at + 17]);
			}
			if (type == "IDAT")
				idat.Write(png, at + 8, len);
			at += 12 + len;
		}
		idat.Position = 0;
		MemoryStream raw = new MemoryStream();
		new ZLibStream(idat, CompressionMode.Decompress).CopyTo(raw);
		byte[] rows = raw.ToArray();
		Assert.Equal(height * (1 + 4 * width), rows.Length);
		return rows.Where((b, i) => i % (1 + 4 * width) != 0).All(b => b == 0);
	}

	[Fact]
	public void RamMonitorFollowsTheProcessMemory()
	{
		using (TestHost host = new TestHost("Harbour"))
		{
			RamMonitor ram = on<RamMonitor>("RamMonitor");
			GC.Collect();
			host.run("frames 1");
			float before = ram.MonoRam;
			byte[] block = new byte[64 << 20];
			host.run("frames 1");
			Assert.True(ram.MonoRam - before > 60f, before + " -> " + ram.MonoRam);
			Assert.True(ram.AllocatedRam > 0f && ram.ReservedRam >= ram.AllocatedRam);
			GC.KeepAlive(block);
		}
	}

	[Fact]
	public void SetOneActiveLeavesOnlyTheChosenImageOn()
	{
		EngineHost.Reset();
		List<Image> images = new List<Image>();
		for (int i = 0; i < 3; i++)
			images.Add(new GameObject("Image" + i, typeof(RectTransform)).AddComponent<Image>());
		images.SetOneActive(1);
		Assert.Equal(new[] { false, true, false }, images.Select(im => im.gameObject.activeSelf));
		images.SetOneActive(3);
		Assert.DoesNotContain(images, im => im.gameObject.activeSelf);
		EngineHost.Reset();
	}

	[Fact]
	public void MultiKeyDictionaryCreatesInnerDictionariesOnReadOnly()
	{
		MultiKeyDictionary<string, int, string> d = new MultiKeyDictionary<string, int, string>();
		Assert.False(d.ContainsKey("a", 1));
		Assert.Empty(d);
		d["a"][1] = "x";
		Assert.True(d.ContainsKey("a", 1));
		Assert.False(d.ContainsKey("a", 2));
		Assert.Single(d);
	}
}
