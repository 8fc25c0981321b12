/*
 * Shows the user's mana as two fill sprites, a "current/max" label, a full-mana effect and a row
 * of segment sprites sized to the maximum. Awake looks up the child widgets. Init attaches the
 * GameManaSystem and lays out the segments, and after that Update redraws the gauge every frame
 * from that system's values.
 */
using UnityEngine;

public class UIInGameManaGaugeBar : MonoBehaviour
{
	private GameManaSystem		m_UserManaSystem;

	private UILabel				m_labelCost;
	private UISprite			m_spriteGauge;
	private UISprite			m_spriteGaugeLive;
	private UIGrid				m_girdBar;
	public GameObject	effectFull;
	void		Awake()
	{
		m_labelCost			= UnityUtil.FindChildComponent<UILabel>(gameObject, "Label_Cost");
		m_spriteGauge		= UnityUtil.FindChildComponent<UISprite>(gameObject, "Sprite_Gauge");
		// Looked up under the gauge sprite, so the gauge must be found first.
		m_spriteGaugeLive	= UnityUtil.FindChildComponent<UISprite>(m_spriteGauge.gameObject, "Sprite_Gauge_Live");
		m_girdBar			= UnityUtil.FindChildComponent<UIGrid>(gameObject, "Group_Bar_Small");

		effectFull.SetActive(false);
	}

	void	Start()
	{
	}

	void	Update()
	{
		if (m_UserManaSystem == null)
		{
			return;
		}

		m_spriteGaugeLive.fillAmount	= m_UserManaSystem.fGaugeRatio;
		// Cast to float so 3 of 10 fills 0.3 instead of integer division giving 0.
		m_spriteGauge.fillAmount		= (float)m_UserManaSystem.nManaCur / (float)m_UserManaSystem.nManaMax;

		m_labelCost.text				= string.Format("{0}/{1}", m_UserManaSystem.nManaCur, m_UserManaSystem.nManaMax);

		if (m_UserManaSystem.nManaCur == m_UserManaSystem.nManaMax)
		{
			effectFull.SetActive(true);
		}
		else
		{
			effectFull.SetActive(false);
		}
	}

	public void		RepositionManaGaugeBar()
	{
		int		nGaugeMaxWidth	= m_spriteGauge.width;

		// Each segment gets an equal share of the gauge width, e.g. 400 wide with 10 max mana
		// gives 40-unit cells.
		m_girdBar.cellWidth		= (float)nGaugeMaxWidth / (float)m_UserManaSystem.nManaMax;
		m_girdBar.Reposition();

		// Children Sprite_Bar_1 to Sprite_Bar_40 act as a fixed set, and only the first nManaMax
		// stay visible.
		for (int i = 0; i < 40; ++i)
		{
			if (i < m_UserManaSystem.nManaMax)
			{
				UnityUtil.FindChildGameObject(m_girdBar.gameObject, "Sprite_Bar_" + (i + 1)).SetActive(true);
			}
			else
			{
				UnityUtil.FindChildGameObject(m_girdBar.gameObject, "Sprite_Bar_" + (i + 1)).SetActive(false);
			}
		}
	}

	public		void	Init(GameManaSystem system)
	{
		m_UserManaSystem	= system;
		RepositionManaGaugeBar();
	}
}
