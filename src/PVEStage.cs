/*
 * Single live stage object that holds the current PVEStep and turns world events into step
 * actions. Stage info setting builds or refreshes the step, and dialog, cost, deploy and next-step
 * events are forwarded to it. Update advances the step's timer every frame. Moving on runs
 * NextStepFadeOut first. NextStepInfoRefresh then advances the step index, reloads the step and
 * resets units and deck as the new step's info asks.
 */
using UnityEngine;



public class PVEStage : MonoBehaviour {

	private static PVEStage m_Instance;

	public static PVEStage Get()
	{
		return m_Instance;
	}

	public long m_nStageCode;
	public PVEStep m_Step;


	// Use this for initialization
	void Awake()
	{
		m_Instance = this;
		InitializeStage ();
	}

	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if(m_Step != null)
		{
			m_Step.StepUpdate();
		}
	}

	void OnDestroy()
	{	
		RemoveEvent ();

		if(m_Step != null)
		{
			m_Step.DestroyStep();
		}
		m_Step = null;

		m_Instance = null;
	}

	public void InitializeStage()
	{
		RegistEvent ();

		m_nStageCode = 0;
		m_Step = null;
	}
	//-------------------------------------------------------

	//load map info and enemy monster info
	public void SettingStageInfo()
	{

		// STEPACTION is set before StepSetting, which moves it on to MAPLOAD inside SetStepInfo.
		PVEGame.Get().STEPACTION = StepAction.INITSETTING;
		m_nStageCode = GameWorld.Get().GetPveInfo().GetStageCode();
		StepSetting ();
	}


	#region step

	public void StepSetting()
	{
		// One PVEStep object is reused across steps; only its info is replaced.
		if(m_Step == null)
		{
			m_Step = new PVEStep();
		}

		m_Step.SetStepInfo (GameWorld.Get().GetPveInfo().GetCurStepInfo ());
	}

	public PVEStep GetStep()
	{
		return m_Step;
	}
	#endregion
	#region Dialog
	public void DialogView()
	{
		if(m_Step != null)
		{
			m_Step.DoPlayDialog();
		}
	}

	#endregion
	#region cost & Deploy

	public void StepFirstCostSetting()
	{
		if(m_Step != null)
		{
			m_Step.StepCostSetting();
		}
	}

	public void UnitDeployStart()
	{
		if(m_Step == null)
		{
			return;
		}
		// Only extermination shows the step notice here; the other game types do nothing at this
		// point.
		switch (m_Step.GetStepGameType())
		{
		case PVEGameType.extermination:
			ExterminateDeploy();
			break;
		case PVEGameType.objectDefense:
			ObjectDefenseDeploy();
			break;
		case PVEGameType.timeAttack:
			break;
		case PVEGameType.escort:
			break;
		case PVEGameType.conquer:
			break;
		case PVEGameType.monsterSnipe:
			break;
		}
	}

	public void ExterminateDeploy()
	{
		PVEUIManager.Get().GetInGameUI().StartStepNoticeView(true);
	}

	public void ObjectDefenseDeploy()
	{
	}

	#endregion


	#region GameInfo

	public void StartGame()
	{
		if(m_Step != null)
		{
			// The timer restarts from 0. A step whose start cost is 0 gets its enable cost handed
			// to the UI here.
			m_Step.SetTimeTable( true );
			
			if(m_Step.GetStartCost() == 0 )
			{
				m_Step.SetStartedCostSetting();
			}
		}
	}
	public void StopGame()
	{
		// The timer stops without a reset, so GetStepTime keeps the elapsed time; PVEMapManager
		// must exist for the marker to be hidden.
		if(m_Step != null)
		{
			m_Step.SetTimeTable( false );
		}
		
		PVEMapManager.Get().ViewSmallDeploy(false);
	}
	
	public PVEGameType GetGameMode()
	{
		if(m_Step != null)
		{
			return m_Step.GetStepGameType();
		}
		// Extermination is also the answer when no step exists yet.
		return PVEGameType.extermination;
	}

	#endregion



	#region NextStageProcess 수행


	public bool GetNextStepExist()
	{
		// DoStep is compared with the last index: with 3 steps, DoStep 0 and 1 return true and 2
		// returns false.
		if(GameWorld.Get().GetPveInfo().DoStep < GameWorld.Get().GetPveInfo().GetAllStepCount() - 1)
		{
			return true;
		}
		return false;
	}

	public void NextStepFadeOut()
	{
		if(m_Step != null)
		{
			m_Step.FadeOutStart();
		}
	}


	public void NextStepInfoRefresh()
	{
		// The index must advance before StepSetting reads the current step info, and the resets
		// below read the new step's unitStatus and deckStatus.
		GameWorld.Get ().GetPveInfo ().NextStepIncrease ();

		PVEGameUnit.Get ().GameStartUnitInitialize ();

		StepSetting();
		//step settting --->unit update
		if(m_Step != null)
		{
			UnitStateReset();
			DeckStateReset();
		}
	}


	public void UnitStateReset()
	{
		// Only "destroy" removes every unit; "normal", "continue" and any other value keep them.
		switch(m_Step.GetCurStepInfo().unitStatus)
		{
		case "destroy":
			PVEGameUnit.Get().GameUnitAllRemove();
			break;
		case "normal":
			break;
		case "continue":
			break;
		}
	}

	public void DeckStateReset()
	{
		// "onlyUnit" and "onlyHero" reset the user's in-game deck for that deploy type; other
		// values leave it untouched.
		switch(m_Step.GetCurStepInfo().deckStatus)
		{
		case "normal":
			{
			
		
			}
			break;
		case "onlyUnit":
			GameWorld.Get().GetGameManager().ResetInGameDeckData( GameWorld.Get().eUserPlayerType, (int)PVEDeployController.PveDeployType.UNIT);
			break;
		case "onlyHero":
			GameWorld.Get().GetGameManager().ResetInGameDeckData( GameWorld.Get().eUserPlayerType, (int)PVEDeployController.PveDeployType.HERO);
			break;
		}
	}



	#endregion



	public void RegistEvent()
	{
		GameWorldEventManager.Get().AddListener (WORLD_EVENT_TYPE.PVE_STAGEINFOSETTING, StageEventListener);
		GameWorldEventManager.Get().AddListener (WORLD_EVENT_TYPE.PVE_DIALOGVIEW, StageEventListener);
		
		GameWorldEventManager.Get().AddListener (WORLD_EVENT_TYPE.PVE_COSTSETTING, StageEventListener);
		GameWorldEventManager.Get().AddListener (WORLD_EVENT_TYPE.PVE_UNITDEPLOY, StageEventListener);
		
		GameWorldEventManager.Get ().AddListener (WORLD_EVENT_TYPE.PVE_NEXT_STEP_WORLD, StageEventListener);

		GameWorldEventManager.Get().AddListener (WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD, StageEventListener);


	}

	//cinema 재생중 재 등록 -->  game mgr , unit mgr ..
	public void ExceptRegister()
	{
		GameWorldEventManager.Get().AddListener (WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD, StageEventListener);
	}

	public void RemoveEvent()
	{
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.PVE_STAGEINFOSETTING);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.PVE_DIALOGVIEW);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.PVE_COSTSETTING);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.PVE_UNITDEPLOY);
		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.PVE_NEXT_STEP_WORLD);

		GameWorldEventManager.Get().RemoveEvent(WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD);
	}


	public void StageEventListener(WORLD_EVENT_TYPE eEventType, object param1, object param2 )
	{
		switch(eEventType)
		{
		case WORLD_EVENT_TYPE.PVE_STAGEINFOSETTING:
			SettingStageInfo();
			break;
		case WORLD_EVENT_TYPE.PVE_DIALOGVIEW:
			DialogView();
			break;
		case WORLD_EVENT_TYPE.PVE_COSTSETTING:
			StepFirstCostSetting();
			break;
		case WORLD_EVENT_TYPE.PVE_UNITDEPLOY:
			UnitDeployStart();
			break;
		case WORLD_EVENT_TYPE.PVE_NEXT_STEP_WORLD:
			NextStepFadeOut();
			break;
		case WORLD_EVENT_TYPE.UI_INPUT_GAMEWORLD:
			// Only the first UI input during a mission sets the deploy flag and marks the step
			// started; later input finds the flag already set.
			if(GameWorld.Get().GetPveInfo().MISSION && !PVEGame.Get().m_isDeployUnitHero)
			{
				PVEGame.Get().m_isDeployUnitHero = true;
				
				GameWorld.Get().GetPveInfo().STEPSTART = true;
			}
			break;
		}
	}

}
