/*
 * Shows one enemy icon with a boss marker and opens an info panel for that enemy. SetData keeps
 * the EnemyInfo for OnButton_Info and finds the sprite through the monster table and then the
 * model table.
 */
using UnityEngine;

public class UIListItem_Enemy : UIReuseScrollViewCell
{
	public UISprite m_Sprite_Enemy;
	public UISprite m_Sprite_BG;
	public GameObject m_Object_Boss;

	EnemyInfo m_SelectEnemy;

	public override void UpdateData(IReuseCellData CellData)
	{
		UIListItem_EnemyCellData data = CellData as UIListItem_EnemyCellData;
		if (data == null)
			return;

		SetData(data.m_Info);
	}

	public void SetData(EnemyInfo info)
	{
		m_SelectEnemy = info;

		// The boss marker starts hidden so a reused cell doesn't keep it, and only monster rank 2
		// shows it.
		m_Object_Boss.SetActive(false);

		monsterInfo monster;
		TableManager.Get().m_MonsterInfoTable.GetData(info.code, out monster);

		if(monster != null)
		{
			if (monster.rank.Equals(2))
			{
				m_Object_Boss.SetActive(true);
			}
			else
			{
				m_Object_Boss.SetActive(false);
			}

			modelInfo model;
			TableManager.Get().m_ModelInfoTable.GetData(monster.modelCode, out model);
			m_Sprite_Enemy.spriteName = model.modelCodeName;
		}
	}
	public void OnButton_Info()
	{
		if(m_SelectEnemy != null)
		{
			UI.SetVisiblePanel<UIPanel_Info>(true, uiPanel =>
			{
				if (uiPanel != null)
				{
					// The panel gets a zero vector along with the stored enemy.
					uiPanel.SetData(new Vector3(), m_SelectEnemy);
				}
			});
		}
	}
}

/// <summary>
/// Pairs a step type string with the unit code that SetData uses for the monster table lookup.
/// </summary>
public class EnemyInfo
{
	public string stepType;
	public long code;

	public EnemyInfo(string type, long unitcode)
	{
		stepType = type;
		code = unitcode;
	}

}

public class UIListItem_EnemyCellData : IReuseCellData
{
	public int m_Index;

	public EnemyInfo m_Info;

	public UIListItem_EnemyCellData(int index, EnemyInfo info)
	{
		m_Index = index;
		m_Info = info;
	}

	public int Index
	{
		get
		{
			return m_Index;
		}
		set
		{
			m_Index = value;
		}
	}
}
