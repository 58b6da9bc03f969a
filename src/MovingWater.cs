/*
 * Scrolls this renderer's material texture offset along one or two wave pairs over time and can
 * pulse the material's alpha. Awake takes the renderer's material and caches its colour; Update
 * does nothing when no material was found.
 */
using UnityEngine;

public class MovingWater : MonoBehaviour {
	private Material SelfMaterial;
	private Color SelfColor;
	
	public Vector2 SineAmplitudeXY = new Vector2(0, 0.06f);
	public Vector2 SinePeriodXY = new Vector2(0.2f, 0.28f);
	public Vector2 SineOffsetXY = Vector2.zero;
	
	public bool UseSecondSineWave = true;
	public Vector2 SineAmplitudeXY2 = new Vector2(-0.1f, -0.07f);
	public Vector2 SinePeriodXY2 = new Vector2(0.22f, 0.24f);
	public Vector2 SineOffsetXY2 = Vector2.zero;
	
	public bool ChangeTransparency = true;
	public float TransparencyAmplitude = 0.074f;
	public float TransparencyPeriod = 1.0f;
	public float TransparencyOffset = 0.6f;
	
	void Awake () {
		SelfMaterial = renderer.material;
		
		if(SelfMaterial) {
			// The colour is cached only when ChangeTransparency is set at Awake.
			if(ChangeTransparency)
				SelfColor = SelfMaterial.color;
		} else {
			Debug.LogWarning("Failed to find a water material for MovingWater!", this.gameObject);
		}
	}
	
	void Update () {
		float Timer = Time.time;
		
		if(!SelfMaterial)			return;
		
		// X follows a sine and y a cosine; dividing by local scale keeps the motion steady on
		// larger objects. Example: amplitude 0.06 at y scale 2 moves by 0.03 either way.
		Vector2 TextureOffset = new Vector2((Mathf.Sin(Timer * SinePeriodXY.x) * (SineAmplitudeXY.x / transform.localScale.x) + SineOffsetXY.x), (Mathf.Cos(Timer * SinePeriodXY.y) * (SineAmplitudeXY.y / transform.localScale.y) + SineOffsetXY.y));
		
		// The second wave is added to the first.
		if(UseSecondSineWave) {
			TextureOffset = new Vector2(TextureOffset.x + (Mathf.Sin(Timer * SinePeriodXY2.x) * (SineAmplitudeXY2.x / transform.localScale.x) + SineOffsetXY2.x), TextureOffset.y + (Mathf.Cos(Timer * SinePeriodXY2.y) * (SineAmplitudeXY2.y / transform.localScale.y) + SineOffsetXY2.y));
		}
		
		SelfMaterial.mainTextureOffset = new Vector2(TextureOffset.x, TextureOffset.y);
		
		if(ChangeTransparency) {
			// With defaults alpha swings between 0.526 and 0.674, one cycle about every 6.28
			// seconds.
			float Alpha = (Mathf.Sin(Timer * TransparencyPeriod) * TransparencyAmplitude) + TransparencyOffset;
			SelfColor.a = Alpha;
			SelfMaterial.color = SelfColor;
		}
	}
}
