/*
 * Pans and zooms the map camera and scrolls the water texture to match. Drags go from OnDrag to
 * MoveCam, which scales them by zoom, blocks moves past the limits and sets the water offset.
 * ZoomIn and ZoomOut step ZoomLevel and apply it through UpdateCameraZoom.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapCameraHandler : MonoBehaviour {
	
	public static MapCameraHandler Instance;
	
	public Camera SelfCamera;
	public GameObject MapWaterObject;
	Material WaterMaterial;
	
	float WaterObjWidth;
	float WaterObjHeight;
	
	public Camera WaterCam;
	public float LeftCamLimit = -200;
	public float RightCamLimit = 1500;
	public float UpCamLimit = -300;
	public float DownCamLimit = -900;
	
	float _ZoomLevel = 1f;
	public float ZoomLevel {get{return _ZoomLevel;} private set{_ZoomLevel = value;}}
	public float ScreenMulti {get; private set;}
	
	public List<Transform> Islands = new List<Transform>();
	
	// Use this for initialization
	void Awake ()
	{
		Instance = this;
		
		WaterMaterial = MapWaterObject.renderer.material;
		
		// Screen aspect ratio, for example 1920/1080 ≈ 1.78. It shortens the vertical water tiling
		// to 10/1.78 ≈ 5.6.
		ScreenMulti = (float)Screen.width / (float)Screen.height;
		UVScaleX = 1f;
		
		UVScaleY = 1f;
		
		Vector3 WaterObjSize = MapWaterObject.GetComponent<MeshFilter>().mesh.bounds.size;
		WaterObjWidth = WaterObjSize.x;
		WaterObjHeight = WaterObjSize.y;
		
		UpdateCameraZoom();
	}
	
	public void FocusOnPlayer()
	{
		Vector3 PlayerPos = Motorcycle_Controller.Instance.transform.position;
		
		SelfCamera.transform.localPosition = new Vector3(PlayerPos.x, SelfCamera.transform.localPosition.y, PlayerPos.z);
		// A zero delta moves nothing but refreshes the water offset for the new position.
		MoveCam(Vector2.zero);
	}
	
	public float TestGet = 1.5f;
	float Speed = 200f;
	float UVScaleX = 1f;
	float UVScaleY = 1f;
	
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.U))
		{
			Debug.Log("CamX: " + SelfCamera.transform.localPosition.x);
			Debug.Log("CamZ: " + SelfCamera.transform.localPosition.z);
			Debug.Log("ZoomLevel: " + ZoomLevel);
			
		}
	}
	
	// NGUI sends the map's drags here.
	void OnDrag(Vector2 Delta)
	{
		MoveCam(Delta);
	}
	
	public void MoveCam(Vector2 Delta)
	{
		// Scaling by ZoomLevel keeps a drag moving the map about as far as the finger on screen at
		// any zoom.
		Delta *= ZoomLevel;
		
		float CamX = SelfCamera.transform.localPosition.x;
		float CamZ = SelfCamera.transform.localPosition.z;
		
		// At or past a limit, only the delta sign that moves back inward is kept. Because the
		// check happens before the move, one drag step can overshoot a limit.
		if(CamX <= LeftCamLimit)
		Delta.x = Mathf.Clamp(Delta.x, int.MinValue, 0f);
		else
		if(CamX >= RightCamLimit)
		Delta.x = Mathf.Clamp(Delta.x, 0f, int.MaxValue);
		
		if(CamZ >= UpCamLimit)
		Delta.y = Mathf.Clamp(Delta.y, 0f, int.MaxValue);
		else
		if(CamZ <= DownCamLimit)
		Delta.y = Mathf.Clamp(Delta.y, int.MinValue, 0f);
		
		SelfCamera.transform.localPosition += new Vector3(-Delta.x, 0, -Delta.y);
		
		// The water offset follows where the world origin appears in the viewport, so the texture
		// scrolls with the camera.
		Vector2 ViewportPoint = SelfCamera.WorldToViewportPoint(Vector3.zero);
		
		float NewUVSize = (float)MapIconManager.Instance.SelfUITexture.width/MapIconManager.Instance.SelfUITexture.height;
		NewUVSize *= 1.35f;
		
		
		WaterMaterial.SetTextureOffset("_MainTex", new Vector2(ViewportPoint.x*TestGet*10, ViewportPoint.y*-TestGet*NewUVSize*(10f/ScreenMulti)));
	}
	
	//Automanages and prevents canvas from disapearing in a viewport based zoom approach
	public void UpdateCameraZoom()
	{
		// At ZoomLevel 1, an orthographic size of half the screen height gives one world unit per
		// pixel, and higher levels show more of the map.
		StartCoroutine(LerpToOrtho(Screen.height/2f * ZoomLevel));
	}
	
	IEnumerator LerpToOrtho(float WantedSize)
	{
		float CurSize = SelfCamera.orthographicSize;
		
		bool IsWantedHigher = WantedSize>=CurSize? true : false;
		// The size is assigned at once, so the loop ends after one pass.
		while(CurSize != WantedSize)
		{
			CurSize = WantedSize;
			
			SelfCamera.orthographicSize = CurSize;
			
			WaterMaterial.mainTextureScale = new Vector2(10, 10/ScreenMulti);
			
			yield return null;
		}
	}
	
	public void ZoomOut()
	{
		// Steps of 0.1 up to 0.5, then 0.5 up to a cap of 3; Approximately absorbs float drift.
		// Example: 0.4 to 0.5, then 1.0.
		if(ZoomLevel < .5 && !Mathf.Approximately(ZoomLevel, .5f))
		ZoomLevel += .1f;
		else
		if(ZoomLevel < 3 && !Mathf.Approximately(ZoomLevel, 3f))
		ZoomLevel += .5f;
		else
		ZoomLevel = 3;
		
		UpdateCameraZoom();
	}
	
	public void ZoomIn()
	{
		// Mirrors ZoomOut: 0.5 steps down to 0.5, then 0.1 steps to a floor of 0.2. Example: 1.0
		// to 0.5, then 0.4.
		if(ZoomLevel > .5f && !Mathf.Approximately(ZoomLevel, .5f))
		ZoomLevel -= .5f;
		else
		if(ZoomLevel > .2f && !Mathf.Approximately(ZoomLevel, .2f))
		ZoomLevel -= .1f;
		else
		ZoomLevel = .2f;
		
		UpdateCameraZoom();
	}
	
}
