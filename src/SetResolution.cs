/*
 * Letterboxes the camera to a fixed ManualWidth:ManualHeight ratio and sets the UI root height to
 * match. Awake computes a centred viewport in normalised screen units, and SetScissorRect applies
 * it while rewriting the projection.
 */
using UnityEngine;

public class SetResolution : MonoBehaviour
{
    [SerializeField] private Camera m_Camera;
    [SerializeField] private UIRoot uiRoot;

    [SerializeField] private float ManualWidth = 800;
    [SerializeField] private float ManualHeight = 1280;

    void Awake()
    {
        if (m_Camera == null)
        {
            m_Camera = this.transform.Find("Camera").GetComponent<Camera>();
        }

        float _LetterSidePadding = 0;
        float _LetterTopBottomPadding = 0;
        float _ViewportWidth = 1;
        float _ViewportHeight = 1;

        // A screen narrower than the target keeps full width and gets bars above and below. For
        // example, 720x1600 against 800x1280 gives a height of 0.72 with padding of 0.14.
        if((float)Screen.width / (float)Screen.height < ManualWidth / ManualHeight)
        {
            _ViewportHeight = Screen.width * (ManualHeight / ManualWidth) / Screen.height;
            _LetterTopBottomPadding = (1 - _ViewportHeight) / 2;
            _ViewportHeight -= 0.00001f;
        }
        else
        {
            _ViewportWidth = Screen.height * (ManualWidth / ManualHeight) / Screen.width;
            _LetterSidePadding = (1 - _ViewportWidth) / 2;
            _ViewportWidth -= 0.00001f;
        }

        SetScissorRect(this.m_Camera, new Rect(_LetterSidePadding, _LetterTopBottomPadding, _ViewportWidth, _ViewportHeight));

        // This evaluates to max(ManualHeight, ManualWidth * screen height / screen width). A
        // 720x1600 screen gives 1778, and wider screens stay at 1280.
        uiRoot.manualHeight = Mathf.RoundToInt(Mathf.Max(ManualHeight, ManualHeight * (ManualWidth / (Screen.width * (ManualHeight / Screen.height)))));
    }

    public static void SetScissorRect(Camera cam, Rect r)
    {
        // Clipping a negative origin shrinks the size by the overflow, so the far edge stays where
        // it was.
        if (r.x < 0)
        {
            r.width += r.x;
            r.x = 0;
        }

        if (r.y < 0)
        {
            r.height += r.y;
            r.y = 0;
        }

        r.width = Mathf.Min(1 - r.x, r.width);
        r.height = Mathf.Min(1 - r.y, r.height);

        cam.rect = new Rect(0, 0, 1, 1); // Make sure the camera rect is updated with correct values by assigning its rect to something 
        cam.ResetProjectionMatrix();

        // This is the full-screen projection, captured before the viewport shrinks.
        Matrix4x4 m1 = cam.projectionMatrix;

        cam.rect = r;
        Matrix4x4 m2 = Matrix4x4.TRS(new Vector3(r.x, r.y, 0), Quaternion.identity, new Vector3(r.width, r.height, 1));
        Matrix4x4 scaleMatrix = Matrix4x4.TRS(new Vector3(1f / r.width - 1f, 1f / r.height - 1f, 0f), Quaternion.identity, new Vector3(1f / r.width, 1f / r.height, 1f));
        Matrix4x4 m3 = Matrix4x4.TRS(new Vector3((-r.x * 2 / r.width), (-r.y * 2 / r.height), 0), Quaternion.identity, Vector3.one);
        // The 1/width and 1/height scale and the offset map only the part of the full-screen view
        // under r onto the viewport. The image is cropped, not squeezed. With x 0 and width 1, the
        // x terms are identity.
        cam.projectionMatrix = m3 * scaleMatrix * m1;
    }
}
