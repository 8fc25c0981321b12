// Stand-in for NGUI's UIWidgetContainer: base of the interactive NGUI components.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
