// Stand-in for NGUI's UIButtonScale: scales a target on hover/press; nothing is scaled here.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
