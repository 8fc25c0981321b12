using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Dialogue box that shows one script entry at a time from a list of table keys, with a large or
/// small portrait window on each side, and closes by fading out before it reports the finished
/// dialogue key.
/// </summary>
public class PveTextBox : MonoBehaviour
{
    // 알파
    public TweenAlpha _textBoxAlpha;
    // 우측 창
    public GameObject _rightObject;
    // 우측 스몰 창
    public GameObject _rightSmallObject;
    // 좌측 창
    public GameObject _leftObject;
    // 좌측 스몰 창
    public GameObject _leftSmallObject;
    // 우측 텍스트
    public UILabel _rightText;
    // 우측 타이핑 컴포넌트
    public TypewriterEffect _rightTypeEffect;
    // 우측 이름
    public UILabel _rightName;
    // 대화 넘김 버튼
    public UIButton _rightNextButton;
    // 우측 캐릭터 이미지
    public UITexture _rightCharacter;
    // 우측 스몰 캐릭터 이미지
    public UITexture _rightSmallChar;
    // 좌측 텍스트
    public UILabel _leftText;
    // 좌측 타이핑 컴포넌트
    public TypewriterEffect _leftTypeEffect;
    // 좌측 이름
    public UILabel _leftName;
    // 대화 넘김 버튼
    public UIButton _leftNextButton;
    // 좌측 캐릭터 이미지
    public UITexture _leftCharacter;
    // 좌측 스몰 캐릭터 이미지
    public UITexture _leftSmallChar;
    // 배경 블랙
    public GameObject _backBlack;
    public UIButton _skipButton;

    // 일반 타이핑 속도
    private const int _typeNormalSpeed = 20;
    // 빠른 타이핑 속도
    private const int _typeMaxSpeed = 200;

    // 현재 진행 중 인 대화 인덱스입니다.
    int _doingDialogIndex = 0;
    // 우측에 출력될 캐릭터 이미지
    Texture _rightCharTex;
    // 좌측에 출력될 캐릭터 이미지
    Texture _leftCharTex;

    // 우측 타이핑 시작을 알림
    public bool _playTypingRight = false;
    // 좌측 타이핑 시작을 알림
    public bool _playTypingLeft = false;
    // 대화 종료 시 알림
    public bool _playDialogEnd = false;
    // 타이핑이 종료됨을 알림
    public bool _typeEnd = false;
    // 대화 인덱스
    public long _dialogIndex = 0;

    // 리스트로 받은 대화창 관련 키 저장
    List<long> _listDialog = new List<long>();
    /// <summary>
    /// Called once with _dialogIndex after the fade-out ends, and only if the last entry was
    /// reached or skip was pressed.
    /// </summary>
    public CallbackExtend.FinishParam _onFinish = null;
    
    /// <summary>
    /// Set when typing finishes or the list runs out; Update then counts _autoDeltaTime up to
    /// _autoViewWait and advances on its own.
    /// </summary>
    public bool _autoNext;
    /// <summary>
    /// Decides whether the black backdrop or the skip button is shown, never both; once the last
    /// entry is passed it is forced back to true for the next SetData.
    /// </summary>
    public bool _viewBackBlack = true;
    public float _autoViewWait = 1f;
    public float _autoDeltaTime;
    /// <summary>
    /// While true, taps on either next button are ignored, so typing can neither be sped up nor
    /// skipped.
    /// </summary>
    public bool _textTypingSkipOff = false;

    /// <summary>
    /// Lookups and event wiring happen in Awake so the parts exist before any SetData call, even on
    /// an object that starts inactive.
    /// </summary>
    private void Awake()
    {
        InitializeElement();
        _dialogIndex = 0;
        _onFinish = null;
        _textTypingSkipOff = false;
    }

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
        // 자동 넘김 방식
        UpdateAutoNextText();
    }

    /// <summary>
    /// Finds every child by path and hooks up the NGUI callbacks by method name, so renaming
    /// OnClickNext*, OnFinishDialog*, OnFinishAlpha or OnClickSkipButton breaks the wiring without
    /// a compile error.
    /// </summary>
    private void InitializeElement()
    {
        // 공통 알파
        _textBoxAlpha = transform.Find(PVEPath._textboxalpha).GetComponent<TweenAlpha>();
        // 우측
        _rightObject = transform.Find(PVEPath._textrightobject).gameObject;
        // 우측 스몰
        _rightSmallObject = transform.Find(PVEPath._textrightsmall_object).gameObject;
        // 좌측
        _leftObject = transform.Find(PVEPath._textleftobject).gameObject;
        // 좌측 스몰
        _leftSmallObject = transform.Find(PVEPath._textleftsmall_object).gameObject;
        // 우측 텍스트
        _rightText = _rightObject.transform.Find(PVEPath._texttext).GetComponent<UILabel>();
        // 우측 타이핑
        _rightTypeEffect = _rightObject.transform.Find(PVEPath._texttext).GetComponent<TypewriterEffect>();
        // 우측 이름
        _rightName = _rightObject.transform.Find(PVEPath._textname).GetComponent<UILabel>();
        // 우측 넘김
        _rightNextButton = _rightObject.transform.Find(PVEPath._textbutton).GetComponent<UIButton>();
        // 우측 캐릭터
        _rightCharacter = _rightObject.transform.Find(PVEPath._textcharacter).GetComponent<UITexture>();
        // 우측 스몰 캐릭터
        _rightSmallChar = _rightSmallObject.transform.Find(PVEPath._textcharacter).GetComponent<UITexture>();

        // 좌측 텍스트
        _leftText = _leftObject.transform.Find(PVEPath._texttext).GetComponent<UILabel>();
        // 좌측 타이핑
        _leftTypeEffect = _leftObject.transform.Find(PVEPath._texttext).GetComponent<TypewriterEffect>();
        // 좌측 이름
        _leftName = _leftObject.transform.Find(PVEPath._textname).GetComponent<UILabel>();
        // 좌측 넘김
        _leftNextButton = _leftObject.transform.Find(PVEPath._textbutton).GetComponent<UIButton>();
        // 좌측 캐릭터
        _leftCharacter = _leftObject.transform.Find(PVEPath._textcharacter).GetComponent<UITexture>();
        // 대화 스몰 캐릭터
        _leftSmallChar = _leftSmallObject.transform.Find(PVEPath._textcharacter).GetComponent<UITexture>();
        // 배경 블랙
        _backBlack = transform.Find(PVEPath._textbackblack).gameObject;
        _skipButton = transform.Find(PVEPath._textskipBtn).GetComponent<UIButton>();

        // 이벤트 연결
        // 우측
        _rightNextButton.onClick.Add(new EventDelegate(this, "OnClickNextRight"));
        // 좌측
        _leftNextButton.onClick.Add(new EventDelegate(this, "OnClickNextLeft"));
        // 타이핑 이벤트
        _rightTypeEffect.onFinished.Add(new EventDelegate(this, "OnFinishDialogRight"));
        // Typing completion on either side goes through these handlers, which set auto-advance and
        // reset the typing speed.
        _leftTypeEffect.onFinished.Add(new EventDelegate(this, "OnFinishDialogLeft"));
        // 알파 이벤트
        _textBoxAlpha.onFinished.Add(new EventDelegate(this, "OnFinishAlpha"));
        // The skip button jumps to the last entry and then goes through the normal close path.
        _skipButton.onClick.Add(new EventDelegate(this, "OnClickSkipButton"));

        // 알파 값을 끄고 (첫 등장을 위하여)
        _textBoxAlpha.enabled = false;
        // 우측 창을 꺼 준다
        _rightObject.SetActive(false);
        _rightSmallObject.SetActive(false);
        // 좌측 창을 꺼 준다
        _leftObject.SetActive(false);
        _leftSmallObject.SetActive(false);
        // 텍스트 데이터 초기화
        InitInfo();
    }

    /// <summary>
    /// Returns the box to a clean state with no entries, no typing and no pending close; the fade
    /// is rewound and turned off so it plays from the start next time.
    /// </summary>
    public void InitInfo()
    {
        // 알파 값을 초기화 시켜 줍니다.
        _textBoxAlpha.ResetToBeginning();
        _textBoxAlpha.enabled = false;
        // 대화 리스트 초기화 시켜 줍니다.
        _listDialog.Clear();
        // 대화 인덱스 초기화
        _doingDialogIndex = 0;
        // 우측 이벤트 값 초기화
        _playTypingRight = false;
        // 좌측 이벤트 값 초기화
        _playTypingLeft = false;
        // 대화 종료 초기화
        _playDialogEnd = false;
        // 타이핑 종료 초기화
        _typeEnd = false;
        // 자동 넘김 초기화
        _autoNext = false;
        // One second is the default wait; SequanceDialog replaces it with each entry's pTime.
        _autoViewWait = 1f;
        _autoDeltaTime = 0f;
    }

    // 대화 처음 시작할 때 사용
    public void SetData(List<long> listdialog, long dialogKey, CallbackExtend.FinishParam finishCallback = null)
    {
        // Activated before InitInfo so the coroutine started below can run; StartCoroutine fails
        // on an inactive object.
        this.gameObject.SetActive(true);
        // 데이터 초기화
        InitInfo();
        _backBlack.SetActive(_viewBackBlack);
        // During a tutorial the skip button is hidden right away, and maybeDelay keeps it hidden
        // after 0.3 s while the tutorial is playing.
        _skipButton.gameObject.SetActive(!_viewBackBlack);

        // 매니저가 존재하고 튜토리얼을 플레이하고 있을때
        if(TutorialManager.Get() != null)
        {
            if (TutorialManager.Get().isPlay())
            {
                // 스킵하기 버튼을 끕니다.
                _skipButton.gameObject.SetActive(false);
            }
        }

        // _dialogIndex is the key handed back to _onFinish, not the position in the list.
        _dialogIndex = dialogKey;
        _onFinish = null;
        _onFinish = finishCallback;
        
        // The keys are copied, so later changes to the caller's list have no effect on this
        // dialogue; an empty list makes SequanceDialog throw on index 0.
        for (int i = 0; i < listdialog.Count; i++)
        {
            _listDialog.Add(listdialog[i]);
        }
        
        SequanceDialog();
        
        StartCoroutine(maybeDelay());
    }

    /// <summary>
    /// Applies the backdrop and skip button visibility again after 0.3 s of scaled time, using
    /// whatever _viewBackBlack holds by then.
    /// </summary>
    IEnumerator maybeDelay()
    {
        yield return new WaitForSeconds(0.3f);
        _backBlack.SetActive(_viewBackBlack);
        _skipButton.gameObject.SetActive(!_viewBackBlack && !(TutorialManager.Get() != null && TutorialManager.Get().isPlay()));
    }
    
    // 대화 순서를 진행시킨다
    public void SequanceDialog()
    {
        // 대화 데이터
        scriptInfo info;
        // Loads the entry at the current position; if the key is not in the table it logs and
        // returns, leaving the previous view and timing as they were.
        bool isExist = TableManager.Get().m_scriptInfoTable.GetData(_listDialog[_doingDialogIndex], out info);

        if (!isExist)
        {
            print("Table Not Exist -- ScriptInfoTable Data " + _listDialog[_doingDialogIndex]);
            return;
        }

        // Once the end has been reached, _typeEnd keeps its value.
        if (!_playDialogEnd)
        {
            // 타이핑 종료를 초기화
            _typeEnd = false;
        }

        SettingRight(info);
        SettingLeft(info);
        ViewRightLeft(info);
        // pTime is in milliseconds, for example 1500 gives a 1.5 s auto-advance wait.
        _autoViewWait = info.pTime / 1000f;
    }

    // 타이핑 중간에 넘어가지 않게 입력을 막습니다.
    public void SetCinemaState(bool view = false)
    {
        // Setting this to true blocks both next buttons until it is set back to false.
        _textTypingSkipOff = view;
    }

    // 우측 대화 세팅
    public void SettingRight(scriptInfo info)
    {
        // 우측 세팅
        if (info.pPosition == 2)
        {
            // 이미지 주소를 따로 지정하지 않을 경우 캐릭터 테이블의 리스트의 이미지를 불러옵니다.
            string imgName = info.portrait;
            // With asset bundles the portrait arrives in a callback, so a fast tap can let an
            // older load finish after a newer one; the lambda parameter hides the field, and
            // _rightCharTex stays unchanged on this path.
            if (ResourceManager.Get().m_UseAssetBundle == true)
            {
                AssetBundleManager.LoadTexture(imgName, (_rightCharTex) =>
                {
                    _rightCharacter.mainTexture = _rightCharTex;
                    _rightSmallChar.mainTexture = _rightCharTex;
                });
            }
            else
            {
                // The Resources path comes from formatting _heroTextureRes with the portrait name;
                // if nothing loads, both textures become null.
                _rightCharTex = Resources.Load(string.Format(PVEPath._heroTextureRes, imgName)) as Texture;
                _rightCharacter.mainTexture = _rightCharTex;
                _rightSmallChar.mainTexture = _rightCharTex;
            }
        }
        else if (info.spPosition == 2)
        {
            // A right-side sub-portrait with an empty name hides the right side.
            if (info.subPortrait.Equals(string.Empty))
            {
                RightInvisible();
            }
            else
            {
                // 이미지 주소를 따로 지정하지 않을 경우 캐릭터 테이블의 리스트의 이미지를 불러옵니다.
                string imgName = info.subPortrait;
                if (ResourceManager.Get().m_UseAssetBundle == true)
                {
                    AssetBundleManager.LoadTexture(imgName, (_rightCharTex) =>
                    {
                        _rightCharacter.mainTexture = _rightCharTex;
                        _rightSmallChar.mainTexture = _rightCharTex;
                    });
                }
                else
                {
                    _rightCharTex = Resources.Load(string.Format(PVEPath._heroTextureRes, imgName)) as Texture;
                    _rightCharacter.mainTexture = _rightCharTex;
                    _rightSmallChar.mainTexture = _rightCharTex;
                }
            }
        }
        else if (info.spPosition == 0 || info.subPortrait.Equals(string.Empty))
        {
            RightInvisible();
        }
    }

    /// <summary>
    /// Clears the text, name and textures on the right and hides both the large and small windows.
    /// </summary>
    public void RightInvisible()
    {
        _rightText.text = string.Empty;
        _rightName.text = string.Empty;
        _rightCharacter.mainTexture = null;
        _rightSmallChar.mainTexture = null;
        _rightObject.SetActive(false);
        _rightSmallObject.SetActive(false);
    }

    // 좌측 대화 세팅
    public void SettingLeft(scriptInfo info)
    {
        // 좌측 세팅
        if (info.pPosition == 1)
        {
            // 이미지 주소를 따로 지정하지 않을 경우 캐릭터 테이블의 리스트의 이미지를 불러옵니다.
            string imgName = info.portrait;
            if (ResourceManager.Get().m_UseAssetBundle == true)
            {
                AssetBundleManager.LoadTexture(imgName, (_leftCharTex) =>
                {
                    _leftCharacter.mainTexture = _leftCharTex;
                    _leftSmallChar.mainTexture = _leftCharTex;
                });
            }
            else
            {
                _leftCharTex = Resources.Load(string.Format(PVEPath._heroTextureRes, imgName)) as Texture;
                _leftCharacter.mainTexture = _leftCharTex;
                _leftSmallChar.mainTexture = _leftCharTex;
            }
        }
        else if(info.spPosition == 1)
        {
            if (info.subPortrait.Equals(string.Empty))
            {
                LeftInvisible();
            }
            else
            {
                // 이미지 주소를 따로 지정하지 않을 경우 캐릭터 테이블의 리스트의 이미지를 불러옵니다.
                string imgName = info.subPortrait;
                if (ResourceManager.Get().m_UseAssetBundle == true)
                {
                    AssetBundleManager.LoadTexture(imgName, (_leftCharTex) =>
                    {
                        _leftCharacter.mainTexture = _leftCharTex;
                        _leftSmallChar.mainTexture = _leftCharTex;
                    });
                }
                else
                {
                    _leftCharTex = Resources.Load(string.Format(PVEPath._heroTextureRes, imgName)) as Texture;
                    _leftCharacter.mainTexture = _leftCharTex;
                    _leftSmallChar.mainTexture = _leftCharTex;
                }
            }
        }
        else if(info.spPosition == 0 || info.subPortrait.Equals(string.Empty))
        {
            LeftInvisible();
        }
    }

    /// <summary>
    /// The same as RightInvisible, for the left side.
    /// </summary>
    public void LeftInvisible()
    {
        _leftText.text = string.Empty;
        _leftName.text = string.Empty;
        _leftCharacter.mainTexture = null;
        _leftSmallChar.mainTexture = null;
        _leftObject.SetActive(false);
        _leftSmallObject.SetActive(false);
    }

    // 누구 대화인지 결정하여, 창을 열어 준다.
    public void ViewRightLeft(scriptInfo info)
    {
        if (info.pPosition == 1)
        {
            if (info.pEffect == 0)
            {
                _leftObject.SetActive(true);
                _leftSmallObject.SetActive(false);

                string _name = string.Empty;
                string _text = string.Empty;
                // Joins the desc of every script key in order, while the name comes from the last
                // key only; with no keys, text and name stay empty.
                for (int i = 0; i < info.script.Count; i++)
                {
                    LanguageString strinfo = LocalizationManager.Instance.GetTextAllValue(info.script[i], LanguageDefine.Type.Dialogue);

                    _name = strinfo.name;
                    _text += strinfo.desc;
                }

                _leftText.text = _text;
                _leftName.text = _name;
                // Restarting the typewriter starts a new typing pass whose finish calls
                // OnFinishDialog* and sets auto-advance.
                _leftTypeEffect.ResetToBeginning();

                _playTypingRight = false;
                _playTypingLeft = true;
            }
            else if (info.pEffect == 1)
            {
                // A small window starts no typing, so the _playTyping flags and auto-advance keep
                // their earlier values.
                _leftObject.SetActive(false);
                _leftSmallObject.SetActive(true);
            }
        }
        else if (info.pPosition == 2)
        {
            if (info.pEffect == 0)
            {
                _rightObject.SetActive(true);
                _rightSmallObject.SetActive(false);

                string _name = string.Empty;
                string _text = string.Empty;
                for (int i = 0; i < info.script.Count; i++)
                {
                    LanguageString strinfo = LocalizationManager.Instance.GetTextAllValue(info.script[i], LanguageDefine.Type.Dialogue);

                    _name = strinfo.name;
                    _text += strinfo.desc;
                }

                _rightText.text = _text;
                _rightName.text = _name;
                _rightTypeEffect.ResetToBeginning();

                _playTypingRight = true;
                _playTypingLeft = false;
            }
            else if (info.pEffect == 1)
            {
                _rightObject.SetActive(false);
                _rightSmallObject.SetActive(true);
            }
        }

        // 서브 있을 때
        if (info.subPortrait != string.Empty)
        {
            if (info.spPosition == 1)
            {
                if (info.spEffect == 0)
                {
                    _leftObject.SetActive(true);
                    _leftSmallObject.SetActive(false);

                    string _name = string.Empty;
                    string _text = string.Empty;
                    for (int i = 0; i < info.script.Count; i++)
                    {
                        LanguageString strinfo = LocalizationManager.Instance.GetTextAllValue(info.script[i], LanguageDefine.Type.Dialogue);

                        _name = strinfo.name;
                        _text += strinfo.desc;
                    }

                    _leftText.text = _text;
                    _leftName.text = _name;
                    _leftTypeEffect.ResetToBeginning();

                    _playTypingRight = false;
                    _playTypingLeft = true;
                }
                else if (info.spEffect == 1)
                {
                    _leftObject.SetActive(false);
                    _leftSmallObject.SetActive(true);
                }
            }
            else if (info.spPosition == 2)
            {
                if (info.spEffect == 0)
                {
                    _rightObject.SetActive(true);
                    _rightSmallObject.SetActive(false);

                    string _name = string.Empty;
                    string _text = string.Empty;
                    for (int i = 0; i < info.script.Count; i++)
                    {
                        LanguageString strinfo = LocalizationManager.Instance.GetTextAllValue(info.script[i], LanguageDefine.Type.Dialogue);

                        _name = strinfo.name;
                        _text += strinfo.desc;
                    }

                    _rightText.text = _text;
                    _rightName.text = _name;
                    _rightTypeEffect.ResetToBeginning();

                    _playTypingRight = true;
                    _playTypingLeft = false;
                }
                else if (info.spEffect == 1)
                {
                    _rightObject.SetActive(false);
                    _rightSmallObject.SetActive(true);
                }
            }
        }
        else
        {
            // Without a sub-portrait only the speaker's side stays open, and the other side's
            // windows are closed.
            if(info.pPosition == 1)
            {
                _rightObject.SetActive(false);
                _rightSmallObject.SetActive(false);
            }
            else if (info.pPosition == 2)
            {
                _leftObject.SetActive(false);
                _leftSmallObject.SetActive(false);
            }
        }
    }

    // 대화를 진행 (다음 대화로 넘김, 강제로 창 날림)
    public void IncreaseDialog()
    {
        _autoNext = false;
        _autoDeltaTime = 0f;
        if (_playDialogEnd && !_playTypingRight && !_playTypingLeft)         // 다이얼로그를 끝냄
        {
            // Stops a second call from restarting a fade that is already running.
            if (_textBoxAlpha.isActiveAndEnabled)
                return;
            _textBoxAlpha.enabled = true;
            _textBoxAlpha.ResetToBeginning();
            _textBoxAlpha.PlayForward();
            LeftInvisible();
            RightInvisible();
        }
        else
        {
            _doingDialogIndex++;

            // Stepping past the last entry only marks the end and arms auto-advance; the box
            // closes on the next call, so the last line stays on screen.
            if (_listDialog.Count - 1 < _doingDialogIndex)
            {
                _doingDialogIndex = _listDialog.Count - 1;
                _playDialogEnd = true;

                // 매니저가 존재하고 튜토리얼을 플레이하고 있을때
                if (TutorialManager.Get() != null)
                {
                    // Resumes a time scale of exactly 0 set during a tutorial; otherwise
                    // WaitForSeconds and the scaled fade would not move forward.
                    if (TutorialManager.Get().isPlay()|| TutorialManager.Get().Expansion())
                    {
                        if (Time.timeScale==0f)
                        {
                            Time.timeScale = 1;
                        }
                    }
                }

                _autoNext = true;
                _autoDeltaTime = 0f;

                _viewBackBlack = true;
            }
            else
            {
                // Old text is cleared first so a side the next entry leaves unused does not keep
                // the previous line.
                _leftText.text = string.Empty;
                _leftName.text = string.Empty;
                _rightText.text = string.Empty;
                _rightName.text = string.Empty;
                SequanceDialog();
            }
        }
    }

    public void UpdateAutoNextText()
    {
        // 매니저가 존재하고 튜토리얼을 플레이하고 있을때
        if (TutorialManager.Get() != null)
        {
            // During a tutorial nothing advances by timer, so only taps move the dialogue on.
            if (TutorialManager.Get().isPlay()||TutorialManager.Get().Expansion())
            {
                return;
            }
        }

        if (_autoNext)
        {
            _autoDeltaTime += Time.deltaTime;

            // Time.deltaTime is scaled, so the wait stops while timeScale is 0.
            if (_autoDeltaTime >= _autoViewWait)
            {
                IncreaseDialog();
            }
        }
    }

    // 우측 버튼을 조작할 때 Button 컴포넌트에서 호출한다.
    public void OnClickNextRight()
    {
        // 타이핑 중간에 넘어가지 않게 입력을 막습니다.
        if (_textTypingSkipOff == true)
            return;
        // 타이핑이 진행 중일 때
        if (_playTypingRight)
        {
            // The first tap while typing only speeds it up; OnFinishDialogRight sets the normal
            // speed back.
            _rightTypeEffect.charsPerSecond = _typeMaxSpeed;
        }
        // 타이핑이 진행 중이 아닐 때
        else
        {
            IncreaseDialog();
        }
    }

    // 좌측 버튼을 조작할 때 Button 컴포넌트에서 호출한다.
    public void OnClickNextLeft()
    {
        // 타이핑 중간에 넘어가지 않게 입력을 막습니다.
        if (_textTypingSkipOff == true)
            return;
        // 타이핑이 진행 중일 때
        if (_playTypingLeft)
        {
            _leftTypeEffect.charsPerSecond = _typeMaxSpeed;
        }
        // 타이핑이 진행 중이 아닐 때
        else
        {
            IncreaseDialog();
        }
    }

    // 대화가 종료 되었을 때 (우측)
    public void OnFinishDialogRight()
    {
        // playTyping 을 false 시켜 준다
        _playTypingRight = false;
        _playTypingLeft = false;
        _autoNext = true;
        _autoDeltaTime = 0f;
        // 타이핑 속도 초기화
        _rightTypeEffect.charsPerSecond = _typeNormalSpeed;
    }

    // 대화가 종료 되었을 때 (좌측)
    public void OnFinishDialogLeft()
    {
        // playTyping 을 false 시켜 준다
        _playTypingRight = false;
        _playTypingLeft = false;
        _autoNext = true;
        _autoDeltaTime = 0f;
        // 타이핑 속도 초기화
        _leftTypeEffect.charsPerSecond = _typeNormalSpeed;
    }

    // 모든 대화 종료 시 창을 꺼 줍니다.
    public void OnFinishAlpha()
    {
        if (_playDialogEnd)
        {
            // Deactivates the box before calling _onFinish, so the callback may call SetData to
            // start a new dialogue.
            this.gameObject.transform.gameObject.SetActive(false);

            // 대화가 종료됨을 알림
            if (_onFinish != null)
                _onFinish(_dialogIndex);
        }
    }

    /// <summary>
    /// Marks the end and clears the typing flags, so the IncreaseDialog call goes straight to the
    /// fade-out.
    /// </summary>
    public void OnClickSkipButton()
    {
        _doingDialogIndex = _listDialog.Count - 1;
        _playDialogEnd = true;
        _playTypingRight = false;
        _playTypingLeft = false;
        IncreaseDialog();
    }
}
