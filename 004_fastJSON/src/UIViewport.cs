using UnityEngine;

/// <summary>
/// This script can be used if you want a camera to only render within the specified region of the screen.
/// This is useful if you have a camera hierarchy for a split-screen game, and you want different UI to
/// appear on top of each camera's viewport. In this case you would attach a camera to each player, then
/// attach a UIViewport to that same game object, and parent your UI to it.
/// </summary>

[ExecuteInEditMode, AddComponentMenu("NGUI/UI/Viewport Camera"), RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen pixels divided by screen size give Unity's 0..1 viewport rect, whose y axis
            // starts at the bottom, so br.y is the bottom edge. For example, tl (100,500) and br
            // (300,200) on a 1000x1000 screen give x 0.1, y 0.2, width 0.2, height 0.3.
            Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
                (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

            // The orthographic size scales with the rect's share of screen height, so world units
            // per pixel match a full-screen camera of size fullSize.
            float size = fullSize * rect.height;

            if (rect != mCam.rect)
                mCam.rect = rect;

            if (mCam.orthographicSize != size)
                mCam.orthographicSize = size;
        }
    }
}
