/// <summary>
/// Passes press, drag and scroll events from this object on to a UIDraggableCamera, which is looked
/// up among the parents on Awake if none was assigned. Each event is passed on only while this
/// component and its object are active and the camera exists and is enabled.
/// </summary>
[UnityEngine.ExecuteInEditMode]
[UnityEngine.AddComponentMenu("NGUI/Interaction/Drag Camera")]
public class UIDragCamera : UnityEngine.MonoBehaviour
{
	public UIDraggableCamera draggableCamera;

	private void Awake ()
	{
		if (draggableCamera == null)
		{
			draggableCamera = NGUITools.FindInParents<UIDraggableCamera>(base.gameObject);
		}
	}

	private void OnPress (bool isPressed)
	{
		if (base.enabled && NGUITools.GetActive(base.gameObject) && draggableCamera != null && draggableCamera.enabled)
		{
			draggableCamera.Press(isPressed);
		}
	}

	private void OnDrag (UnityEngine.Vector2 delta)
	{
		if (base.enabled && NGUITools.GetActive(base.gameObject) && draggableCamera != null && draggableCamera.enabled)
		{
			draggableCamera.Drag(delta);
		}
	}

	private void OnScroll (float delta)
	{
		if (base.enabled && NGUITools.GetActive(base.gameObject) && draggableCamera != null && draggableCamera.enabled)
		{
			draggableCamera.Scroll(delta);
		}
	}
}
