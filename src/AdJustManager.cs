/*
 * Reports game and purchase events to the Adjust SDK. Awake stores the instance that Get returns,
 * and Start calls Oninit, which fills a name-to-token dictionary from a fixed table and then
 * starts the SDK in the sandbox or production environment. SetEvent sends a token as given, while
 * SetEventDic first looks a name up in the dictionary. CheckPurchase turns a numeric purchase code
 * into a name and a KRW revenue amount and passes them to SetEventDic. SetEventDic therefore only
 * sends once Oninit has run; before that every lookup misses and nothing is sent.
 */
using UnityEngine;
using System.Collections.Generic;
using com.adjust.sdk;
using System;

public class AdJustManager : MonoBehaviour
{
    /// <summary>
    /// Shared instance that Get returns; it stays null until an Awake runs, and a later Awake
    /// replaces it.
    /// </summary>
    static AdJustManager instance = null;

    public string testKey = "YOUR_ADJUST_TEST_KEY";
    /// <summary>
    /// Token passed to AdjustConfig by Oninit in both the sandbox and the production branch.
    /// </summary>
    public string appid = "YOUR_ADJUST_APP_TOKEN";

    /// <summary>
    /// Private, and it starts false, so Oninit takes the production branch unless something in this
    /// class sets it.
    /// </summary>
    private bool TestMode;

    /// <summary>
    /// Has to equal the number of rows in m_eventKey: C# rejects an array initializer whose length
    /// differs from the declared size, and Oninit loops exactly this many times.
    /// </summary>
    private const int EVENT_COUNT = 58;

    /// <summary>
    /// Column 0 is the name callers pass to SetEventDic and column 1 is the token sent to Adjust. A
    /// row whose token is "none" is recognised but never sent. Names must be unique, because Oninit
    /// adds them with Dictionary.Add, which throws on a duplicate key.
    /// </summary>
    string[,] m_eventKey = new string[EVENT_COUNT, 2]
    {
        { "Intro_complete", "fzuzyk" },
        { "Add_Download", "o04i5f" },
        { "Create_Account", "t4sk43" },
        { "game_cut", "zeyqhr" },
        { "Story_Complete", "rqbnwy" },
        { "Tutorial1_Complete", "g6z2ro" },
        { "Tutorial2_Complete", "1c1nn0" },
        { "Tutorial3_Complete", "u0wji2" },
        { "Chapter1_Clear", "ips2zw" },
        { "Rank_Bronze III", "xy5por" },
        { "Rank_Silver III", "b8jzls" },
        { "Rank_Gold III", "p9j7j6" },
        { "Rank_Master", "tu7qyk" },
        { "League_PKG1", "h932o6" },
        { "League_PKG2", "75ua55" },
        { "League_PKG3", "d4oge1" },
        { "League_PKG4", "joila6" },
        { "League_PKG5", "e490xl" },
        { "League_PKG6", "41al3n" },
        { "League_PKG7", "oumwko" },
        { "League_PKG8", "y8rmov" },
        { "League_PKG9", "mjr7wu" },
        { "Dia_PKG1", "yj3qnv" },
        { "Dia_PKG2", "smvlqg" },
        { "Gold_PKG1", "swon91" },
        { "Gold_PKG2", "zih82z" },
        { "Starter_PKG1", "2l83as" },
        { "BTL_PKG_E", "none" },
        { "Starter_PKG2", "szuxfr" },
        { "Purchase_Dia1", "6owkj8" },
        { "Purchase_Dia2", "wbphfz" },
        { "Purchase_Dia3", "dsk3cn" },
        { "Purchase_Dia4", "g2zfiw" },
        { "Purchase_Dia5", "b0xy4a" },
        { "Purchase_Dia6", "ycz3jm" },
        { "Purchase_Dia7", "up8bk3" },
        { "Purchase_Dia8", "w2ded5" },
        { "Purchase_Dia9", "glh2sf" },
        { "season_1", "6p3ccr" },
        { "season_2", "8a0s6u" },
        { "season_3", "km5lei" },
        { "season_4", "5ovhcp" },
        { "season_5", "16pj3l" },
        { "season_6", "akenx4" },
        { "Mon_PKG1", "8iybcc" },
        { "Mon_PKG2", "8voq50" },
        { "PKG_1", "6wcnsm" },
        { "PKG_2", "nf3tyb" },
        { "PKG_3", "7qp1rk" },
        { "PKG_4", "xftkmg" },
        { "PKG_5", "sbn4ih" },
        { "PKG_6", "uh8w1n" },
        { "PKG_7", "4j90l5" },
        { "PKG_8", "6nah8d" },
        { "PKG_9", "mjr7wu" },
        { "Network", "none" },
        { "TEST", "none" },
        { "TEST_Unique", "none"}
    };

    /// <summary>
    /// Name-to-token lookup that Oninit rebuilds from m_eventKey and SetEventDic reads.
    /// </summary>
    Dictionary<string, string> m_event = new Dictionary<string, string>();
    /// <summary>
    /// Main switch, true by default. When false, Oninit still fills the dictionary but does not
    /// start the SDK, and SetEvent and SetEventDic return without sending.
    /// </summary>
    bool m_On = true;

    static Action<string> log;
    static Action<string> delegateLog;

    /// <summary>
    /// May return null if called before any Awake has run, for example from another object's Awake.
    /// </summary>
    public static AdJustManager Get()
    {
        return instance;
    }

    /// <summary>
    /// Setting the instance here, before any Start runs, lets other scripts call Get from their own
    /// Start.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Oninit();
    }

    /// <summary>
    /// Can be called again safely: the dictionary is cleared before it is refilled, so the same
    /// names are not added twice.
    /// </summary>
    public void Oninit()
    {
        m_event.Clear();
        for (int i = 0; i < EVENT_COUNT; ++i)
        {
            m_event.Add(m_eventKey[i, 0], m_eventKey[i, 1]);
        }

        // This check comes after the table fill, so name lookups keep working even while sending
        // is off.
        if (!m_On)
            return;

        // The two branches differ only in AdjustEnvironment; both use Verbose logging and forward
        // SDK messages to Debug.Log.
        if (TestMode)
        {
            AdjustConfig config = new AdjustConfig(appid, AdjustEnvironment.Sandbox);
            config.setLogLevel(AdjustLogLevel.Verbose);
            config.setLogDelegate(msg => Debug.Log(msg));
            Adjust.start(config);
        }
        else
        {
            AdjustConfig config = new AdjustConfig(appid, AdjustEnvironment.Production);
            config.setLogLevel(AdjustLogLevel.Verbose);
            config.setLogDelegate(msg => Debug.Log(msg));
            Adjust.start(config);
        }
    }

    /// <summary>
    /// Sends eventID directly as an Adjust token, with no dictionary lookup. A nonzero amount is
    /// attached as KRW revenue: SetEvent(token, 5500) records 5500 KRW, and the default 0 sends a
    /// plain event.
    /// </summary>
    public void SetEvent(string eventID, double tempKRW = 0)
    {
        if (!m_On)
            return;

        AdjustEvent adjustEvent = new AdjustEvent(eventID);
        if(tempKRW != 0)
        {
            adjustEvent.setRevenue(tempKRW, "KRW");
        }
        Adjust.trackEvent(adjustEvent);
    }

    /// <summary>
    /// Resolves a table name to its token before sending. An unknown name, or a name mapped to
    /// "none" such as "BTL_PKG_E", returns silently. The revenue handling is the same as in
    /// SetEvent.
    /// </summary>
    public void SetEventDic(string eventKey, double tempKRW = 0)
    {
        if (!m_On)
            return;

        string temp = string.Empty;
        if (m_event.ContainsKey(eventKey))
        {
            temp = m_event[eventKey];
            if (temp.Equals("none"))
                return;
        }
        else
        {
            return;
        }
        AdjustEvent adjustEvent = new AdjustEvent(temp);
        if (tempKRW != 0)
        {
            adjustEvent.setRevenue(tempKRW, "KRW");
        }
        Adjust.trackEvent(adjustEvent);
    }

    /// <summary>
    /// Attaches a single callback parameter, "GP"="none" by default. Unlike SetEvent and
    /// SetEventDic, it does not check m_On.
    /// </summary>
    public void SetEventPram(string eventID, string key = "GP", string value = "none")
    {
        AdjustEvent adjustEvent = new AdjustEvent(eventID);
        adjustEvent.addCallbackParameter(key, value);
        Adjust.trackEvent(adjustEvent);
    }

    /// <summary>
    /// Only codes 640001–640032 and 610001–610009 are handled; anything else sends nothing. Worked
    /// example: 640023 goes to SetEventDic("PKG_6", 5500), which looks up PKG_6's token and sends
    /// it with 5500 KRW revenue. A code inside a range that has no case, such as 640015, reaches
    /// default and sends nothing. The calls go through Get(), so they use the shared instance
    /// rather than this object.
    /// </summary>
    public void CheckPurchase(long code)
    {
        // The numbers and the names do not follow the same order (640024 goes to PKG_2 and 640029
        // to PKG_1), so a new product needs its own case rather than an offset.
        if(code >= 640001 && code <= 640032)
        {
            switch (code)
            {
                case 640001:
                    Get().SetEventDic("Dia_PKG1", 3300);
                    break;
                case 640002:
                    Get().SetEventDic("Dia_PKG2", 11000);
                    break;
                case 640003:
                    Get().SetEventDic("Gold_PKG1", 3300);
                    break;
                case 640004:
                    Get().SetEventDic("Gold_PKG2", 11000);
                    break;
                case 640005:
                    Get().SetEventDic("League_PKG1", 3300);
                    break;
                case 640006:
                    Get().SetEventDic("League_PKG2", 5500);
                    break;
                case 640007:
                    Get().SetEventDic("League_PKG3", 11000);
                    break;
                case 640008:
                    Get().SetEventDic("League_PKG4", 22000);
                    break;
                case 640009:
                    Get().SetEventDic("League_PKG5", 33000);
                    break;
                case 640010:
                    Get().SetEventDic("League_PKG6", 55000);
                    break;
                case 640011:
                    Get().SetEventDic("League_PKG7", 55000);
                    break;
                case 640012:
                    Get().SetEventDic("League_PKG8", 110000);
                    break;
                case 640013:
                    Get().SetEventDic("League_PKG9", 110000);
                    break;
                case 640014:
                    Get().SetEventDic("Starter_PKG1", 5500);
                    break;
                case 640016:
                    Get().SetEventDic("season_1", 55000);
                    break;
                case 640017:
                    Get().SetEventDic("season_3", 110000);
                    break;
                case 640018:
                    Get().SetEventDic("season_4", 110000);
                    break;
                case 640019:
                    Get().SetEventDic("season_5", 110000);
                    break;
                case 640020:
                    Get().SetEventDic("season_6", 110000);
                    break;
                case 640021:
                    Get().SetEventDic("Mon_PKG1", 11000);
                    break;
                case 640022:
                    Get().SetEventDic("Mon_PKG2", 11000);
                    break;
                case 640023:
                    Get().SetEventDic("PKG_6", 5500);
                    break;
                case 640024:
                    Get().SetEventDic("PKG_2", 5500);
                    break;
                case 640025:
                    Get().SetEventDic("PKG_3", 5500);
                    break;
                case 640026:
                    Get().SetEventDic("PKG_4", 5500);
                    break;
                case 640027:
                    Get().SetEventDic("PKG_5", 5500);
                    break;
                case 640028:
                    Get().SetEventDic("season_2", 33000);
                    break;
                case 640029:
                    Get().SetEventDic("PKG_1", 5500);
                    break;
                case 640030:
                    Get().SetEventDic("PKG_7", 11000);
                    break;
                case 640031:
                    Get().SetEventDic("PKG_8", 22000);
                    break;
                case 640032:
                    Get().SetEventDic("PKG_9", 33000);
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Codes 610001–610009 map in order to Purchase_Dia1 through Purchase_Dia9, each with
            // its own fixed KRW amount.
            if(code >= 610001 && code <= 610009)
            {
                switch (code)
                {
                    case 610001:
                        Get().SetEventDic("Purchase_Dia1", 1100);
                        break;
                    case 610002:
                        Get().SetEventDic("Purchase_Dia2", 5500);
                        break;
                    case 610003:
                        Get().SetEventDic("Purchase_Dia3", 11000);
                        break;
                    case 610004:
                        Get().SetEventDic("Purchase_Dia4", 22000);
                        break;
                    case 610005:
                        Get().SetEventDic("Purchase_Dia5", 55000);
                        break;
                    case 610006:
                        Get().SetEventDic("Purchase_Dia6", 110000);
                        break;
                    case 610007:
                        Get().SetEventDic("Purchase_Dia7", 11000);
                        break;
                    case 610008:
                        Get().SetEventDic("Purchase_Dia8", 22000);
                        break;
                    case 610009:
                        Get().SetEventDic("Purchase_Dia9", 55000);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
