/*
 * Shows the result screen after a PVP battle: win or lose banners, both players' names, their
 * point changes and the honor gain, plus a popup when the grade changes. Enabling the panel calls
 * Invalidate, and OnInvalidate sets the flag that lets RefreshSetting run SetData. A running
 * tutorial shows a fixed win with zero values and the tutorial's names. Otherwise every value
 * comes from the current and old fields of the received PVP info. Button handlers close the rank
 * and class popups, or return to the lobby with lobby music.
 */
using UnityEngine;

public class UIPanel_PVPBattleResult : UI_Panel
{
	public UILabel m_Label_PlayerID;

	public UILabel m_Label_PlayerRanking;

	public UILabel m_Label_EnemyID;

	public UILabel m_Label_EnemyRanking;

	public UILabel m_Label_HonorPoint;

	public GameObject m_Object_Win;

	public GameObject m_Object_Lose;

	public GameObject m_Group_Result;

	public GameObject m_Group_RankUp;

	public GameObject m_Group_RankDown;

	public UITexture m_Texture_RankUp;

	public UITexture m_Texture_RankDown;

	public UILabel m_Label_RankUp;

	public UILabel m_Label_RankDown;

	public GameObject m_Group_ClassUP;

	public GameObject m_Group_ClassDown;

	public UILabel m_Label_ClassUP;

	public UILabel m_Label_ClassDown;

	public GameObject[] m_Player_Tower;

	public GameObject[] m_Enemy_Tower;

	public GameObject[] m_Player_Hero;

	public GameObject[] m_Enemy_Hero;

	private bool m_isInvalidateState;

	/// <summary>
	/// Chooses between the rank-up and rank-down views in SetData_Rank.
	/// </summary>
	private bool rankUp = true;

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f);
	}

	private void OnEnable()
	{
		m_isInvalidateState = false;
		Invalidate();
	}

	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;
		RefreshSetting();
	}

	private void RefreshSetting()
	{
		// RefreshSetting fills data only after OnInvalidate has set the flag. OnEnable clears the
		// flag first, so the data comes from the invalidate path.
		if (m_isInvalidateState)
		{
			SetData();
		}
	}

	private void SetData()
	{
		// Both class popups are hidden first, so a grade that has not changed leaves neither of
		// them showing.
		m_Group_ClassUP.SetActive(false);
		m_Group_ClassDown.SetActive(false);
		if (TutorialManager.Get() != null && TutorialManager.Get().isPlay())
		{
			if (m_Object_Win != null)
			{
				m_Object_Win.SetActive(true);
			}
			if (m_Object_Lose != null)
			{
				m_Object_Lose.SetActive(false);
			}
			int num = 0;
			int num2 = 0;
			// The tutorial path shows fixed zeros for rankings and honor instead of reading the
			// received PVP data.
			m_Label_PlayerRanking.text = $"{0} [FFD200FF](+{num})";
			m_Label_EnemyRanking.text = $"{0} [DE0000FF]({num2})";
			m_Label_PlayerID.text = TutorialManager.Get().UserName;
			m_Label_EnemyID.text = TutorialManager.Get().EnemyName;
			int num3 = 0;
			m_Label_HonorPoint.text = $"{0} [FFD200FF](+{num3})";
		}
		else
		{
			if (DataManager.Instance.m_GameResultData.m_PVP_Result_User_Win)
			{
				if (m_Object_Win != null)
				{
					m_Object_Win.SetActive(true);
				}
				if (m_Object_Lose != null)
				{
					m_Object_Lose.SetActive(false);
				}
				// Each delta is the new value minus the old one. For example, 120 - 100 gives "120
				// [FFD200FF](+20)". A negative enemy delta prints its own minus sign, so 90 - 100
				// gives "90 [DE0000FF](-10)".
				int num4 = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint - DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_Old;
				int num5 = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyNew - DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyOld;
				m_Label_PlayerRanking.text = $"{DataManager.Instance.m_RecvPvpInfo.m_nWinPoint} [FFD200FF](+{num4})";
				m_Label_EnemyRanking.text = $"{DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyNew} [DE0000FF]({num5})";
			}
			else
			{
				if (m_Object_Win != null)
				{
					m_Object_Win.SetActive(false);
				}
				if (m_Object_Lose != null)
				{
					m_Object_Lose.SetActive(true);
				}
				int num6 = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint - DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_Old;
				int num7 = DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyNew - DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyOld;
				// On a loss the colors swap: the enemy's change is shown in the gain color with a
				// "+", and the player's in red.
				m_Label_EnemyRanking.text = $"{DataManager.Instance.m_RecvPvpInfo.m_nWinPoint_EnemyNew} [FFD200FF](+{num7})";
				m_Label_PlayerRanking.text = $"{DataManager.Instance.m_RecvPvpInfo.m_nWinPoint} [DE0000FF]({num6})";
			}
			m_Label_PlayerID.text = DataManager.Instance.m_RecvUserData.m_strUserName;
			m_Label_EnemyID.text = DataManager.Instance.m_PVPEnemyInfo.m_Name;
			int num8 = DataManager.Instance.m_RecvPvpInfo.m_nHonor - DataManager.Instance.m_RecvPvpInfo.m_nHonor_Old;
			m_Label_HonorPoint.text = $"{DataManager.Instance.m_RecvPvpInfo.m_nHonor} [FFD200FF](+{num8})";
			// A higher grade than before opens the promotion popup and a lower one opens the
			// demotion popup.
			if (DataManager.Instance.m_RecvPvpInfo.m_nGrade > DataManager.Instance.m_RecvPvpInfo.m_nGrade_Old)
			{
				ClassUP(DataManager.Instance.m_RecvPvpInfo.m_nGrade);
			}
			else if (DataManager.Instance.m_RecvPvpInfo.m_nGrade < DataManager.Instance.m_RecvPvpInfo.m_nGrade_Old)
			{
				ClassDown(DataManager.Instance.m_RecvPvpInfo.m_nGrade);
			}
		}
	}

	private void SetData_Rank()
	{
		m_Group_Result.SetActive(false);
		if (rankUp)
		{
			m_Group_RankUp.SetActive(true);
			m_Group_RankDown.SetActive(false);
			// The texture name is the grade plus one; for grade 2 it loads "Challenge_Class_3".
			// The texture is assigned in the callback once the load completes.
			string path = $"Challenge_Class_{DataManager.Instance.m_RecvPvpInfo.m_nGrade + 1}";
			AssetBundleManager.LoadTexture(path, delegate(Texture tex)
			{
				m_Texture_RankUp.mainTexture = tex;
			});
			m_Label_RankUp.text = DataManager.Instance.m_RecvPvpInfo.m_nLeagueRank.ToString();
			return;
		}
		m_Group_RankUp.SetActive(false);
		m_Group_RankDown.SetActive(true);
		string path2 = $"Challenge_Class_{DataManager.Instance.m_RecvPvpInfo.m_nGrade + 1}";
		AssetBundleManager.LoadTexture(path2, delegate(Texture tex)
		{
			m_Texture_RankDown.mainTexture = tex;
		});
		m_Label_RankDown.text = DataManager.Instance.m_RecvPvpInfo.m_nLeagueRank.ToString();
	}

	private void ClassUP(int grade)
	{
		m_Group_ClassUP.SetActive(true);
		m_Group_ClassDown.SetActive(false);
		// The message uses the grade name that GetPVPRankingGrade returns for grade + 1.
		m_Label_ClassUP.text = $"{CommonDefine.UI.GetPVPRankingGrade(grade + 1)} 등급으로 승급하였습니다.";
	}

	private void ClassDown(int grade)
	{
		m_Group_ClassUP.SetActive(false);
		m_Group_ClassDown.SetActive(true);
		m_Label_ClassDown.text = $"{CommonDefine.UI.GetPVPRankingGrade(grade+ 1)} 등급으로 강등되었습니다.";
	}

	public override void OnButtonClose()
	{
		// Closing restores the lobby music, plays the cancel sound and shows the lobby before this
		// panel hides.
		SoundManager.Get().PlayBGM(SSGBGMType.Lobby, true, true);
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel, false);
		UI.SetVisiblePanel<UIPanel_PVPBattleLobby>(true, null);
		SetVisible(false);
	}

	public void OnButton_CloseRank()
	{
		// Hides both rank views and brings the main result group back.
		m_Group_RankUp.SetActive(false);
		m_Group_RankDown.SetActive(false);
		m_Group_Result.SetActive(true);
	}

	public void OnButton_Class()
	{
		m_Group_ClassUP.SetActive(false);
		m_Group_ClassDown.SetActive(false);
	}
}
