/*
 * Runs after its camera renders and draws a full-screen quad with a material that writes only the
 * alpha channel. Every pixel's alpha is set to the Alpha field, 1.0, and the colour channels are
 * left untouched.
 */
using UnityEngine;

public class HackyRenderTexAlphaFix : MonoBehaviour {

	private Material Mat;
	private float Alpha = 1.0f;
	
	void Start () {
		Mat = new Material(
			"Shader \"Hidden/Clear Alpha\" {"+
			"Properties { _Alpha(\"Alpha\", Float)=1.0 } "+
			"SubShader {" +
			"    Pass {" +
			"        ZTest Always Cull Off ZWrite Off" +
			"        ColorMask A" +
			"        SetTexture [_Dummy] {"+
			"            constantColor(0,0,0,[_Alpha]) combine constant" +
			" }" +
			"    }" +
			"}" +
			"}"
		);
	}
	
	void OnPostRender () {
	    GL.PushMatrix ();
		// LoadOrtho maps 0..1 in x and y to the whole viewport, so the four vertices below cover
		// the screen.
		GL.LoadOrtho ();
		
		Mat.SetFloat("_Alpha", Alpha);		
		Mat.SetPass (0);
		
		GL.Begin (GL.QUADS);
		GL.Vertex3 (0,0,0.1f);
		GL.Vertex3 (1,0,0.1f);
		GL.Vertex3 (1,1,0.1f);
		GL.Vertex3 (0,1,0.1f);
		GL.End ();
		
		GL.PopMatrix ();
	}
	
}
