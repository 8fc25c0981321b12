/// <summary>
/// Defines a drag-and-drop container whose reparentTarget falls back to this object's own transform
/// at Start.
/// </summary>
[UnityEngine.AddComponentMenu("NGUI/Interaction/Drag and Drop Container")]
public class UIDragDropContainer : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform reparentTarget;

	protected virtual void Start ()
	{
		if (reparentTarget == null)
		{
			reparentTarget = base.transform;
		}
	}
}
