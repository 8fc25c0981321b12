/*
 * Registers the notice panel with UI and enables its fade on awake.
 */
using UnityEngine;

public class UIPanel_PVENotice : UI_Panel
{
    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0.0f);
    }
}
