/*
 * Both the TextMesh and the parent Renderer are measured in screen pixels by projecting the
 * corners of their world bounds through the main camera. Comparing those sizes gives the shrink
 * factor. UpdateScale runs in OnEnable when UpdateOnEnable is set, otherwise once in Start. In
 * both cases Awake must first have captured the original scale and the TextMesh.
 */
using UnityEngine;
/// <summary>
/// Scales the TextMesh down so it fits inside a parent Renderer, or inside a pixel size override when no parent is set.
/// Extra space can be reserved around the parent's edges.
/// </summary>
public class ScaleToParentTextMesh : MonoBehaviour
{
    private TextMesh SelfTextMesh;
    public Renderer ParentRenderer;
    public int PixelWidthOverride, PixelHeightOverride;
    public float ExtraSpaceWidth;
    public float ExtraSpaceHeight;
    private Vector3 OrigScale;
    public bool KeepProportions = true, ScaleExtraSpace = true;
    public bool UpdateOnEnable = true;

    private void Awake()
    {
        OrigScale = transform.localScale;
        SelfTextMesh = GetComponent<TextMesh>();
    }

    private void OnEnable()
    {
        if (UpdateOnEnable)
            UpdateScale();
    }

    private void Start()
    {
        if (!UpdateOnEnable)
            UpdateScale();
    }
    private void UpdateScale()
    {
        // Resetting to the original scale first makes the bounds measure unscaled text, so
        // repeated calls don't compound the shrinking.
        transform.localScale = OrigScale;

        // The corners use the bounds' min and max x and y at the centre depth, then are projected
        // to screen pixels.
        Vector3 SelfMeshTopLeft = new Vector3(SelfTextMesh.renderer.bounds.min.x, SelfTextMesh.renderer.bounds.min.y, SelfTextMesh.renderer.bounds.center.z);
        Vector3 SelfMeshBotRight = new Vector3(SelfTextMesh.renderer.bounds.max.x, SelfTextMesh.renderer.bounds.max.y, SelfTextMesh.renderer.bounds.center.z);

        Vector2 SelfHeightWidth = GetMeshHeightWidth(Camera.main.WorldToScreenPoint(SelfMeshTopLeft),
                                                     Camera.main.WorldToScreenPoint(SelfMeshBotRight), false);

        Vector2 ParentHeightWidth = Vector2.zero;

        float ScaleX = 1;
        float ScaleY = 1;

        if (ParentRenderer != null)
        {
            Vector3 ParentMeshTopLeft = new Vector3(ParentRenderer.renderer.bounds.min.x, ParentRenderer.renderer.bounds.min.y, ParentRenderer.renderer.bounds.center.z);
            Vector3 ParentMeshBotRight = new Vector3(ParentRenderer.renderer.bounds.max.x, ParentRenderer.renderer.bounds.max.y, ParentRenderer.renderer.bounds.center.z);

            ParentHeightWidth = GetMeshHeightWidth(Camera.main.WorldToScreenPoint(ParentMeshTopLeft),
                                                            Camera.main.WorldToScreenPoint(ParentMeshBotRight), true);
        }
        else
        {
            // Without a parent, the overrides are taken as raw screen pixels, with no reference
            // scaling and no extra space removed.
            ParentHeightWidth = new Vector2(PixelWidthOverride, PixelHeightOverride);
        }

        // Example: text 300 px wide in a 240 px parent gives ScaleX 0.8, and with KeepProportions
        // Y is also 0.8.
        if (SelfHeightWidth.x > ParentHeightWidth.x)
        {
            ScaleX = ParentHeightWidth.x / SelfHeightWidth.x;
            if (KeepProportions)
                ScaleY = ScaleX;
        }

        if (SelfHeightWidth.y > ParentHeightWidth.y && !KeepProportions)
        {
            ScaleY = ParentHeightWidth.y / SelfHeightWidth.y;
        }

       

        // Depth scale keeps its original value.
        transform.localScale = new Vector3(OrigScale.x * ScaleX, OrigScale.y * ScaleY, OrigScale.z);
    }

    /// <summary>
    /// Extra space is subtracted only for the parent, and sizes are rounded to whole pixels. For
    /// example, 20 extra on a 1600-wide screen with ScaleExtraSpace removes 40 px.
    /// </summary>
    private Vector2 GetMeshHeightWidth(Vector3 TopLeft, Vector3 BotRight, bool IsParent)
    {
        float ScreenWidth = Mathf.Round(BotRight.x - TopLeft.x - (IsParent ? (ExtraSpaceWidth * (ScaleExtraSpace ? Screen.width / 800f : 1)) : 0));
        float ScreenHeight = Mathf.Round(BotRight.y - TopLeft.y - (IsParent ? (ExtraSpaceHeight * (ScaleExtraSpace ? Screen.height / 480f : 1)) : 0));
        return new Vector2(ScreenWidth, ScreenHeight);
    }
}
