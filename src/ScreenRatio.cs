/*
 * Sets orthographic sizes to the design aspect divided by the screen's, for one camera or every
 * camera under kRoot; 1280/720 on a 2400x1080 screen gives 0.8.
 */
using UnityEngine;

public class ScreenRatio : MonoBehaviour {

public float m_fWidth = 1280;
public float m_fHeight = 720;

void ChangeScreenRatio(Transform kRoot ,bool bAll)
{
float fratio = m_fWidth / m_fHeight;

float f = ((float)Screen.width / (float)Screen.height);

float fODrawValue = ( fratio / f );

if (bAll)
{
Camera[] cameras = kRoot.GetComponentsInChildren<Camera>();
foreach(Camera kCam in cameras)
kCam.orthographicSize = fODrawValue;
}
else
{
Camera kCam = kRoot.GetComponent<Camera>();
if ( kCam != null)
kCam.orthographicSize = fODrawValue;
}
}
}
