/*
 * Fills the shop's diamond, mileage and honor labels, and switches which one of the three matching
 * objects is active.
 */
using UnityEngine;

public class UIShop_Top : MonoBehaviour
{
	public GameObject	m_Object_Diamond	= null;
	public GameObject	m_Object_Mileage	= null;
	public GameObject	m_Object_Honor		= null;

	public UILabel		m_Label_Diamond			= null;
	public UILabel		m_Label_Mileage			= null;
	public UILabel		m_Label_Honor			= null;



	public void SetData()
	{
		if (m_Label_Diamond != null)
		{
			// All three labels are filled from the same cash amount.
			m_Label_Diamond.text = string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_nCash);
		}

		if (m_Label_Mileage != null)
		{
			m_Label_Mileage.text = string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_nCash);
		}

		if (m_Label_Honor != null)
		{
			m_Label_Honor.text = string.Format("{0:#,##0}", DataManager.Instance.m_RecvUserData.m_nCash);
		}
	}

	/// <summary>
	/// Each Open method activates exactly one of the three objects and deactivates the other two.
	/// </summary>
	public void OpenDiamond()
	{
		m_Object_Diamond.SetActive(true);
		m_Object_Mileage.SetActive(false);
		m_Object_Honor.SetActive(false);
	}

	public void OpenMileage()
	{
		m_Object_Diamond.SetActive(false);
		m_Object_Mileage.SetActive(true);
		m_Object_Honor.SetActive(false);
	}

	public void OpenHonor()
	{
		m_Object_Diamond.SetActive(false);
		m_Object_Mileage.SetActive(false);
		m_Object_Honor.SetActive(true);
	}

	public void OnButton_Diamond()
	{
        // The diamond shop opens only when the callback receives a non-null panel.
        UI.SetVisiblePanel<UIPanel_Shop>(true, (panel) =>
        {
            if (panel != null)
            {
                panel.OpenDiamondShop();
            }
        });
	}

}
