/*
 * Places UI sprite markers on a map texture for each island and for each recorded trail point.
 * Start creates one island marker per island in MapCameraHandler; each Update, while playing or
 * loading, projects island centres and the trail positions from MapLineRendererManager through the
 * map camera into viewport space, scales them to the texture size, and shows, moves and styles or
 * hides each marker. Marker objects are kept in lists with matching active-state lists, so
 * SetActive runs only when a state changes. Hidden markers are not destroyed here and are reused
 * by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapIconManager : MonoBehaviour {
	public static MapIconManager Instance;
	
	public UITexture SelfUITexture;
	
	/// <summary>
	/// Index i of Markers and MarkerStates is island i and its cached active flag; the flag starts
	/// true when the marker is created.
	/// </summary>
	private List<GameObject> Markers = new List<GameObject>();
	private List<bool> MarkerStates = new List<bool>();
	
	private List<GameObject> LineMarkers = new List<GameObject>();
	private List<bool> LineMarkerStates = new List<bool>();
	
	private int MarkerCount = 0;
	
	public GameObject IconTemplate_Island;
	public GameObject IconTemplate_Trail;
	
	void Awake() {
		Instance = this;
	}
	
	void Start() {
		for(int i = 0; i < MapCameraHandler.Instance.Islands.Count; i++) {
			CreateMarkerIfNeeded(i);
		}
	}
	
	/// <summary>
	/// Hides every existing island and trail marker without destroying them; a marker shows again
	/// the next Update in which its point is in view.
	/// </summary>
	public void ResetMarkers() {
		for(int i = 0; i < Markers.Count; i++) {
			SetMarkerState(false, i);
		}
		
		for(int i = 0; i < LineMarkers.Count; i++) {
			SetLineMarkerState(false, i);
		}
	}
	
	/// <summary>
	/// IDs past the end are ignored, and a state that already matches returns early. Example:
	/// SetMarkerState(false, 5) with three markers does nothing.
	/// </summary>
	private void SetMarkerState(bool Active, int ID) {
		if(MarkerStates.Count > ID) {
			if(MarkerStates[ID] == Active)				return;
			
			Markers[ID].SetActive(Active);
			MarkerStates[ID] = Active;
		}
	}
	
	/// <summary>
	/// Add appends at index Count, so callers request IDs in order from the current count, as Start
	/// and Update do. Island depth 10 sits below trail dots (11) and the plane (12).
	/// </summary>
	private void CreateMarkerIfNeeded(int ID) {
		if(Markers.Count <= ID) {
			GameObject SelfMarker = NGUITools.AddChild(gameObject, IconTemplate_Island);
			Markers.Add(SelfMarker);
			Markers[ID].GetComponent<UISprite>().depth = 10;
			MarkerStates.Add(true);
		}
	}
	
	
	private void SetLineMarkerState(bool Active, int ID) {
		if(LineMarkerStates.Count > ID) {
			if(LineMarkerStates[ID] == Active)				return;
			
			LineMarkers[ID].SetActive(Active);
			LineMarkerStates[ID] = Active;
		}
	}
	
	private void CreateLineMarkerIfNeeded(int ID) {
		if(LineMarkers.Count <= ID) {
			GameObject LineMarker = NGUITools.AddChild(gameObject, IconTemplate_Trail);
			LineMarkers.Add(LineMarker);
			LineMarkers[ID].GetComponent<UISprite>().depth = 11;
			LineMarkerStates.Add(true);
		}
	}
	
	void Update () {
		if(!GamemodeManager.Instance.IsPlaying && !GamemodeManager.Instance.IsLoading)		return;
		
		
		float CurrentZoomLevel = MapCameraHandler.Instance.ZoomLevel;
		Vector3 FlatPlayerPosition = MapCameraHandler.Instance.SelfCamera.transform.position;
		FlatPlayerPosition.y = 0;
		
		// Assumes Islands holds at least as many entries as Markers.
		for(int i = 0; i < Markers.Count; i++) {
			Vector3 IslandPosition = MapCameraHandler.Instance.Islands[i].renderer.bounds.center;
			// The centre is flattened to y = 0, like the trail points.
			IslandPosition.y = 0;
			
				//Get the viewport position of the island:
				Vector2 IslandViewport = MapCameraHandler.Instance.SelfCamera.WorldToViewportPoint(IslandPosition);
				
				//If the island is on the screen, display the marker.
				if(IslandViewport.x <= 1 && IslandViewport.x >= 0 && IslandViewport.y <= 1 && IslandViewport.y >= 0) {
					// Viewport coordinates from 0 to 1 on both axes mean the point is inside the
					// camera view.
					SetMarkerState(true, i);
					//Multiply by the size of the UITexture that we are projecting on, to map to the texture itself.
					IslandViewport.x *= SelfUITexture.width;
					// Example: viewport (0.5, 0.25) on a 512 by 256 texture gives local position
					// (256, 64).
					IslandViewport.y *= SelfUITexture.height;
					
					//Apply the vector that results to the position of the marker.
					Markers[i].transform.localPosition = IslandViewport;
					
					UISprite MarkerSprite = Markers[i].GetComponent<UISprite>();
					
					MarkerSprite.spriteName = "star";
					// Above zoom 1 the star shrinks: zoom 2 gives 15; at or below 1 it stays 30.
					MarkerSprite.width = CurrentZoomLevel > 1.0f ? Mathf.RoundToInt(30 / CurrentZoomLevel) : 30;
					MarkerSprite.height = CurrentZoomLevel > 1.0f ? Mathf.RoundToInt(30 / CurrentZoomLevel) : 30;
					
					UILabel IslandName = Markers[i].GetComponentInChildren<UILabel>();
					
					if(IslandName != null) {
						// The label shows the 1-based island number, so island index 0 reads as 1.
						IslandName.text = FPLocalization.Instance.GetTS("island") + " " + FPLocalization.Instance.LocalizedNumbers(i + 1);
					}
				} else {
					//Hide the icon, since the island is off the screen.
					SetMarkerState(false, i);
				}
		}
		
		
		// Draws fading away line
		
		if(MapLineRendererManager.Instance == null)				return;
		// Without a trail source or any recorded points, only island markers are updated.
		if(MapLineRendererManager.Instance.FlightPositions.Count <= 0)				return;
		
		List<Vector3> Positions = MapLineRendererManager.Instance.FlightPositions;
		int DecayLimit = MapLineRendererManager.Instance.DecayLimit;
		
		// Trail markers are created as the list grows; markers with an index past the current
		// count keep their last state.
		for(int i = 0; i < Positions.Count; i++) {
			CreateLineMarkerIfNeeded(i);
			
			Vector2 LineMarkerPos = MapCameraHandler.Instance.SelfCamera.WorldToViewportPoint(Positions[i]);
			
			if(LineMarkerPos.x <= 1 && LineMarkerPos.x >= 0 && LineMarkerPos.y <= 1 && LineMarkerPos.y >= 0) {
				SetLineMarkerState(true, i);
				//Multiply by the size of the UITexture that we are projecting on, to map to the texture itself.
				LineMarkerPos.x *= SelfUITexture.width;
				LineMarkerPos.y *= SelfUITexture.height;
				
				LineMarkers[i].transform.localPosition = LineMarkerPos;
				
				UISprite MarkerSprite = LineMarkers[i].GetComponent<UISprite>();
				
				// Index 0 is the newest point, drawn as the plane icon turned by the negative of
				// the body's yaw. Unlike islands, sizes are not capped below zoom 1: zoom 0.5
				// gives 70.
				if(i == 0) {
					MarkerSprite.spriteName = "GrayPlane";
					MarkerSprite.width = Mathf.RoundToInt(35 / CurrentZoomLevel);
					MarkerSprite.height = Mathf.RoundToInt(35 / CurrentZoomLevel);
					MarkerSprite.depth = 12;
					MarkerSprite.transform.localEulerAngles = new Vector3(MarkerSprite.cachedTransform.localEulerAngles.x, MarkerSprite.cachedTransform.localEulerAngles.y, -Motorcycle_Controller.Instance.body.transform.localEulerAngles.y);
				} else {
					MarkerSprite.spriteName = "dot_white";
					MarkerSprite.width = Mathf.RoundToInt(17 / CurrentZoomLevel);
					MarkerSprite.height = Mathf.RoundToInt(17 / CurrentZoomLevel);
					MarkerSprite.depth = 11;
					// Colour moves from green to white over the first tenth of DecayLimit: with
					// 100, i = 5 is halfway and i of 10 or more is white.
					MarkerSprite.color = Color.Lerp(Color.green, Color.white, Mathf.Clamp((float)i / ((float)DecayLimit / 10), 0, 1));
					
					// Alpha falls linearly with age: i = 50 of 100 gives 0.5.
					MarkerSprite.alpha = 1 - ((float)i / (float)DecayLimit);
					
				}
			} else {
				SetLineMarkerState(false, i);
			}
		}
	}
}
