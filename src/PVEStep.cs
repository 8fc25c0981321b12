/*
 * Runs one PVE step as a chain of callbacks, shared through the PVEGame singleton's STEPACTION,
 * actionDo, actionParam and _fadeDelegate. SetStepInfo stores the step data and posts
 * PVE_WORLD_LOAD with MapLoadAfter as callback, which starts a fade whose finish calls
 * PVEGame.PVEProcessDo. DoPlayDialog plays a cinema or a dialog for the current STEPACTION. Both
 * routes end in DialogFinish, which restores the view and resumes PVEProcessDo or plays the ending
 * cut scene. StepCostSetting hands costs to the UI and posts the monster load, and a separate
 * timer counts playing time.
 */
using System.Collections.Generic;
using UnityEngine;




public class PVEStep
{
	//step time table
	protected bool m_bStepTimeStart;
	protected float m_fTime;
	
	protected long m_nStepCode;
	protected stepInfo m_stepInfo;
	public PVEGameType m_stepGameType;

	
	protected bool m_isCinema = false;

   
	
	#region instance
	public PVEStep ()
	{
		m_isCinema = false;
	}
	
	public void DestroyStep()
	{
	}
	//--------------------------------------------------------
	public void StepUpdate()
	{
		UpdateTimeTable();
	}
	
	public void SetStepInfo(stepInfo info)
	{
        m_stepInfo = null;
        m_stepInfo = info;
		//step info setting
		m_nStepCode = info.code;
		m_stepGameType = GetGameTypeByString( info.gameMode );
		
		PVEGame.Get().STEPACTION = StepAction.MAPLOAD;
		// The same delegate object is kept across steps and only retargeted, so every SetFinish
		// and RemoveFinish call on the fade refers to one instance.
		if( PVEGame.Get()._fadeDelegate == null )
		{
			PVEGame.Get()._fadeDelegate = new EventDelegate( PVEGame.Get(), "PVEProcessDo" );
		}
		else
		{
			PVEGame.Get()._fadeDelegate.Set( PVEGame.Get(), "PVEProcessDo" );
		}
		
		PVEGame.Get().actionDo = MapLoadAfter;
		int step = GameWorld.Get().GetPveInfo().DoStep;
		int all = GameWorld.Get().GetPveInfo().GetAllStepCount();
		PVEUIManager.Get().GetInGameUI().SetStepName(m_nStepCode, step, all );
		//map info , monster info , dialog infos
		//map loaded -->okfunc
		GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_WORLD_LOAD, PVEGame.Get().actionDo);
	}
	
	public void MapLoadAfter()
	{
		PVEGame.Get().STEPACTION = StepAction.FADEIN;

		// For step code 11101 the loading screen is left up here and hidden by CinemaPlay instead.
		if(m_nStepCode != 11101)
		{
			PVEUIManager.Get().GetLoading().transform.gameObject.SetActive(false);
		}

			FadeInStart();
	}
	
	public void FadeInStart()
	{
		PVEUIManager.Get().GetFadeIn().SetFinish(PVEGame.Get()._fadeDelegate);
		PVEUIManager.Get().GetFadeIn().FadeInStart(true);
	}


	public void DoPlayDialog()
	{

		//--- fade in end to do dialog
		
		List<long> dialogKeys = new List<long> ();
		long endDialogKey = 0;
		long nextCinemaKey = 0;
		bool doResult = false;
		
		PVEUIManager.Get().GetInGameUI().SetPausePass(false);
		// Each STEPACTION picks which dialog set to check; in any other state doResult stays false
		// and nothing is shown.
		if (PVEGame.Get().STEPACTION == StepAction.STARTDIALOG) {
			doResult = GameWorld.Get ().GetPveInfo ().CheckDialogStepStart (out dialogKeys, out endDialogKey, out nextCinemaKey);
		} else if (PVEGame.Get().STEPACTION == StepAction.PVESTEPENDDIALOG) {
			doResult = GameWorld.Get ().GetPveInfo ().CheckDialogStepEnd (out dialogKeys, out endDialogKey, out nextCinemaKey);
		} else if (PVEGame.Get().STEPACTION == StepAction.ENDDIALOG) {
			doResult = GameWorld.Get ().GetPveInfo ().CheckDialogEnd (out dialogKeys, out endDialogKey, out nextCinemaKey);
		}
		
		if (doResult) {


			PVEUIManager.Get().GetInGameUI().gameObject.SetActive(false);

			if (nextCinemaKey != 0) {

				m_isCinema = true;
				CinemaPlay(nextCinemaKey);
				
				// The fade finish is removed so the fade in for the cinema does not advance the
				// process; DialogFinish restores it once the cinema ends. A cinema that is not
				// found has already gone on, and a fade it started keeps its finish.
				if (PVEGame.Get().m_selectCinemaItem != null)
				{
					PVEUIManager.Get().GetFadeIn().RemoveFinish(PVEGame.Get()._fadeDelegate);
				
					PVEUIManager.Get().GetFadeIn().FadeInStart(true);
				}

			} else {
				// Matching the game's end dialog key makes DialogFinish play the ending cut scene
				// instead of resuming the process.
				if(endDialogKey == PVEGame.Get().m_endDialogKey)
				{
					PVEGame.Get().m_bEndDialog = true;
				}
				else
				{
					PVEGame.Get().m_bEndDialog = false;
				}
				m_isCinema = false;
				PVEGame.Get().actionParam = null;
				PVEGame.Get().actionParam = DialogFinish;
				PVEUIManager.Get().GetDialog().SetData (dialogKeys, endDialogKey, PVEGame.Get().actionParam);
				PVEUIManager.Get().GetDialog().SetCinemaState(false);
				
			}
		} 

			dialogKeys = null;
	
	}
	
	public void CinemaPlay(long cinemaKey)
	{


		if(m_nStepCode == 11101)
		{
			PVEUIManager.Get().GetLoading().transform.gameObject.SetActive(false);
		}


		PVEGame.Get().m_selectCinemaItem = null;
		cinemaInfo test;
		
		TableManager.Get ().m_cinemaInfoTable.GetData (cinemaKey, out test);
		if(test != null)
		{
			// When several items share the cinema's type name, the last one in iteration order is
			// kept.
			foreach( KeyValuePair<int , CinemaItem> cinema in PVEGame.Get().m_allCinemaItems)
			{
				if(cinema.Value.m_strCinemaName == test.type)
				{
					PVEGame.Get().m_selectCinemaItem = cinema.Value;
				}
			}
			
			if(PVEGame.Get().m_selectCinemaItem != null)
			{
				PVEGame.Get().actionParam = null;
				PVEGame.Get().actionParam = DialogFinish;
				PVEGame.Get().m_cinemaEvent.SetParam(PVEGame.Get().m_selectCinemaItem , PVEGame.Get().actionParam);
			}
			PVEMapManager.Get().ViewCinemaProduce(false);
			PVEGameUnit.Get().ViewCinemaDo( false );
			// With no matching item the cinema is skipped by calling DialogFinish directly;
			// m_isCinema is already true, so the map and units hidden above are shown again.
			if(PVEGame.Get().m_selectCinemaItem == null)
			{
				Debug.LogError(" Cinema Item Not Found !!!!!!!! " + cinemaKey);
				DialogFinish(cinemaKey);
			}
		}
		else
		{
		   // A key missing from the cinema table goes straight to PVEProcessDo, without hiding the
		   // map or units.
		   Debug.LogError(" Cinema Key Wrong !!!!!!!! " + cinemaKey);
		   PVEGame.Get().PVEProcessDo ();
		}
	}
	

	public void DialogFinish(long key)
	{
		MonoBehaviour.print ("produce end ");
		// After a cinema the map and units come back, and the fade finish removed in DoPlayDialog
		// is put back.
		if(m_isCinema)
		{
			PVEGame.Get().m_selectCinemaItem = null;
			PVEMapManager.Get().ViewCinemaProduce(true);
			PVEGameUnit.Get().ViewCinemaDo(true);
			
			PVEUIManager.Get().GetFadeIn ().SetFinish (PVEGame.Get()._fadeDelegate);
		}
		
		if( PVEGame.Get ().m_bEndDialog )
		{
			PVEGame.Get().PlayEndingCutScene();
			
		} else {
			PVEUIManager.Get().GetInGameUI().gameObject.SetActive(true);
			PVEUIManager.Get().GetInGameUI().SetPausePass(true);
			PVEGame.Get().PVEProcessDo ();
		}
	}
	
	
	public void StepCostSetting()
	{
		//cost setting
		int startCount = GameWorld.Get ().GetPveInfo ().GetCurStepInfo ().startCost;
		int endCount = GameWorld.Get ().GetPveInfo ().GetCurStepInfo ().enableCost;

		// Examples: start cost 0 gives (0, 0, false); start 5 and enable 10 give (5, 10, false) on
		// the first step (DoStep 0) and (5, 10, true) on later steps.
		if(startCount == 0)
		{
			PVEUIManager.Get ().GetInGameUI ().FirstSettingCost( startCount , startCount , false);
		}
		else if( GameWorld.Get().GetPveInfo().DoStep == 0)
		{
			PVEUIManager.Get ().GetInGameUI ().FirstSettingCost( startCount , endCount , false);
		}
		else
		{
			PVEUIManager.Get ().GetInGameUI ().FirstSettingCost( startCount , endCount , true);
		}
		
		MonoBehaviour.print ("step cost");
		PVEGame.Get().STEPACTION = StepAction.MONSTERSPAWN;
		
		PVEGame.Get().actionDo = PVEGame.Get ().PVEProcessDo;
		
		// PVEProcessDo is posted as the PVE_MONSTERLOAD parameter, just as MapLoadAfter travels
		// with PVE_WORLD_LOAD.
		GameWorldEventManager.Get().PostNotification(WORLD_EVENT_TYPE.PVE_MONSTERLOAD, PVEGame.Get().actionDo );
	}

	


	/// <summary>
	/// Reads from GameWorld's current step info rather than m_stepInfo.
	/// </summary>
	public int GetStartCost()
	{
		int startCount = GameWorld.Get ().GetPveInfo ().GetCurStepInfo ().startCost;
		return startCount;
	}
	
	public int GetEnableCost()
	{
		int endCount = GameWorld.Get ().GetPveInfo ().GetCurStepInfo ().enableCost;
		return endCount;
	}
	
	public void SetStartedCostSetting()
	{
		int endCount = GameWorld.Get ().GetPveInfo ().GetCurStepInfo ().enableCost;
		PVEUIManager.Get ().GetInGameUI ().StartCostSetting (endCount);
	}
	
	public void FadeOutStart()
	{
		//fadeOut시작
		PVEUIManager.Get().GetFadeIn().SetFinish(PVEGame.Get()._fadeDelegate);
		// With the shared delegate as its finish, the end of this fade hands control back to
		// PVEGame.PVEProcessDo, as in FadeInStart.
		PVEUIManager.Get().GetFadeIn().FadeInStart(false);
	}
	
	#endregion
	
	public void SetGameType(PVEGameType gameType)
	{
		m_stepGameType = gameType;
	}
	public PVEGameType GetStepGameType()
	{
		return m_stepGameType;
	}
	
	public stepInfo GetCurStepInfo()
	{
		return m_stepInfo;
	}
	
	public PVEGameType GetGameTypeByString(string data)
	{
		// Any unknown or null mode string falls back to extermination.
		PVEGameType type = PVEGameType.extermination;
		switch(data)
		{
		case "extermination":
			type = PVEGameType.extermination;
			break;
		case "objectDefense":
			type = PVEGameType.objectDefense;
			break;
		case "timeAttack":
			type = PVEGameType.timeAttack;
			break;
		case "conquer":
			type = PVEGameType.conquer;
			break;
		case "escort":
			type = PVEGameType.escort;
			break;
		case "monsterSnipe":
			type = PVEGameType.monsterSnipe;
			break;
		}
		return type;
	}
	
	
	public void SetTimeTable(bool start)
	{
		// Starting resets the time to 0; stopping only pauses and keeps the elapsed value.
		m_bStepTimeStart = start;
		
		if(start == true)
		{
			m_fTime = 0.0f;
		}
	}

	//update
	public void UpdateTimeTable()
	{
		// Called each frame through PVEStage.Update and StepUpdate, so m_fTime is seconds since
		// SetTimeTable(true).
		if(m_bStepTimeStart)
		{
			m_fTime += Time.deltaTime;
		}
	}
	
	public float GetStepTime()
	{
		return m_fTime;
	}
}
