/*
 * Drives a loading screen. On start it picks one index that sets a background, a character picture
 * and a character description. It then loads the scene named by GameSceneManager.LoadAfterScene
 * asynchronously, and a fill sprite and a "Loading(step / steps) N%" label report progress. For
 * the main menu with asset bundles in use, the first deck's character models are preloaded from
 * the resource cache first, making two steps. Scene activation is held back until loading is
 * ready, then released after a short pause. Separate fade helpers tint a texture in or out and run
 * a stored callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class LoadingScene : MonoBehaviour
{
	public UITexture m_MainTexture;
	public UITexture m_CharacterTexture;
	/// <summary>
	/// These four arrays are parallel: Start indexes every one of them with the same selected
	/// number.
	/// </summary>
	public Texture2D[] m_ListTexture;
	public Texture2D[] m_ListTexture_Character;
	public LoadingSceneDescription[] m_ListObejct_Character_Text;
	public long[] m_longCharacterCode;
	public UILabel m_Label_Contents;
	public UISprite m_Sprite_Loading;
	public UILabel m_Label_Percent;
	/// <summary>
	/// Kept as a field so DealyTime can release activation of the load that Load started.
	/// </summary>
	private AsyncOperation async;
	private string nextScene;
	/// <summary>
	/// This is the step shown as the first number in the label; each stage increments it before
	/// reporting 0%.
	/// </summary>
	private int m_LoadingCount;
	private int m_MaxLoadingCount;

	void Start()
	{
		// The texture count is registered before the selected number is read. That number then
		// indexes all four parallel arrays below.
		GameFramework.Instance.SetLoadingTextureNumber(m_ListTexture.Length);
		int number = GameFramework.Instance.GetSelectLoadingTextureNumber();
		int numberDesc = GameFramework.Instance.GetSelectLoadingDescNumber();
		m_MainTexture.mainTexture = m_ListTexture[number];
		m_CharacterTexture.mainTexture = m_ListTexture_Character[number];
		m_ListObejct_Character_Text[number].SetCharacterText(m_longCharacterCode[number]);
		// The description comes from a separate number, read as the name of a Help entry.
		m_Label_Contents.text = LocalizationManager.Instance.GetTextValue(numberDesc, LanguageDefine.Type.Help, LanguageDefine.StringType.name);

		nextScene = GameSceneManager.Instance.LoadAfterScene;
		
		m_Sprite_Loading.fillAmount = 0.0f;
		// Only the main menu can add a character preload step. Load runs as that step's callback,
		// so the scene load starts after every model has reported in.
		if(nextScene.Equals("SceneMainMenu"))
		{
			m_MaxLoadingCount = 2;
			if(ResourceManager.Get().m_UseAssetBundle == true)
				StartCoroutine(PreloadCharacter(delegate(){ StartCoroutine(Load());}));
			else
				StartCoroutine(Load());
		}
		else
		{
			m_MaxLoadingCount = 1;
			StartCoroutine(Load());
		}
	}	
	
	IEnumerator Load()
	{
		async = SceneManager.LoadSceneAsync(nextScene);
		// With activation off, Unity holds progress at 0.9 and isDone stays false, so the 0.9 test
		// below is the real end of loading.
		async.allowSceneActivation = false;
		
		m_LoadingCount +=1;
		m_Label_Percent.text = string.Format ("Loading({0} / {1}) {2}%", m_LoadingCount, m_MaxLoadingCount, 0);
		while (!async.isDone)
		{
			// For example, progress 0.456 gives 45.6, which is shown as 46%.
			float progress = async.progress*100.0f;
			int pRounded = Mathf.RoundToInt (progress);
			m_Sprite_Loading.fillAmount = async.progress;
			m_Label_Percent.text = string.Format ("Loading({0} / {1}) {2}%", m_LoadingCount, m_MaxLoadingCount, pRounded);
			if (async.progress >= 0.9f) 
			{
				m_Sprite_Loading.fillAmount = 1.0f;
				m_Label_Percent.text = string.Format ("Loading({0} / {1}) {2}%", m_LoadingCount, m_MaxLoadingCount , 100);
				SoundManager.Get().StopBGM();
				// The bar is forced to full and the music stops. Activation is handed to
				// DealyTime, and yield break ends this loop, since isDone would not turn true
				// while activation is off.
				StartCoroutine(DealyTime());
				yield break;
			}

			yield return true;
		}
	}

	IEnumerator DealyTime()
	{
		yield return new WaitForSeconds(0.5f);
		// Activation is released only after the half-second pause, so the full bar stays visible
		// for that time.
		async.allowSceneActivation = true;
		GameSceneManager.Instance.EndScene();
	}

	IEnumerator PreloadCharacter(UnityAction callback)
	{
		yield return new WaitForSeconds(0.5f);


		m_LoadingCount +=1;
		m_Sprite_Loading.fillAmount = 0.0f;
		m_Label_Percent.text = string.Format ("Loading({0} / {1}) {2}%", m_LoadingCount, m_MaxLoadingCount, 0);
		
		// Only the deck at index 0 is preloaded.
		RecvDeckInfo targetDeck = DataManager.Instance.m_RecvDeckData.GetListRecvDeckInfo(0);
		
		// Loads finish through callbacks, so completions are counted instead of awaited. The
		// caller's callback runs when the count equals the deck size. For example, with four
		// heroes the third completion sets the bar to 0.75 and the label to 75%.
		int callbackCount = 0;
		for(int i = 0; i< targetDeck.m_ListHeroTableID.Count; i++)
		{
			RecvHeroInfo targetChara = DataManager.Instance.m_RecvHeroData.GetRecvHeroInfo(targetDeck.m_ListHeroTableID[i]);
			if(targetChara != null)
			{
				string modelName = targetChara.GetData_ModelCodeName();
				
				ResourceManager.Get().LoadResourceFromCache("character/", modelName, delegate(GameObject asset)
				{
					callbackCount +=1;
					float percent = (float)callbackCount / (float)targetDeck.m_ListHeroTableID.Count;
					m_Sprite_Loading.fillAmount = percent;
					m_Label_Percent.text = string.Format ("Loading({0} / {1}) {2}%", m_LoadingCount, m_MaxLoadingCount, Mathf.RoundToInt (percent*100.0f));
			
					if(callbackCount.Equals(targetDeck.m_ListHeroTableID.Count))
					{
						callback();
					}
				});
			}
			else
			{
				// A hero with no info is counted at once, so the total can still be reached.
				callbackCount +=1;
				if(callbackCount.Equals(targetDeck.m_ListHeroTableID.Count))
				{
					callback();
				}
			}
		}
	}

	
	IEnumerator PreloadOpning(UnityAction callback)
	{
		yield return new WaitForSeconds(0.5f);
		
		
		m_LoadingCount +=1;
		m_Sprite_Loading.fillAmount = 0.0f;
		m_Label_Percent.text = string.Format ("Loading({0} / {1}) {2}%", m_LoadingCount, m_MaxLoadingCount, 0);
		
		
		int callbackCount = 0;
		// Each name in m_cutSceneProduceString is loaded. Once all of them have reported,
		// PreloadEffect runs as a further step with the same callback.
		for(int i = 0; i< m_cutSceneProduceString.Length; i++)
		{
			ResourceManager.Get().LoadResourceFromCache(STATIC.STRPATH_PRODUCE_RSC, m_cutSceneProduceString[i], delegate(GameObject asset)
			{
				callbackCount +=1;
				float percent = (float)callbackCount / (float)m_cutSceneProduceString.Length;
				m_Sprite_Loading.fillAmount = percent;
				m_Label_Percent.text = string.Format ("Loading({0} / {1}) {2}%", m_LoadingCount, m_MaxLoadingCount, Mathf.RoundToInt (percent*100.0f));
				
				if(callbackCount.Equals(m_cutSceneProduceString.Length))
				{
					StartCoroutine(PreloadEffect(callback));
				}
				
			});
		}
	}
	
	IEnumerator PreloadEffect(UnityAction callback)
	{
		yield return new WaitForSeconds(0.5f);		
		
		
		m_LoadingCount +=1;
		m_Sprite_Loading.fillAmount = 0.0f;
		m_Label_Percent.text = string.Format ("Loading({0} / {1}) {2}%", m_LoadingCount, m_MaxLoadingCount, 0);
		
		
		int callbackCount = 0;
		GameEffectEnum m_EffectData = new GameEffectEnum();
		
		// Keys 0 to 491 are tried in the effect table, and only the keys that are present start a
		// load. The bar and the final callback are measured against the fixed 492.
		for(int i = 0; i < 492; i++)
		{
			string modelName;
			if(m_EffectData.m_ResourceInfo.TryGetValue(i, out modelName))
			{
				ResourceManager.Get().LoadResourceFromCache("effect/", modelName, delegate(GameObject asset)
				{
					
					callbackCount +=1;
					// For example, 123 completed loads give 0.25, shown as 25%.
					float percent = callbackCount / 492f;
					m_Sprite_Loading.fillAmount = percent;
					m_Label_Percent.text = string.Format ("Loading({0} / {1}) {2}%", m_LoadingCount, m_MaxLoadingCount, Mathf.RoundToInt (percent*100.0f));
					
					if(callbackCount.Equals(492))
					{
						callback();
					}
					
				});
			}
		}
	}


	public string[] m_cutSceneProduceString = new string[] { "produce_1001", "produce_1002", "produce_1008" };
	
	/// <summary>
	/// Both fades share this field, so a second Start call made before a fade ends replaces the
	/// callback that the first fade will run.
	/// </summary>
	private UnityAction m_Callback;
	private Color _fadeColor = new Color(0, 0, 0, 1.0f);
	public float _fadeTime = 1.0f;
	public float _waitTime = 0.0f;
	public UITexture _fadeImage;
	
	public void StartFadeIn(UnityAction callback)
	{
		m_Callback = callback;
		StartCoroutine(FadeIn());
	}
	
	public void StartFadeOut(UnityAction callback)
	{
		m_Callback = callback;
		StartCoroutine(FadeOut());
	}
	
	IEnumerator FadeIn()
	{
		float elapsedTime = 0f;
		_fadeColor = new Color(0, 0, 0, 1.0f);
		while (elapsedTime < _fadeTime) {
			yield return new WaitForEndOfFrame();
			elapsedTime += Time.deltaTime;
			// Alpha falls from 1 to 0 over _fadeTime. With _fadeTime 1 and 0.25 s elapsed, it is
			// 0.75.
			_fadeColor.a = 1.0f - Mathf.Clamp01(elapsedTime / _fadeTime);
			_fadeImage.color = _fadeColor;
		}
		if (m_Callback != null)
			m_Callback();
	}
	
	IEnumerator FadeOut()
	{
		float elapsedTime = 0f;
		_fadeColor = new Color(0, 0, 0, 255);
		// The fade-out first waits _waitTime, then raises alpha from 0 to 1 over _fadeTime.
		yield return new WaitForSeconds(_waitTime);
		while (elapsedTime < _fadeTime) {
			yield return new WaitForEndOfFrame();
			elapsedTime += Time.deltaTime;
			_fadeColor.a = Mathf.Clamp01(elapsedTime / _fadeTime);
			_fadeImage.color = _fadeColor;
		}
		if (m_Callback != null)
			m_Callback();
	}
}
