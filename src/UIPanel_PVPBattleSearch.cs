/*
 * Plays the pre-battle versus sequence and then loads the gameplay scene. Enabling the panel hides
 * every element and calls Invalidate. OnInvalidate then fills the player's name, rank and three
 * heroes, followed by the enemy's, with each hero sliding in on a staggered delay. A fade-in of
 * the VS mark triggers SetInfoOut when it finishes, which slides the heroes out and, after one
 * second, closes the panel and loads "SceneGamePlay". Hero data is read from indexes 0 to 2 of
 * each deck list, so both decks need at least three heroes.
 */
using System.Collections;
using UnityEngine;

public class UIPanel_PVPBattleSearch : UI_Panel
{
	public UILabel m_Label_UserName;

	public UILabel m_Label_UserRank;

	public UILabel m_Label_EnemyName;

	public UILabel m_Label_EnemyRank;

	public UILabel m_Label_Time;

	public GameObject m_Object_Find;

	public GameObject m_Object_VS;

	public GameObject m_Object_Player;

	public GameObject m_Object_Enemy;

	public UIPVPBattleSearch_Hero m_Object_UserHero_1;

	public UIPVPBattleSearch_Hero m_Object_UserHero_2;

	public UIPVPBattleSearch_Hero m_Object_UserHero_3;

	public UIPVPBattleSearch_Hero m_Object_EnemyHero_1;

	public UIPVPBattleSearch_Hero m_Object_EnemyHero_2;

	public UIPVPBattleSearch_Hero m_Object_EnemyHero_3;

	public UITexture m_Texture_User_ClassIcon;

	public UITexture m_Texture_Enemy_ClassIcon;

	public UISprite m_Sprite_Cancel;

	public TweenAlpha m_TweenAlpha_VS;

	private bool m_isInvalidateState;

	protected override void OnAwake()
	{
		UI.AddPanel(this);
		EnableFade(0.2f);
	}

	private void OnEnable()
	{
		// Everything is hidden first so each opening replays the slide-in sequence from an empty
		// screen.
		m_Object_UserHero_1.gameObject.SetActive(false);
		m_Object_UserHero_2.gameObject.SetActive(false);
		m_Object_UserHero_3.gameObject.SetActive(false);
		m_Object_EnemyHero_1.gameObject.SetActive(false);
		m_Object_EnemyHero_2.gameObject.SetActive(false);
		m_Object_EnemyHero_3.gameObject.SetActive(false);
		m_Object_Find.SetActive(false);
		m_Object_VS.SetActive(false);
		m_Object_Player.SetActive(false);
		m_Object_Enemy.SetActive(false);
		m_isInvalidateState = false;
		Invalidate();
	}

	protected override void OnInvalidate()
	{
		m_isInvalidateState = true;
		SetUserInfo();
	}

	public void SetUserInfo()
	{
		m_Label_UserName.text = DataManager.Instance.m_RecvUserData.m_strUserName;
		// The player's rank label shows the league rank, while the enemy's label shows the enemy
		// info's own rank field.
		m_Label_UserRank.text = DataManager.Instance.m_RecvPvpInfo.m_nLeagueRank.ToString();
		m_Object_Find.SetActive(true);
		m_Object_Player.SetActive(true);
		m_Object_UserHero_1.gameObject.SetActive(true);
		m_Object_UserHero_2.gameObject.SetActive(true);
		m_Object_UserHero_3.gameObject.SetActive(true);
		m_Object_UserHero_1.SetData(DataManager.Instance.m_PVP_DeckData.m_List_Heroes[0]);
		m_Object_UserHero_2.SetData(DataManager.Instance.m_PVP_DeckData.m_List_Heroes[1]);
		m_Object_UserHero_3.SetData(DataManager.Instance.m_PVP_DeckData.m_List_Heroes[2]);
		// The delays of 0.2, 0.4 and 0.6 s make the three heroes arrive one after another. The
		// enemy side uses the same delays.
		m_Object_UserHero_1.SetMoveIn(0.2f, isPlayer: true);
		m_Object_UserHero_2.SetMoveIn(0.4f, isPlayer: true);
		m_Object_UserHero_3.SetMoveIn(0.6f, isPlayer: true);
		SetEnemyInfo();
	}

	public void SetEnemyInfo()
	{
		// The find indicator that SetUserInfo just turned on is hidden here, because this call
		// follows it immediately.
		m_Object_Find.SetActive(false);
		m_Object_Enemy.SetActive(true);
		m_Label_EnemyName.text = DataManager.Instance.m_PVPEnemyInfo.m_Name;
		m_Label_EnemyRank.text = DataManager.Instance.m_PVPEnemyInfo.m_Rank.ToString();
		m_Object_EnemyHero_1.gameObject.SetActive(true);
		m_Object_EnemyHero_2.gameObject.SetActive(true);
		m_Object_EnemyHero_3.gameObject.SetActive(true);
		m_Object_EnemyHero_1.SetData(DataManager.Instance.m_PVP_Enemy_DeckData.m_List_Heroes[0]);
		m_Object_EnemyHero_2.SetData(DataManager.Instance.m_PVP_Enemy_DeckData.m_List_Heroes[1]);
		m_Object_EnemyHero_3.SetData(DataManager.Instance.m_PVP_Enemy_DeckData.m_List_Heroes[2]);
		m_Object_EnemyHero_1.SetMoveIn(0.2f, isPlayer: false);
		m_Object_EnemyHero_2.SetMoveIn(0.4f, isPlayer: false);
		m_Object_EnemyHero_3.SetMoveIn(0.6f, isPlayer: false);
		ViewVS(1f);
	}

	private void ViewVS(float delayTime)
	{
		m_Object_VS.SetActive(true);
		m_TweenAlpha_VS.ResetToBeginning();
		// The VS mark fades from 0 to 1 over 0.5 s after the given delay, which is 1 s from
		// SetEnemyInfo.
		m_TweenAlpha_VS.delay = delayTime;
		m_TweenAlpha_VS.from = 0f;
		m_TweenAlpha_VS.to = 1f;
		m_TweenAlpha_VS.duration = 0.5f;
		// Registering SetInfoOut as the finish callback chains the exit animation and scene load
		// to the end of this fade.
		m_TweenAlpha_VS.SetOnFinished(SetInfoOut);
		m_TweenAlpha_VS.Play(true);
	}

	private void SetInfoOut()
	{
		m_Object_UserHero_1.SetMoveOut(0.2f, isPlayer: true);
		m_Object_UserHero_2.SetMoveOut(0.4f, isPlayer: true);
		m_Object_UserHero_3.SetMoveOut(0.6f, isPlayer: true);
		m_Object_EnemyHero_1.SetMoveOut(0.2f, isPlayer: false);
		m_Object_EnemyHero_2.SetMoveOut(0.4f, isPlayer: false);
		m_Object_EnemyHero_3.SetMoveOut(0.6f, isPlayer: false);
		// The one-second wait gives the staggered slide-outs, which start within 0.6 s, time to
		// play before the scene changes.
		StartCoroutine(BattleStart(1f));
	}

	private IEnumerator BattleStart(float time)
	{
		yield return new WaitForSeconds(time);
		OnButtonClose();
		GameSceneManager.Instance.LoadScene("SceneGamePlay");
	}

	private IEnumerator DelayClose(float time)
	{
		yield return new WaitForSeconds(time);
		// After the delay, closes this panel and shows the lobby instead of loading the battle.
		OnButtonClose();
		UI.SetVisiblePanel<UIPanel_PVPBattleLobby>(true, null);
	}

	public void OnButton_FindCancel()
	{
		SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
		// Only the find indicator and the player's heroes are removed here; the panel itself stays
		// open.
		m_Object_Find.SetActive(false);
		m_Object_UserHero_1.SetMoveOut(0.2f, isPlayer: true);
		m_Object_UserHero_2.SetMoveOut(0.4f, isPlayer: true);
		m_Object_UserHero_3.SetMoveOut(0.6f, isPlayer: true);
	}

	public void Callback_RoomOut()
	{
		OnButtonClose();
	}
}
