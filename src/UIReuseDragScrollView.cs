using UnityEngine;

/// <summary>
/// Drag-scroll marker on list rows; ScrollStop is raised while a row itself is being dragged.
/// </summary>
public class UIReuseDragScrollView : UIDragScrollView
{
    public bool ScrollStop = false;
}
