/*
 * Shrinks the GUIText on this object so it fits an available width and height. That space comes
 * from a parent GUITexture's screen rect or from pixel overrides on an 800×480 reference, minus
 * reserved extra space. Optionally the text is then shifted by that extra space according to its
 * alignment. This runs in Start and again whenever ForceUpdate is called.
 */
using UnityEngine;
public class ScaleToParent : MonoBehaviour
{
    public float ExtraSpaceWidth;
    public float ExtraSpaceHeight;

    public bool KeepProportions = true, ScaleExtraSpace = true;

    private Vector3 OrigScale, OrigPos;
    public GUITexture ParentGUITexture;

    public int PixelWidthOverride, PixelHeightOverride;

    public bool DoAlignment;

    private void Awake()
    {
        OrigScale = transform.localScale;
        OrigPos = transform.localPosition;
    }

    public void ForceUpdate()
    {
        UpdateScale();
    }

    private void Start()
    {
        UpdateScale();
    }

    private void UpdateScale()
    {
        float ScaleX = 1;
        float ScaleY = 1;

        float ParentsWidth = 0;
        float ParentsHeight = 0;

        if (ParentGUITexture != null && PixelWidthOverride <= 0)
        {
            // The parent rect is used only when PixelWidthOverride is zero or negative. With
            // ScaleExtraSpace, the extra space is scaled from the 800×480 reference.
            ParentsWidth = ParentGUITexture.GetScreenRect().width - ExtraSpaceWidth * (ScaleExtraSpace ? Screen.width / 800f : 1);
            ParentsHeight = ParentGUITexture.GetScreenRect().height - ExtraSpaceHeight * (ScaleExtraSpace ? Screen.height / 480f : 1);
        }
        else
        {
            // Example: a 200 px override on a 1600-wide screen becomes 400, and 10 extra scaled to
            // 20 leaves 380.
            ParentsWidth = (PixelWidthOverride * (Screen.width / 800f)) - (ExtraSpaceWidth * (ScaleExtraSpace ? Screen.width / 800f : 1));
            ParentsHeight = (PixelHeightOverride * (Screen.height / 480f)) - (ExtraSpaceHeight * (ScaleExtraSpace ? Screen.height / 480f : 1));
        }

        float MeshWidth = guiText.GetScreenRect().width;
        float MeshHeight = guiText.GetScreenRect().height;

        // Text is only ever shrunk. With KeepProportions the width ratio is applied to both axes,
        // and height is not checked separately.
        if (MeshWidth > ParentsWidth)
        {
            ScaleX = ParentsWidth / MeshWidth;
            if (KeepProportions)
                ScaleY = ScaleX;
        }

        if (MeshHeight > ParentsHeight && !KeepProportions)
        {
            ScaleY = ParentsHeight / MeshHeight;
        }

        transform.localScale = new Vector3(OrigScale.x * ScaleX, OrigScale.y * ScaleY);

        if (DoAlignment)
        {
            switch (guiText.alignment)
            {
                case TextAlignment.Left:
                    // The offset is the extra space in pixels divided by the camera's pixel width.
                    // Left alignment moves the text left, Right moves it right, and other
                    // alignments leave the position unchanged.
                    transform.localPosition = new Vector3(-(ExtraSpaceWidth * (ScaleExtraSpace ? Screen.width / 800f : 1) / Camera.main.pixelWidth), 0, 0) + OrigPos;
                    break;
                case TextAlignment.Right:
                    transform.localPosition = new Vector3((ExtraSpaceWidth * (ScaleExtraSpace ? Screen.width / 800f : 1) / Camera.main.pixelWidth), 0, 0) + OrigPos;
                    break;
            }
        }
    }
}
