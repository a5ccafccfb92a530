/*
 * Runs the Harbour scene's editor tools through TestHost's inspector command and checks the
 * components, static flags, files and memory figures they leave, then tests a list extension and a
 * nested dictionary directly. Each scene test owns a TestHost that its using block disposes. The
 * two screenshot tests run inside inTempDir, so the relative "screenshots" folder is created in a
 * new temporary directory and removed afterwards. The last two tests build their objects without a
 * host.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Tayx.Graphy.Ram;
using Tayx.Graphy.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The editor tools that Harbour holds, pressed as the inspector does, and the small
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
			// Passes only if the inspector command's output mentions fCopyMaterials.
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
			// After the convex setup the box collider is gone, so on returns null for it.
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
			// Tree stays non-static, so the tool treats it as one of the breakables.
			Assert.False(TestHost.find("Tree").isStatic);
		}
	}

	[Fact]
	public void RenderIconWritesThePngWithItsBackgroundClearWhenTransparent()
	{
		inTempDir(() =>
		{
			using (TestHost host = new TestHost("Harbour"))
			{
				NewIconRenderer nir = on<NewIconRenderer>("IconRenderer");
				host.run("inspector IconRenderer RenderIcon", "frames 1");
				// One render writes exactly one file.
				string file = Assert.Single(Directory.GetFiles("screenshots"));
				// The name carries the stub Screen's 1280x720 and a timestamp.
				Assert.Matches(@"^screen_icon_1280x720_\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d\.png$", Path.GetFileName(file));
				// The stub Texture2D.ReadPixels fills every pixel with the camera background, so
				// all 1280 × 720 = 921,600 pixels count as background.
				Assert.Equal(1280 * 720, nir.stat_backgroundPixels);

				// Without transparency the camera's background stays.
				nir.bTransparency = false;
				host.run("inspector IconRenderer RenderIcon", "frames 1");
				// With transparency off, no background pixel is turned into Color.clear.
				Assert.DoesNotContain(Color.clear, nir.screenShot.GetPixels());
			}
		});
	}

	[Fact]
	public void ScreenshotsButtonWritesEachStoreSizeAfterTheClickOnly()
	{
		inTempDir(() =>
		{
			using (TestHost host = new TestHost("Harbour"))
			{
				host.run("frames 10");
				// Ten frames without the click produce no screenshots folder at all.
				Assert.False(Directory.Exists("screenshots"));
				host.run("click Screenshots", "frames 10");
				string[] shots = Directory.GetFiles("screenshots").Select(f =>
				{
					byte[] png = File.ReadAllBytes(f);
					// Stripping the timestamp makes the names comparable from run to run.
					string name = Regex.Replace(Path.GetFileName(f), @"_\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d\.png$", "");
					// A PNG holds an 8-byte signature, the IHDR chunk's length and type, then
					// width at offset 16 and height at offset 20, both big-endian; this reads the
					// size actually written.
					return name + " " + BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)) + "x" + BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20));
				}).OrderBy(n => n, StringComparer.Ordinal).ToArray();
				Assert.Equal(new[] {
					"screen_hi_Landscape-12.9 inch_2732x2048 2732x2048",
					"screen_hi_Landscape-5.5 inch_2208x1242 2208x1242",
					"screen_hi_Portrait-12.9 inch_2048x2732 2048x2732",
					"screen_hi_Portrait-5.5 inch_1242x2208 1242x2208",
				}, shots);
			}
		});
	}

	/// <summary>
	/// Changes the process-wide current directory, so tests using it depend on relative paths
	/// resolving inside the new directory.
	/// </summary>
	static void inTempDir(Action body)
	{
		string old = Directory.GetCurrentDirectory();
		// A GUID in "N" form gives each call its own directory.
		string dir = Path.Combine(Path.GetTempPath(), "cargame-shots-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
		try
		{
			body();
		}
		finally
		{
			// Restoring first means the directory is no longer current when it is deleted along
			// with everything in it.
			Directory.SetCurrentDirectory(old);
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void RamMonitorFollowsTheProcessMemory()
	{
		using (TestHost host = new TestHost("Harbour"))
		{
			RamMonitor ram = on<RamMonitor>("RamMonitor");
			// Collecting before the baseline keeps earlier garbage from being freed between the
			// two readings, which could hide the rise.
			GC.Collect();
			host.run("frames 1");
			float before = ram.MonoRam;
			// 64 << 20 is 67,108,864 bytes, 64 MiB; the check below expects MonoRam to grow by
			// more than 60 of its units.
			byte[] block = new byte[64 << 20];
			host.run("frames 1");
			Assert.True(ram.MonoRam - before > 60f, before + " -> " + ram.MonoRam);
			// Keeps the block reachable until after the second reading, so the collector cannot
			// free it first.
			GC.KeepAlive(block);
		}
	}

	[Fact]
	public void SetOneActiveLeavesOnlyTheChosenImageOn()
	{
		// No TestHost here, so engine state is reset before and after to keep these objects out of
		// other tests.
		EngineHost.Reset();
		List<Image> images = new List<Image>();
		for (int i = 0; i < 3; i++)
			images.Add(new GameObject("Image" + i, typeof(RectTransform)).AddComponent<Image>());
		images.SetOneActive(1);
		Assert.Equal(new[] { false, true, false }, images.Select(im => im.gameObject.activeSelf));
		// Index 3 matches none of the three images, so all end inactive.
		images.SetOneActive(3);
		Assert.DoesNotContain(images, im => im.gameObject.activeSelf);
		EngineHost.Reset();
	}

	[Fact]
	public void MultiKeyDictionaryCreatesInnerDictionariesOnReadOnly()
	{
		MultiKeyDictionary<string, int, string> d = new MultiKeyDictionary<string, int, string>();
		Assert.False(d.ContainsKey("a", 1));
		// ContainsKey creates no inner dictionary, so the outer one is still empty.
		Assert.Empty(d);
		d["a"][1] = "x";
		Assert.True(d.ContainsKey("a", 1));
		Assert.False(d.ContainsKey("a", 2));
		// Reading d["a"] created the inner dictionary; the outer one now has one entry.
		Assert.Single(d);
	}
}
