/*
 * Drives the Demo scene through TestKit commands and checks what a player would see: the loading
 * panel closing and listing file data, the plane face under the moving cube turning blue, collider
 * gizmos drawn where the colliders are, and an animation trigger that plays at once while a later
 * one queues. Each test starts the engine afresh, either with a "scene Demo" command or by passing
 * the scene name to TestKit.Start.
 */
using System.Linq;
using ProBuilder2.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class DemoTests
	{
		[Fact]
		public void D1_Loading_panel_waits_for_ads_and_cloud_then_lists_file_data()
		{
			TestKit.Start();
			TestKit.Do("scene Demo");
			GameObject panel = GameObject.Find("LoadingPanel");
			Text text = TestKit.Find<Text>("CharText");
			// The panel must still be showing before the wait, so this check has to come before
			// the half-second wait.
			Assert.True(panel.activeSelf);
			TestKit.Do("wait 0.5");
			Assert.False(panel.activeSelf);
			// The match covers the closing color tag, line breaks and bold markup exactly, so any
			// change of wording or markup fails it.
			Assert.Contains("Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n0 - ", text.text);
			Assert.Contains("Не загружены данные по Crosspromo и Youtube\n", text.text);
			TestKit.Do("click btnReward");
			Assert.Equal("Reward\n", text.text);
			TestKit.Do("click btnRestart");
			// Restart reloads the scene, so the old panel is destroyed and compares equal to null
			// under Unity's overloaded equality.
			Assert.True(panel == null);
			Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		}

		[Fact]
		public void D2_Only_the_face_nearest_the_moving_cube_is_blue()
		{
			TestKit.Start("Demo");
			pb_Object plane = Object.FindObjectOfType<pb_Object>();
			Transform cube = GameObject.Find("Cube").transform;
			pb_Face before = null;
			// Two rounds of three engine steps: the second blue face must be a different face from
			// the first, proving the highlight follows the cube.
			for (int run = 0; run < 2; run++)
			{
				EngineHost.Run(3);
				pb_Face blue = Assert.Single(plane.faces, f => f.color == Color.blue);
				Assert.Equal(plane.faces.Length - 1, plane.faces.Count(f => f.color == Color.white));
				// A face has four vertices, so exactly four mesh colors are blue.
				Assert.Equal(4, plane.GetComponent<MeshFilter>().sharedMesh.colors.Count(c => c == Color.blue));
				Vector3 local = plane.transform.InverseTransformPoint(cube.position);
				// The face center is the mean of its four distinct vertices; the cube is brought
				// into the plane's local space so both are compared on x and z within just over
				// one unit.
				Vector3 center = blue.distinctIndices.Aggregate(Vector3.zero, (s, i) => s + plane.vertices[i]) / 4;
				Assert.True(Mathf.Abs(center.x - local.x) <= 1.01f && Mathf.Abs(center.z - local.z) <= 1.01f);
				Assert.NotSame(before, blue);
				before = blue;
			}
		}

		[Fact]
		public void D3_Collider_gizmos_are_drawn_where_the_colliders_are()
		{
			TestKit.Start("Demo");
			string gizmos = TestKit.Do("gizmos");
			// Each expected line is a substring match on the dumped gizmo text, so number
			// formatting must match exactly.
			foreach (string shape in new[] { "DrawCube center=(0.0, 0.0, 0.0) size=(6.0, 1.0, 1.0) color=RGBA(0.000, 1.000, 0.000, 0.300)",
				"DrawWireCube center=(0.0, 0.0, 0.0) size=(6.0, 1.0, 1.0) color=RGBA(0.000, 1.000, 0.000, 1.000)",
				"DrawSphere center=(5.0, 0.0, 0.0) radius=0.5", "DrawWireSphere center=(5.0, 0.0, 0.0) radius=0.5",
				"DrawSphere center=(10.0, 0.5, 0.0) radius=0.5", "DrawSphere center=(10.0, -0.5, 0.0) radius=0.5",
				"DrawMesh mesh=Quad position=(15.0, 0.0, 0.0) rotation=(0.0, 0.0, 0.0) scale=(2.0, 1.0, 2.0)" })
				Assert.Contains(shape, gizmos);
		}

		[Fact]
		public void D4_Action_plays_at_once_broadcasts_its_event_and_queues_after_must_end()
		{
			TestKit.Start("Demo");
			TestKit.Do("wait 0.5");
			Animation anim = TestKit.Find<Animation>("Model");
			TestKit.Do("send AnimHelper SetTrigger attack");
			Assert.True(anim.IsPlaying("attack"));
			Assert.Equal(2f, anim["attack"].speed);
			Assert.Equal("Reward\n", TestKit.Find<Text>("CharText").text);
			TestKit.Do("send AnimHelper SetTrigger idle");
			// The look dump shows attack still playing with idle queued behind it.
			Assert.Contains("animation attack queue idle action attack", TestKit.Do("look"));
		}
	}
}
