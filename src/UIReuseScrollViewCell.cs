using UnityEngine;

/// <summary>
/// Base of the list rows made by UIReuseGrid; each row shows the cell data handed to UpdateData.
/// </summary>
public class UIReuseScrollViewCell : MonoBehaviour
{
    public virtual void UpdateData(IReuseCellData CellData)
    {
    }
}
