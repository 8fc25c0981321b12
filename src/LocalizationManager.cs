/*
 * Loads translated strings for the game's screens and data from one text file per category and
 * language, and answers lookups by integer or string key. Awake picks the language from the saved
 * option, falling back to English for unsupported ones, then runs Initialize, which sets up the
 * Smart Localization LanguageManager. Start builds the file list and, unless loading is deferred
 * or single mode is on, runs the Process coroutine. Process reads each file from streaming assets
 * or a patched copy and hands its text to a parser that fills a dictionary for that category.
 * Lookups fall back to the key itself when a category or entry is missing, and ChangeLanguage
 * clears everything and reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using SmartLocalization;


/// <summary>
/// 다국어를 처리하기 위한 클래스
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// 다국어 처리 인스턴스에 접근하기 위한 필드
    /// </summary>
    public static LocalizationManager Instance = null;

    /// <summary>
    /// Only Process sets this to true, after the last file is parsed. Awake and Restart clear it
    /// before calling Initialize, which returns early while it is true.
    /// </summary>
    public static bool Initialized { get; private set; } = false;


    /// <summary>
    /// Chooses which parser and which of the two dictionaries a file goes to.
    /// </summary>
    enum KeyType
    {
        Integer,
        String,
    }

    /// <summary>
    /// One queued file: its key kind, its category and the file name built by AddLanguage.
    /// </summary>
    struct LanguageInfo
    {
        public KeyType keyType;
        public LanguageDefine.Type langType;
        public string fileName;
    }

    public delegate void CallbackFun();

    /// <summary>
    /// Filled by Initialize from Smart Localization; left unchanged when that plugin has no
    /// languages.
    /// </summary>
    public List<string> currentLanguageKeys;        //전체 언어에 대한 정보
    public List<SmartCultureInfo> availableLanguages;   //현재 스마트로컬라이즈가 가지고있는 언어정보

    // int형 문자열 사전
    private Dictionary<LanguageDefine.Type, Dictionary<long, LanguageString>> intLanguageDict = new Dictionary<LanguageDefine.Type, Dictionary<long, LanguageString>>();

    // string형 문자열 사전
    private Dictionary<LanguageDefine.Type, Dictionary<string, LanguageString>> stringLanguageDict = new Dictionary<LanguageDefine.Type, Dictionary<string, LanguageString>>();

    /// <summary>
    /// Selects the language suffix in every file name AddLanguage builds, so it must be set before
    /// AddLanguageList runs.
    /// </summary>
    public SystemLanguage currentLanguage = SystemLanguage.English;

    /// <summary>
    /// List order is load order in Process; it is rebuilt from scratch whenever the language
    /// changes.
    /// </summary>
    List<LanguageInfo> languageFileList = new List<LanguageInfo>();
    /// <summary>
    /// When true, Start loads nothing and the caller must call LoadLanguage.
    /// </summary>
    public bool m_DelayLoadLanguage = false;    //true일 경우 Process를 StartCoroutine을 통해서 실행해주어야함.
    /// <summary>
    /// In single mode Start loads nothing and Process skips the callback.
    /// </summary>
    public bool _singleMode = false;
    /// <summary>
    /// Set by LoadLanguage and invoked once at the end of Process; ChangeLanguage clears it.
    /// </summary>
    private CallbackFun m_Callback = null;

    /// <summary>
    /// Runs before Start, so currentLanguage is settled before AddLanguageList builds file names.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        Initialized = false;

        // A saved Language of 0 means no choice yet, so the device language is stored in its
        // place.
        if (OptionManager.Language == 0)
        {
            //최초 시작시에는 시스템언어를 확인해서 설정해준다.
            currentLanguage = Application.systemLanguage;

            // Only these seven languages have files; any other device language, such as French,
            // becomes English.
            switch (currentLanguage)
            {
                case SystemLanguage.English:
                case SystemLanguage.Korean:
                case SystemLanguage.Japanese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Thai:
                case SystemLanguage.Vietnamese:
                    break;
                default:
                    currentLanguage = SystemLanguage.English;
                    break;
            }
            // Stores the raw device language; Initialize reads it back and applies the same clamp
            // to English.
            OptionManager.Language = (int)Application.systemLanguage;
        }

        Initialize();
    }

    /// <summary>
    /// Clearing the flag first lets Initialize run again. It does not reload files; that needs
    /// LoadLanguage or ChangeLanguage.
    /// </summary>
    public void Restart()
    {
        Initialized = false;
        Initialize();
    }

    private void OnDestroy()
    {
        // Clears the static handle so callers see null instead of a destroyed component.
        Instance = null;
    }

    //String형 키값으로 설정된 문자열을 가져온다.
    public string GetTextValue(string key, LanguageDefine.Type type = LanguageDefine.Type.Common, LanguageDefine.StringType stringType = LanguageDefine.StringType.name)
    {
        // Returns the requested field for the key, or the key itself when the category was never
        // loaded, the key is absent or the field is null.
        string text = string.Empty;

        LanguageString tempLang;

        Dictionary<string, LanguageString> innerDict;
        if (stringLanguageDict.TryGetValue(type, out innerDict))
        {
            // LanguageString is a struct, so on a miss tempLang holds default values with null
            // fields, which the checks below turn into the key.
            innerDict.TryGetValue(key, out tempLang);

            if (stringType.Equals(LanguageDefine.StringType.name))
            {
                if (tempLang.name == null)
                    text = key;
                else
                    text = tempLang.name;
            }
            else if (stringType.Equals(LanguageDefine.StringType.desc))
            {
                if (tempLang.desc == null)
                    text = key;
                else
                    text = tempLang.desc;
            }
            else if (stringType.Equals(LanguageDefine.StringType.desc2))
            {
                if (tempLang.desc2 == null)
                    text = key;
                else
                    text = tempLang.desc2;
            }
            else if (stringType.Equals(LanguageDefine.StringType.desc3))
            {
                if (tempLang.desc3 == null)
                    text = key;
                else
                    text = tempLang.desc3;
            }
            else
            {
                // Any StringType other than the four handled ones also yields the key.
                text = key;
            }
        }
        else
        {
            text = key;
        }

        return text;
    }

    //Int형 키값으로 설정된 문자열을 가져온다.
    public string GetTextValue(long key, LanguageDefine.Type type = LanguageDefine.Type.Common, LanguageDefine.StringType stringType = LanguageDefine.StringType.name)
    {
        // Same lookup as the string overload but in the integer dictionary; every fallback returns
        // the key as decimal text, so key 1001 gives "1001".
        string text = string.Empty;

        LanguageString tempLang;

        Dictionary<long, LanguageString> innerDict;
        if (intLanguageDict.TryGetValue(type, out innerDict))
        {
            innerDict.TryGetValue(key, out tempLang);

            if (stringType.Equals(LanguageDefine.StringType.name))
            {
                if (tempLang.name == null)
                    text = key.ToString();
                else
                    text = tempLang.name;
            }
            else if (stringType.Equals(LanguageDefine.StringType.desc))
            {
                if (tempLang.desc == null)
                    text = key.ToString();
                else
                    text = tempLang.desc;
            }
            else if (stringType.Equals(LanguageDefine.StringType.desc2))
            {
                if (tempLang.desc2 == null)
                    text = key.ToString();
                else
                    text = tempLang.desc2;
            }
            else if (stringType.Equals(LanguageDefine.StringType.desc3))
            {
                if (tempLang.desc3 == null)
                    text = key.ToString();
                else
                    text = tempLang.desc3;
            }
            else
            {
                text = key.ToString();
            }
        }
        else
        {
            text = key.ToString();
        }

        return text;
    }

    //Int형 키값으로 설정된 문자열 전부를 가져온다.
    public LanguageString GetTextAllValue(long key, LanguageDefine.Type type = LanguageDefine.Type.Common)
    {
        LanguageString tempstring;
        LanguageString retString;

        retString = new LanguageString();

        Dictionary<long, LanguageString> innerDict;
        if (intLanguageDict.TryGetValue(type, out innerDict))
        {
            innerDict.TryGetValue(key, out tempstring);

            // A missing entry shows up as a null name; then all four fields are the key text, so
            // key 42 yields "42" in name, desc, desc2 and desc3.
            if (tempstring.name == null)
            {
                retString.name = key.ToString();
                retString.desc = key.ToString();
                retString.desc2 = key.ToString();
                retString.desc3 = key.ToString();
            }
            else
            {
                retString = tempstring;
            }
        }
        else
        {
            retString.name = key.ToString();
            retString.desc = key.ToString();
            retString.desc2 = key.ToString();
            retString.desc3 = key.ToString();
        }

        return retString;
    }

    //해당 타입의 언어리스트를 가져온다.
    public Dictionary<long, LanguageString> GetTextList(LanguageDefine.Type type = LanguageDefine.Type.Common)
    {
        // Returns the inner dictionary itself, or null if that category has not been parsed yet;
        // callers that change it change later lookups too.
        Dictionary<long, LanguageString> languageList;
        intLanguageDict.TryGetValue(type, out languageList);

        return languageList;
    }

    /// <summary>
    /// Builds Language.&lt;category&gt;.&lt;suffix&gt;.txt and queues it; for example Common in
    /// Japanese gives Language.Common.Japan.txt.
    /// </summary>
    private void AddLanguage(KeyType keyType, LanguageDefine.Type langType)
    {
        StringBuilder strBuilder = new StringBuilder();

        strBuilder.Append("Language");
        strBuilder.Append(".");
        strBuilder.Append(langType.ToString());
        strBuilder.Append(".");

        if (currentLanguage == SystemLanguage.Japanese)
        {
            strBuilder.Append("Japan");
        }
        else if (currentLanguage == SystemLanguage.ChineseSimplified)
        {
            strBuilder.Append("ChinaS");
        }
        else if (currentLanguage == SystemLanguage.ChineseTraditional)
        {
            strBuilder.Append("ChinaT");
        }
        else if (currentLanguage == SystemLanguage.Thai)
        {
            strBuilder.Append("Thailand");
        }
        else if (currentLanguage == SystemLanguage.Vietnamese)
        {
            strBuilder.Append("Vietnam");
        }
        else
        {
            // English and Korean fall through here and use their enum names, e.g.
            // Language.Common.Korean.txt.
            strBuilder.Append(currentLanguage.ToString());
        }
        strBuilder.Append(".txt");

        languageFileList.Add(new LanguageInfo() { keyType = keyType, langType = langType, fileName = strBuilder.ToString() });
    }

    /// <summary>
    /// Builds the file list after Awake has fixed the language; loading starts here only when
    /// neither single mode nor delayed loading is set.
    /// </summary>
    private void Start()
    {
        AddLanguageList();

        if (_singleMode)
        {
        }
        else if (!m_DelayLoadLanguage)
        {
            StartCoroutine(Process());
        }
    }

    /// <summary>
    /// Does nothing if the language is unchanged. Clearing both dictionaries is required, because
    /// ParsingFromInteger skips any category that already has one. The new choice is not written to
    /// OptionManager.Language.
    /// </summary>
    public void ChangeLanguage(SystemLanguage language)
    {
        if (currentLanguage != language)
        {
            m_Callback = null;

            currentLanguage = language;

            languageFileList.Clear();

            intLanguageDict.Clear();
            stringLanguageDict.Clear();

            AddLanguageList();
            StartCoroutine(Process());

        }
    }

    /// <summary>
    /// Same clearing as ChangeLanguage but keeps the language and starts no load; call LoadLanguage
    /// afterwards.
    /// </summary>
    public void ResetLanguage()
    {
        languageFileList.Clear();

        intLanguageDict.Clear();
        stringLanguageDict.Clear();

        AddLanguageList();
    }

    // Load하고자 하는 언어 파일이름을 List에 추가
    private void AddLanguageList()
    {
        // Every category is registered as integer-keyed, so each file goes through
        // ParsingFromInteger, in this order.
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Login);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Common);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Dialogue);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Hero);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Item);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Skill);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Stage);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Unit);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Error);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Shop);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Mission);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Nation);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Help);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.percentInfo);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.nickInfo);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.Term);
        AddLanguage(KeyType.Integer, LanguageDefine.Type.sMode);
    }

    /// <summary>
    /// Loads the queued files one at a time, waiting for each request before parsing it; the
    /// callback only fires after all of them.
    /// </summary>
    IEnumerator Process()
    {
        for (int i = 0; i < languageFileList.Count; ++i)
        {
            LanguageInfo langInfo = languageFileList[i];

            // The streaming assets copy is the default; the patch folder copy replaces it only if
            // patching is enabled and that file exists there.
            string path = Application.streamingAssetsPath + @"/" + langInfo.fileName;
            // With the language patch on, the copy Patcher downloaded (FileManager.SaveLanguage) is read once it is there.
            if (ResourceManager.Get() != null && ResourceManager.Get().m_UseLanguagePatch && File.Exists(FileManager._strLanguageDataPath + langInfo.fileName))
                path = FileManager._strLanguageDataPath + langInfo.fileName;

            using (WWW www = new WWW(path.Contains("://") == true ? path : "file:///" + path))
            {
                yield return StartCoroutine(www);
                if (www != null)
                {
                    if (langInfo.keyType == KeyType.Integer)
                        ParsingFromInteger(langInfo.langType, www.text);
                    else
                        ParsingFromString(langInfo.langType, www.text);
                }
            }
        }

        Initialized = true;
        if (_singleMode == false && m_Callback != null)
            m_Callback();
    }

    /// <summary>
    /// Entry point when loading is deferred. It clears nothing, so categories already parsed keep
    /// their contents.
    /// </summary>
    public void LoadLanguage(CallbackFun callback = null)
    {
        m_Callback = callback;

        StartCoroutine(Process());
    }

    // Int형 키값, 문자열 형식으로 Parsing
    void ParsingFromInteger(LanguageDefine.Type type, string data)
    {
        // Parses only if the category has no dictionary yet; a second call for the same category
        // leaves the first load untouched.
        Dictionary<long, LanguageString> innerDict;

        if (!intLanguageDict.TryGetValue(type, out innerDict))
        {
            innerDict = new Dictionary<long, LanguageString>();
            intLanguageDict.Add(type, innerDict);

            using (StringReader reader = new StringReader(data))
            {
                // Reads and discards the first line as a header.
                string lineString = reader.ReadLine();
                while ((lineString = reader.ReadLine()) != null)
                {
                    if (!string.IsNullOrEmpty(lineString))
                    {
                        //파싱 Ex) 1;대사;대사;대사...
                        string[] split = lineString.Split(';');
                        // A line such as 1001;Sword;A plain blade gives key 1001 with name Sword
                        // and desc A plain blade; a non-numeric first field or empty second field
                        // drops the line.
                        long code;

                        //결과물 중 0번 값이 숫자가 아니거나, 1번 값이 비어있을 경우, 추가하지 않는다.
                        if (long.TryParse(split[0], out code) == true && split.Length > 1 && string.IsNullOrEmpty(split[1]) == false)
                        {
                            // 해당 키값이 이미 존재하면 경고로그를 보여줍니다.
                            if (innerDict.ContainsKey(code) == true)
                            {
                                // The first occurrence of a key wins; later ones are logged and
                                // skipped.
                                Debug.LogWarning(string.Format("{0}.{1} 언어파일 {2}키값 중복됨!!", type, currentLanguage, code));
                                continue;
                            }

                            LanguageString resultLanguage;

                            //split==name, desc, desc2, desc3 순서
                            //csv에 설정된 문자를 Environment.NewLine(유니티용 엔터입니다)으로 변경시킵니다.
                            if (split.Length > 1)
                                resultLanguage.name = split[1].Replace("[n]", Environment.NewLine);
                            else
                                resultLanguage.name = code.ToString();

                            // Missing trailing fields fall back to the key text, so in the example
                            // line desc2 and desc3 become "1001".
                            if (split.Length > 2)
                                resultLanguage.desc = split[2].Replace("[n]", Environment.NewLine);
                            else
                                resultLanguage.desc = code.ToString();

                            if (split.Length > 3)
                                resultLanguage.desc2 = split[3].Replace("[n]", Environment.NewLine);
                            else
                                resultLanguage.desc2 = code.ToString();

                            if (split.Length > 4)
                                resultLanguage.desc3 = split[4].Replace("[n]", Environment.NewLine);
                            else
                                resultLanguage.desc3 = code.ToString();

                            innerDict.Add(code, resultLanguage);
                        }
                    }
                }
            }
        }
    }

    // String형 키값, 문자열 형식으로 Parsing
    void ParsingFromString(LanguageDefine.Type type, string data)
    {
        // Unlike the integer parser, this one adds to an existing dictionary, relying on the
        // duplicate check below to keep the first value.
        Dictionary<string, LanguageString> innerDict;
        if (!stringLanguageDict.TryGetValue(type, out innerDict))
        {
            innerDict = new Dictionary<string, LanguageString>();
            stringLanguageDict.Add(type, innerDict);
        }

        using (StringReader reader = new StringReader(data))
        {
            // Reads and discards the first line as a header.
            string lineString = reader.ReadLine();
            while ((lineString = reader.ReadLine()) != null)
            {
                if (!string.IsNullOrEmpty(lineString))
                {
                    //Ex) 1;대사;대사;대사...
                    string[] split = lineString.Split(';');

                    // Lines with an empty key or empty name are logged whole and skipped.
                    if (string.IsNullOrEmpty(split[0]) == false && string.IsNullOrEmpty(split[1]) == false)
                    {
                        string code = split[0];

                        // 해당 키값이 이미 존재하는 경우 경고로그를 보여줍니다.
                        if (innerDict.ContainsKey(code))
                        {
                            Debug.LogWarning(string.Format("{0}.{1} 언어파일 {2}키값 중복됨!!", type, currentLanguage, code));
                            continue;
                        }

                        LanguageString resultLanguage;
                        resultLanguage.name = split[1].Replace("[n]", Environment.NewLine);
                        resultLanguage.desc = split[2].Replace("[n]", Environment.NewLine);
                        resultLanguage.desc2 = split[3].Replace("[n]", Environment.NewLine);
                        resultLanguage.desc3 = split[3].Replace("[n]", Environment.NewLine);

                        innerDict.Add(code, resultLanguage);
                    }
                    else
                    {
                        Debug.LogWarning(lineString);
                    }
                }
            }
        }
    }

    //초기 설정을 위한 함수
    private void Initialize()
    {
        // The flag is set only by Process, so this skips the work after a completed load; calls
        // from Awake and Restart always proceed because they clear it first.
        if (Initialized == true)       //이미 초기화 함수가 호출되었다면 새로 초기화하지 않습니다.
            return;

        // 기본 언어가 선택 혀있는경우 옵션에 맞게 변경처리합니다.
        currentLanguage = (SystemLanguage)OptionManager.Language;
        // Same clamp as in Awake: a stored value for an unsupported language becomes English.
        switch (currentLanguage)
        {
            case SystemLanguage.English:
            case SystemLanguage.Korean:
            case SystemLanguage.Japanese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Thai:
            case SystemLanguage.Vietnamese:
                break;
            default:
                currentLanguage = SystemLanguage.English;
                break;
        }

       
        #region Smart Localization

        // Switches Smart Localization to the device culture when it supports it; otherwise its
        // current culture stays.
        SmartCultureInfo deviceCurrentCulture = LanguageManager.Instance.GetDeviceCultureIfSupported();

        if (deviceCurrentCulture != null)
        {
            LanguageManager.Instance.ChangeLanguage(deviceCurrentCulture);
        }
        else
        {
            Debug.Log("The device language is not available in the current application. Loading default.");
        }

        //check if we have any languages
        if (LanguageManager.Instance.NumberOfSupportedLanguages > 0)
        {
            currentLanguageKeys = LanguageManager.Instance.GetAllKeys();
            availableLanguages = LanguageManager.Instance.GetSupportedLanguages();
        }
        else
        {
            Debug.LogError("No languages are created!, Open the Smart Localization plugin at Window->Smart Localization and create your language!");
        }

        #endregion Smart Localization

        // GameFramework의 자식으로 이동
        if (GameFramework.Instance != null)
        {
            // Places the Smart Localization object under GameFramework when one exists; otherwise
            // marks it to survive scene loads.
            LanguageManager.Instance.transform.SetParent(GameFramework.Instance.transform);
        }
        else
        {
            DontDestroyOnLoad(LanguageManager.Instance.gameObject);
        }

    }

    //다국어가 적용된 Smartlocalize.cs에 접근을하기 위한함수
    public SmartCultureInfo CurrentlyLoadedCulture
    {
        get
        {
            // Reports Smart Localization's culture, set from the device in Initialize, which can
            // differ from currentLanguage used for the text files.
            return LanguageManager.Instance.CurrentlyLoadedCulture;
        }
    }
}
