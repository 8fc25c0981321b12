/// <summary>
/// On click, centers this object in its scroll view, using a parent UICenterOnChild if there is
/// one, or else by springing a clipped parent UIPanel to this object's position.
/// </summary>
[UnityEngine.AddComponentMenu("NGUI/Interaction/Center Scroll View on Click")]
public class UICenterOnClick : UnityEngine.MonoBehaviour
{
	private void OnClick ()
	{
		UICenterOnChild component = NGUITools.FindInParents<UICenterOnChild>(base.gameObject);
		UIPanel component2 = NGUITools.FindInParents<UIPanel>(base.gameObject);
		// A parent center-on-child component takes precedence, so the panel path is skipped even
		// while that component is disabled.
		if (component != null)
		{
			if (component.enabled)
			{
				component.CenterOn(base.transform);
			}
		}
		else if (component2 != null)
		{
			if (component2.clipping != 0)
			{
				UIScrollView component3 = component2.GetComponent<UIScrollView>();
				// Negating the object's panel-space position gives the offset that moves it to the
				// panel origin; an object at (120, -40) yields (-120, 40).
				UnityEngine.Vector3 localPoint = -component2.cachedTransform.InverseTransformPoint(base.transform.position);
				// Any axis the scroll view cannot move keeps the panel's current local position.
				if (!component3.canMoveHorizontally)
				{
					localPoint.x = component2.cachedTransform.localPosition.x;
				}
				if (!component3.canMoveVertically)
				{
					localPoint.y = component2.cachedTransform.localPosition.y;
				}
				SpringPanel.Begin(component2.cachedGameObject, localPoint, 6f);
			}
		}
	}
}
