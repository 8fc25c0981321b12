/// <summary>
/// Publishes the enabled instance's transform as a static root and caches its child "Background",
/// which OnBackground shows or hides and resizes by grid or button name. Because this state is
/// static, the most recently enabled instance wins.
/// </summary>
[UnityEngine.AddComponentMenu("NGUI/Interaction/Drag and Drop Root")]
public class UIDragDropRoot : UnityEngine.MonoBehaviour
{
	public static UnityEngine.Transform root = null;

	private static UnityEngine.GameObject m_Object_Background;

	private void OnEnable ()
	{
		root = base.transform;
		// The child "Background" must exist, since its gameObject is read directly from the Find
		// result.
		m_Object_Background = root.Find("Background").gameObject;
	}

	private void OnDisable ()
	{
		// Clears root only if it still refers to this instance, but always drops the cached
		// background.
		if (root == base.transform)
		{
			root = null;
		}
		m_Object_Background = null;
	}

	/// <summary>
	/// Does nothing while no instance is enabled. The resize call runs whether enable is true or
	/// false, and unmatched names, including the default empty one, only toggle visibility.
	/// </summary>
	public static void OnBackground (bool enable, string name = "")
	{
		if (m_Object_Background != null)
		{
			m_Object_Background.SetActive(enable);
			if (name.Equals("Hero_Grid"))
			{
				m_Object_Background.GetComponent<ResizeBackground>().SetHero();
			}
			else if (name.Equals("Unit_Grid"))
			{
				m_Object_Background.GetComponent<ResizeBackground>().SetUnit();
			}
			else if (name.Equals("Crest_Grid"))
			{
				m_Object_Background.GetComponent<ResizeBackground>().SetCrest();
			}
			else if (name.Equals("Equip_Grid"))
			{
				m_Object_Background.GetComponent<ResizeBackground>().SetHeroEquip();
			}
			else if (name.Equals("EquipLevelUp_Grid"))
			{
				m_Object_Background.GetComponent<ResizeBackground>().SetEquipLevelUP();
			}
			else if (name.Equals("EquipDivision_Grid"))
			{
				m_Object_Background.GetComponent<ResizeBackground>().SetEquipDivision();
			}
			else if (name.Equals("Button_Weapon_1") || name.Equals("Button_Defense") || name.Equals("Button_Rign_1") || name.Equals("Button_Rign_2") || name.Equals("Button_Accessory_1") || name.Equals("Button_Accessory_2"))
			{
				m_Object_Background.GetComponent<ResizeBackground>().SetList();
			}
		}
	}
}
