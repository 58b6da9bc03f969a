/*
 * These tests open the map overlay over arcade level 1 and check how its camera follows the plane,
 * how dragging and zooming are limited, the island, plane and trail icons, and the water texture
 * scroll. ShowMap starts the level, lets it run 1.2 s in 0.1 s steps, and moves the plane 100
 * units off the first island along x and z before opening the map.
 */
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

// The map overlay over an arcade level.
public class MapTests : GameTest
{
	MapCameraHandler Map;
	Transform Icons, Plane;

	void ShowMap()
	{
		Start();
		EnterLevel();
		Host.Seconds(1.2f, 0.1f);
		Plane = Motorcycle_Controller.Instance.transform;
		// Subtracting the height difference puts the plane at its own height, offset only in x and
		// z.
		Plane.position = Scene.Islands[0] - new Vector3(100, Scene.Islands[0].y - Plane.position.y, 100);
		Scene.Tap(BT.ShowMap);
		Host.Frames(1);
		Map = MapCameraHandler.Instance;
		Icons = MapIconManager.Instance.transform;
	}

	UISprite Icon(int i) { return Icons.GetChild(i).GetComponent<UISprite>(); }

	[Fact]
	public void MapFocusesOnThePlaneAndMarksIslandsAndTheTrail()
	{
		ShowMap();
		Assert.True(NGUI_ScreenManager.Instance.IsOverlayVisible("Map"));
		Vector3 cam = Map.SelfCamera.transform.position;
		Assert.Equal(Plane.position.x, cam.x, 2);
		Assert.Equal(Plane.position.z, cam.z, 2);
		// The camera starts at zoom 1, an orthographic size of 360, and each zoom level scales
		// that size.
		Assert.Equal(360f, Map.SelfCamera.orthographicSize);
		Host.Drag(Map.gameObject, new Vector2(100, 50));
		// Dragging by (100, 50) moves the camera the opposite way in x and z.
		Assert.Equal(cam - new Vector3(100, 0, 50), Map.SelfCamera.transform.position);
		// The water scrolls with the map, its vertical offset scaled by the 16:9 map texture's aspect.
		Vector3 origin = Map.SelfCamera.WorldToViewportPoint(Vector3.zero);
		Assert.Equal(origin.y * -1.5f * (1280f / 720f * 1.35f) * (10f / Map.ScreenMulti), Map.MapWaterObject.renderer.material.mainTextureOffset.y, 3);
		Host.Drag(Map.gameObject, new Vector2(0, -50)); // outward past the upper limit: held
		Assert.Equal(cam - new Vector3(100, 0, 50), Map.SelfCamera.transform.position);

		Assert.True(Icon(0).gameObject.activeSelf);
		// The second island icon stays hidden until two zoom-out steps, after which it shows 15
		// wide.
		Assert.False(Icon(1).gameObject.activeSelf);
		Assert.Equal("star", Icon(0).spriteName);
		Assert.Equal("Island 1", Icon(0).GetComponentInChildren<UILabel>().text);
		Assert.Equal(740f, Icon(0).transform.localPosition.x, 0);
		Assert.Equal(460f, Icon(0).transform.localPosition.y, 0);
		Assert.Equal("GrayPlane", Icon(2).spriteName);

		Plane.position += new Vector3(0, 0, 10);
		Host.Frames(2);
		// One 10-unit move and two frames leave three trail points. Icon 3 is the first trail dot.
		Assert.Equal(3, MapLineRendererManager.Instance.FlightPositions.Count);
		Assert.Equal("dot_white", Icon(3).spriteName);

		Scene.Tap(BT.MapZoomOut);
		Scene.Tap(BT.MapZoomOut);
		Host.Frames(2);
		Assert.True(Icon(1).gameObject.activeSelf);
		Assert.Equal(15, Icon(1).width);
		Scene.Tap(BT.HideMap);
		Assert.False(NGUI_ScreenManager.Instance.Map.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// From zoom 1, zooming out goes up by 0.5 to 3 and zooming in drops to 0.5 and then by 0.1 to
	/// 0.2. The last tap in each row checks that the limit holds.
	/// </summary>
	[Theory]
	[InlineData(BT.MapZoomOut, new[] { 1.5f, 2f, 2.5f, 3f, 3f })]
	[InlineData(BT.MapZoomIn, new[] { 0.5f, 0.4f, 0.3f, 0.2f, 0.2f })]
	public void MapZoomStepsStopAtTheirLimits(BT button, float[] levels)
	{
		ShowMap();
		foreach (float level in levels)
		{
			Scene.Tap(button);
			Host.Frames(1);
			Assert.Equal(level, Map.ZoomLevel, 3);
			Assert.Equal(360f * level, Map.SelfCamera.orthographicSize, 1);
		}
	}

	[Fact]
	public void TrailKeepsFewerPointsThanItsDecayLimitAndFadesWithAge()
	{
		ShowMap();
		MapLineRendererManager.Instance.DecayLimit = 4;
		for (int i = 0; i < 5; i++)
		{
			Plane.position += new Vector3(10, 0, 0);
			Host.Frames(1);
		}
		// With a decay limit of 4, five moves leave 3 points, fewer than the limit.
		Assert.Equal(3, MapLineRendererManager.Instance.FlightPositions.Count);
		Host.Frames(1);
		// Older dots fade, going from alpha 0.75 to 0.5, while keeping their white colour.
		Assert.Equal(0.75f, Icon(3).alpha, 3);
		Assert.Equal(0.5f, Icon(4).alpha, 3);
		Assert.Equal(new Color(1, 1, 1, 0.5f), Icon(4).color);
	}
}
