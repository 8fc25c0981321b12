/*
 * Shows the player's server-sent notices as a menu and one detail view. SetData() takes the shared
 * notice list and sorts it in place by o. It drops attendance notices that lack valid attendance
 * data, builds three fixed menu rows plus a cloned row for each further notice, and then shows one
 * notice. The detail view depends on the notice's t: banner, popup, package, notice or attendance.
 * Images load on demand in WaitGetPicture and are cached in arrays indexed like notices. Notices
 * with m >= 0 are queued for the Next button, and the close and check handlers save viewed flags,
 * destroy the clones and may open the season panel.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public class UIPanel_Notice_1 : UI_Panel
{
    /// <summary>
    /// Title scroll panel; ResetTitlePos puts it back at its fixed start position.
    /// </summary>
    public UIPanel m_ScrollView_Title;
    /// <summary>
    /// Detail scroll panel; it is reset each time a notice is shown, so a new notice starts at the
    /// top.
    /// </summary>
    public UIPanel m_ScrollView_Desc;
    public UnityEngine.GameObject m_Attendance;
    public UnityEngine.GameObject m_Image_Event;
    public UnityEngine.GameObject m_Button_Event;
    public UnityEngine.GameObject m_Text_Event;
    public UILabel m_Label_Attendance;
    public UITexture m_Texture_ImageEvent;
    public UITexture m_Texture_ButtonEvent;
    public UILabel m_Label_ImageEvent;
    public UILabel m_Label_ButtonEvent;
    public UILabel m_Label_TextEvent;

    /// <summary>
    /// Highlight objects for the three fixed menu rows; entry k is active only while notice k is
    /// selected.
    /// </summary>
    public GameObject[] m_Group_Menu;
    /// <summary>
    /// Clones of the first highlight row for notices 3 and up; clone i belongs to notice i + 3, and
    /// the array is null when there are three notices or fewer.
    /// </summary>
    GameObject[] m_Group_Menu2;
    public UILabel[] m_Group_Text_bt;
    UILabel[] m_Group_Text_bt2;
    public UILabel[] m_Group_Text_bg;
    UILabel[] m_Group_Text_bg2;
    /// <summary>
    /// Number of fixed rows in use, at most 3; with 5 notices n is 3, and with 2 notices n is 2.
    /// </summary>
    int n;
    /// <summary>
    /// Number of cloned rows; with 5 notices m is 2 (notices 3 and 4), and with 3 or fewer it is 0.
    /// </summary>
    int m;
    public UnityEngine.GameObject m_Button_Close;
    public UnityEngine.GameObject m_Button_Next;
    /// <summary>
    /// Index into notices of the notice on display; it also indexes textures, loadComp, tags and
    /// sprites, which are all sized by the notice count.
    /// </summary>
    int m_Select_Index;
    int m_Index;
    bool m_isInvalidateState;
    /// <summary>
    /// Same list object as the user data's notice list, so the sorting and removal below change the
    /// shared list itself.
    /// </summary>
    List<NoticeInfo> notices;
    /// <summary>
    /// Stays -1 until SetData() builds a Next queue, then stays 0; SetData(int, int) removes each
    /// notice from the queue as it is shown, so entry 0 is always the next unseen one.
    /// </summary>
    int mvIndex = -1;
    /// <summary>
    /// Indices of notices with m &gt;= 0. When the Next flow is active they are sorted by m and
    /// then by c.
    /// </summary>
    List<int> mvNotices;
    public UnityEngine.GameObject m_newTag;
    public UnityEngine.GameObject m_Sprite;
    /// <summary>
    /// Per-notice clones of the new tag and row sprite, parented to that notice's text row; a tags
    /// entry stays null unless the notice is tagged "new" and not yet viewed.
    /// </summary>
    GameObject[] tags;
    GameObject[] sprites;
    public UnityEngine.GameObject m_Group_List_Line;
    public UnityEngine.GameObject m_Group_Button;
    public UnityEngine.GameObject m_Group_Text;
    /// <summary>
    /// Cached images per notice index; loadComp[i] turns true once WaitGetPicture has stored either
    /// the downloaded image or a fallback.
    /// </summary>
    Texture[] textures;
    bool[] loadComp;

    UIListItem_ShopCellData.ShopItemInfo shopInfo;
    public UnityEngine.GameObject m_Sprite_Check;
    public UnityEngine.GameObject m_Bottom_Check;
    public UIGrid m_Grid_Button;
    public UIGrid m_Grid_Text;
    public TweenScale m_TweenScale_BG;
    /// <summary>
    /// Set when a popup or package notice is shown; OnButton_Buy reads it to choose between opening
    /// the shop tab and the direct purchase flow.
    /// </summary>
    bool isPackage;

    /// <summary>
    /// Moves the title scroll panel back to its fixed start position and clears its clip offset.
    /// </summary>
    public void ResetTitlePos()
    {
        if (this.m_ScrollView_Title == null)
        {
            return;
        }
        SpringPanel component = this.m_ScrollView_Title.GetComponent<SpringPanel>();
        if (component != null)
        {
            // Zeroing the spring's strength keeps it from moving the panel away from the position
            // set below.
            component.strength = 0f;
        }
        this.m_ScrollView_Title.transform.localPosition = new Vector3(599, 0, 0f);
        this.m_ScrollView_Title.clipOffset = new Vector2(0f, 0f);
    }

    public void ResetDescPos()
    {
        if (this.m_ScrollView_Desc == null)
        {
            return;
        }
        SpringPanel component = this.m_ScrollView_Desc.GetComponent<SpringPanel>();
        if (component != null)
        {
            component.strength = 0f;
        }
        this.m_ScrollView_Desc.transform.localPosition = new Vector3(-480f, 33f, 0f);
        this.m_ScrollView_Desc.clipOffset = new Vector2(0f, 0f);
    }

    /// <summary>
    /// Registers the panel with the UI manager and sets its fade before it is first shown.
    /// </summary>
    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0f);

        m_Index = 0;
    }

    /// <summary>
    /// Raises the flag that lets RefreshSetting act, so the detail position is reset only on an
    /// invalidate.
    /// </summary>
    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;

        RefreshSetting();
    }

    /// <summary>
    /// Each time the panel is enabled the flag is cleared, the panel is invalidated and the open
    /// animation restarts.
    /// </summary>
    void OnEnable()
    {
        m_isInvalidateState = false;

        Invalidate();

        StartAnimation();

        // Pauses the main UI's supply check while notices are open; both close handlers resume it
        // with true.
        UI.GetPanel<UIPanel_MainUI>((panel) =>
        {
            if (panel != null)
                panel.Check_SupplyIng(false);
        });
    }

    /// <summary>
    /// Restarts the background scale tween from its first frame, so reopening the panel replays the
    /// open animation.
    /// </summary>
    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);
    }

    void RefreshSetting()
    {
        if (!m_isInvalidateState)
            return;

        ResetDescPos();
    }

    /// <summary>
    /// The parameters hide the fields of the same names; callers always pass the fields. Fixed row
    /// i is lit when it is selected, and clone row i is lit when the selection is i + 3.
    /// </summary>
    void SetData(int n, int m)
    {
        ResetDescPos();
        for (int i = 0; i < n; i++)
        {
            if (m_Select_Index == i)
            {
                m_Group_Menu[i].SetActive(true);
            }
            else
            {
                m_Group_Menu[i].SetActive(false);
            }
        }
        for (int i = 0; i < m; i++)
        {
            if (m_Select_Index == (i + 3))
            {
                m_Group_Menu2[i].SetActive(true);
            }
            else
            {
                m_Group_Menu2[i].SetActive(false);
            }
        }
        // A queued notice leaves the Next queue once shown. With a queue of [4, 1], showing 4
        // leaves [1], and showing 1 empties it, so Close replaces Next.
        if(notices[m_Select_Index].m>=0)
        {
            for(int i=0;i<mvNotices.Count;i++)
            {
                if(mvNotices[i] == m_Select_Index)
                {
                    mvNotices.RemoveAt(i);
                    if(mvNotices.Count == 0)
                    {
                        m_Button_Close.SetActive(true);
                        m_Button_Next.SetActive(false);
                    }
                    break;
                }
            }
        }

        // The detail view is filled last, after the menu highlight and the Next queue are settled.
        SetData(notices[m_Select_Index]);
    }

    /// <summary>
    /// Shows one notice by its t. Each known type hides the other three detail containers and
    /// activates its own. A t matching no branch only marks the notice viewed.
    /// </summary>
    void SetData(NoticeInfo n)
    {
        // Marks the notice's c as viewed. SetData() adds an entry for every code first, and
        // OnButton_Close or OnButton_Check later saves the flags to file.
        DataManager.Instance.m_ViewNotiInfo.vnInfo[n.c] = true;
        if (n.t == "banner")
        {
            m_Button_Event.SetActive(false);
            m_Text_Event.SetActive(false);
            m_Attendance.SetActive(false);
            // A cached image is used directly; otherwise the coroutine loads it, caches it and
            // sets the texture when done.
            if (loadComp[m_Select_Index])
            {
                m_Texture_ImageEvent.mainTexture = this.textures[m_Select_Index];
            }
            else
            {
                StartCoroutine(WaitGetPicture(m_Select_Index,n.t));
            }
            m_Label_ImageEvent.text = LocalizationManager.Instance.GetTextValue((long)n.l, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

            // On iPhone a positive l2 selects a second localized string in place of the l text.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (n.l2 > 0)
                    m_Label_ImageEvent.text = LocalizationManager.Instance.GetTextValue((long)n.l2, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            }

            m_Image_Event.SetActive(true);
        }
        else if (n.t == "popup")
        {
            // Popup and package share the button layout and differ only in this flag, which
            // decides what OnButton_Buy does.
            isPackage = false;
            m_Image_Event.SetActive(false);
            m_Text_Event.SetActive(false);
            m_Attendance.SetActive(false);
            if (loadComp[m_Select_Index])
            {
                m_Texture_ButtonEvent.mainTexture = this.textures[m_Select_Index];
            }
            else
            {
                StartCoroutine(WaitGetPicture(m_Select_Index,n.t));
            }
            m_Label_ButtonEvent.text = LocalizationManager.Instance.GetTextValue((long)n.l, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (n.l2 > 0)
                    m_Label_ButtonEvent.text = LocalizationManager.Instance.GetTextValue((long)n.l2, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            }
            m_Button_Event.SetActive(true);
        }
        else if (n.t == "package")
        {
            isPackage = true;
            
            m_Image_Event.SetActive(false);
            m_Text_Event.SetActive(false);
            m_Attendance.SetActive(false);
            if(loadComp[m_Select_Index])
            {
                m_Texture_ButtonEvent.mainTexture = this.textures[m_Select_Index];
            }
            else
            {
                StartCoroutine(WaitGetPicture(m_Select_Index,n.t));
            }
            m_Label_ButtonEvent.text = LocalizationManager.Instance.GetTextValue((long)n.l, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (n.l2 > 0)
                    m_Label_ButtonEvent.text = LocalizationManager.Instance.GetTextValue((long)n.l2, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            }

            m_Button_Event.SetActive(true);
        }
        else if (n.t == "notice")
        {
            m_Button_Event.SetActive(false);
            m_Image_Event.SetActive(false);
            m_Attendance.SetActive(false);
            // The leading newline starts the text notice one line down in its label.
            m_Label_TextEvent.text = "\n" + LocalizationManager.Instance.GetTextValue((long)n.l, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            UnityEngine.Debug.Log("Text Notice :" + LocalizationManager.Instance.GetTextValue((long)n.l, LanguageDefine.Type.Common, LanguageDefine.StringType.name));

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (n.l2 > 0)
                    m_Label_TextEvent.text = "\n" + LocalizationManager.Instance.GetTextValue((long)n.l2, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            }

            m_Text_Event.SetActive(true);
        }
        else if (n.t == "attendance")
        {
            m_Image_Event.SetActive(false);
            m_Button_Event.SetActive(false);
            m_Text_Event.SetActive(false);
            m_Label_Attendance.text = LocalizationManager.Instance.GetTextValue((long)n.l, LanguageDefine.Type.Common, LanguageDefine.StringType.name);

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (n.l2 > 0)
                    m_Label_Attendance.text = LocalizationManager.Instance.GetTextValue((long)n.l2, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
            }

            m_Attendance.SetActive(true);
            // Opens the attendance panel with the notice's a, and close or check hides it again.
            UI.SetVisiblePanel<UIPanel_Attendance>(true, false, (panel) =>
            {
                if (panel != null)
                    panel.SetData(n.a);
            });
        }
    }

    /// <summary>
    /// Builds the whole panel from the user data's notice list and shows the first notice. The
    /// notice handlers index arrays created here, so this must run before any of them. An empty
    /// list hides the panel.
    /// </summary>
    public void SetData()
    {
        ResetTitlePos();
        ResetDescPos();

        // Hides the bottom check option when the check was stored earlier and the notices were
        // already viewed this session.
        if(DataManager.Instance.m_ViewNotiInfo.GetNNT()&&DataManager.Instance.m_RecvUserData.m_ViewNotice)
        {
            m_Bottom_Check.SetActive(false);
        }

        // Any exception is only logged, so a failure partway through can leave the menu partly
        // built.
        try
        {
            notices = DataManager.Instance.m_RecvUserData.m_NoticeList;
            // Both arrays are sized before attendance notices are removed, so they may be longer
            // than the final list; the indices still line up for every remaining notice.
            textures = new Texture[notices.Count];
            loadComp = new bool[notices.Count];

            if (notices.Count > 0)
            {
                mvNotices = new List<int>();
                int index = 0;
                int value = -1;
                // Exchange sort by ascending o, done in place; an entry is swapped only when its o
                // is strictly greater.
                for (int i = 0; i < notices.Count - 1; i++)
                {
                    for (int j = i + 1; j < notices.Count; j++)
                    {
                        if (notices[i].o > notices[j].o)
                        {
                            NoticeInfo n = notices[i];
                            notices[i] = notices[j];
                            notices[j] = n;
                        }
                    }
                }
                // Attendance notices whose attendance data is missing or invalid are collected
                // first and removed from the back, so the stored indices stay valid; for [1, 4],
                // entry 4 goes before entry 1.
                List<int> removeList = new List<int>();
                for (int i = 0; i < notices.Count; i++)
                {
                    if (notices[i].t.Equals("attendance"))
                    {
                        RecvAttendanceInfo info = DataManager.Instance.m_RecvAttendanceData.GetData(notices[i].a);
                        if (info == null || info.valid == false)
                        {
                            removeList.Add(i);
                        }
                    }
                }

                for (int i = removeList.Count - 1; i >= 0; i--)
                {
                    notices.RemoveAt(removeList[i]);
                }
                // Picks the first shown notice: the one with the smallest m >= 0, with ties going
                // to the earlier index. For m values [-1, 5, 2] index ends at 2; with no m >= 0 it
                // stays 0.
                for (int i = 0; i < notices.Count; i++)
                {
                    int value2 = notices[i].m;
                    if (value2 >= 0)
                    {
                        mvNotices.Add(i);
                        if (value2 < value || value < 0)
                        {
                            index = i;
                            value = notices[i].m;
                        }
                    }
                    loadComp[i] = false;
                    // Makes sure every code has a viewed entry, false by default, so the vnInfo
                    // lookups below and in SetData(NoticeInfo) find a key.
                    if (!DataManager.Instance.m_ViewNotiInfo.vnInfo.ContainsKey(notices[i].c))
                        DataManager.Instance.m_ViewNotiInfo.vnInfo.Add(notices[i].c, false);
                }

                DataManager.Instance.m_ViewNotiInfo.UpdateFile();
                // Next is offered only when two or more notices are queued and the notices have
                // not been viewed this session; otherwise Close shows at once, though mvNotices is
                // still filled.
                if (mvNotices.Count > 1 && !DataManager.Instance.m_RecvUserData.m_ViewNotice)
                {
                    m_Button_Next.SetActive(true);
                    m_Button_Close.SetActive(false);
                    for (int i = 0; i < mvNotices.Count - 1; i++)
                    {
                        for (int j = i + 1; j < mvNotices.Count; j++)
                        {
                            NoticeInfo n1 = notices[mvNotices[i]];
                            NoticeInfo n2 = notices[mvNotices[j]];
                            // Orders the queue by m, breaking ties on the smaller c first.
                            if (n1.m > n2.m || (n1.m == n2.m && n1.c > n2.c))
                            {
                                int nf = mvNotices[i];
                                mvNotices[i] = mvNotices[j];
                                mvNotices[j] = nf;
                            }
                        }
                    }
                    mvIndex = 0;
                }
                else
                {
                    m_Button_Next.SetActive(false);
                    m_Button_Close.SetActive(true);
                }

                m_Select_Index = index;
                n = notices.Count;
                m = 0;

                // For more than three notices, each extra one gets a clone of the first menu row
                // and of the first text row, moved down 0.25833333 world units times its row
                // position (3, 4, ...).
                if (notices.Count > 3)
                {
                    m_Group_Menu2 = new GameObject[notices.Count - 3];
                    m_Group_Text_bg2 = new UILabel[notices.Count - 3];
                    m_Group_Text_bt2 = new UILabel[notices.Count - 3];
                    n = 3;
                    m = notices.Count - 3;
                    for (int i = 0; i < notices.Count - 3; i++)
                    {
                        m_Group_Menu2[i] = Instantiate(m_Group_Menu[0], m_Group_Button.transform) as GameObject;
                        m_Group_Menu2[i].transform.position -= new Vector3(0f, 0.25833333f * (i + 3));
                        m_Group_Text_bt2[i] = m_Group_Menu2[i].GetComponentInChildren<UILabel>(true);
                        m_Group_Text_bg2[i] = Instantiate(m_Group_Text_bg[0], m_Group_Text.transform) as UILabel;
                        m_Group_Text_bg2[i].gameObject.SetActive(true);
                        m_Group_Text_bg2[i].transform.position -= new Vector3(0f, 0.25833333f * (i + 3));
                        UIEventTrigger tempButton = m_Group_Text_bg2[i].gameObject.GetComponent<UIEventTrigger>();
                        // Each cloned text row's press calls OnButton_GroupN with its clone index
                        // i, which maps back to notice i + 3.
                        EventDelegate ed = new EventDelegate(this, "OnButton_GroupN");
                        ed.parameters[0].value = i;
                        EventDelegate.Set(tempButton.onPress, ed);
                    }
                }

                tags = new GameObject[notices.Count];
                sprites = new GameObject[notices.Count];

                // Labels every row with its ltc text. The new tag is cloned only for a "new"
                // notice whose code is still unviewed, and every row gets a sprite clone that
                // RemoveClones later destroys.
                for (int i = 0; i < notices.Count; i++)
                {
                    if (i < 3)
                    {
                        m_Group_Text_bg[i].gameObject.SetActive(true);
                        m_Group_Text_bt[i].text = LocalizationManager.Instance.GetTextValue((long)notices[i].ltc, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                        m_Group_Text_bg[i].text = LocalizationManager.Instance.GetTextValue((long)notices[i].ltc, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                        if (notices[i].tag == "new")
                        {
                            if (!DataManager.Instance.m_ViewNotiInfo.vnInfo[notices[i].c])
                            {
                                tags[i] = Instantiate(m_newTag, m_Group_Text_bg[i].transform) as GameObject;
                                tags[i].SetActive(true);
                            }
                        }
                        sprites[i] = Instantiate(m_Sprite, m_Group_Text_bg[i].transform) as GameObject;
                        sprites[i].SetActive(true);
                    }
                    else
                    {
                        m_Group_Text_bt2[i - 3].text = LocalizationManager.Instance.GetTextValue((long)notices[i].ltc, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                        m_Group_Text_bg2[i - 3].text = LocalizationManager.Instance.GetTextValue((long)notices[i].ltc, LanguageDefine.Type.Common, LanguageDefine.StringType.name);
                        if (notices[i].tag == "new")
                        {
                            if (!DataManager.Instance.m_ViewNotiInfo.vnInfo[notices[i].c])
                            {
                                tags[i] = Instantiate(m_newTag, m_Group_Text_bg2[i - 3].transform) as GameObject;
                                tags[i].SetActive(true);
                            }
                        }
                        sprites[i] = Instantiate(m_Sprite, m_Group_Text_bg2[i - 3].transform) as GameObject;
                        sprites[i].SetActive(true);
                    }
                }
                this.m_Grid_Button.enabled = true;
                this.m_Grid_Text.enabled = true;

                // Set before the first notice is shown. On later builds this flag turns off the
                // Next queue, and with the stored check it hides the bottom option.
                DataManager.Instance.m_RecvUserData.m_ViewNotice = true;
                SetData(n, m);
            }
            else
            {
                SetVisible(false);
            }
        }
        catch(Exception e)
        {
            UnityEngine.Debug.Log(e.ToString());
            UnityEngine.Debug.Log(e.StackTrace);
        }
    }

    /// <summary>
    /// Downloads notice i's image. The file suffix is _kr or _jp for those languages and _en
    /// otherwise, and the indicator stays open until the download ends.
    /// </summary>
    IEnumerator WaitGetPicture(int i, string type)
    {
        UI.OpenIndicator();

        string url = string.Format("{0}_en.jpg", notices[i].i);

        if (OptionManager.Language == (int)LanguageDefine.Country.KR)
        {
            url = string.Format("{0}_kr.jpg", notices[i].i);
        }
        else if (OptionManager.Language == (int)LanguageDefine.Country.JP)
        {
            url = string.Format("{0}_jp.jpg", notices[i].i);
        }
        // Both detail textures are cleared while loading, so the previous notice's image is not
        // shown in the meantime.
        m_Texture_ImageEvent.mainTexture = null;
        m_Texture_ButtonEvent.mainTexture = null;

        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            textures[i] = www.texture;
        }
        else
        {
            // On a download error banner and button notices get different bundled fallback images;
            // other types leave the entry null.
            if (type == "banner")
            {
                textures[i] = Resources.Load("DefaultResources/Texture/Loading_7") as Texture;
            }
            else if (type == "package" || type == "popup")
            {
                textures[i] = Resources.Load("DefaultResources/Texture/Loading_8") as Texture;
            }
        }
        // Set even after an error, so the fallback image is cached and the download is not retried
        // while the panel exists.
        loadComp[i] = true;

        if (type == "banner")
        {
            m_Texture_ImageEvent.mainTexture = textures[i];
        }
        else if(type == "package" || type == "popup")
        {
            m_Texture_ButtonEvent.mainTexture = textures[i];
        }

        // The download object is disposed before the indicator closes.
        www.Dispose();
        www = null;

        UI.CloseIndicator();
    }
    /// <summary>
    /// Runs on close: it marks notices viewed and then, once per session by m_AttChecked, may open
    /// the season start panel.
    /// </summary>
    void CheckAttend()
    {
        DataManager.Instance.m_RecvUserData.m_ViewNotice = true;

        if (DataManager.Instance.m_RecvUserData.m_AttChecked)
            return;

        DataManager.Instance.m_RecvUserData.m_AttChecked = true;

        // A rank-up grade other than -1 takes priority. Only a positive grade opens the panel, and
        // the grade is reset to -1 in the callback so it shows once; 0 or a negative grade other
        // than -1 opens nothing.
        if (DataManager.Instance.m_GameResultData.m_PVPRankUPGrade != -1)
        {
            if (DataManager.Instance.m_GameResultData.m_PVPRankUPGrade > 0)
            {
                UI.SetVisiblePanel<UIPanel_Season_Start>(true, (panel) =>
                {
                    if (panel != null)
                    {
                        panel.SetData(DataManager.Instance.m_GameResultData.m_PVPRankUPGrade,false);
                    }
                    DataManager.Instance.m_GameResultData.m_PVPRankUPGrade = -1;
                });
            }
        }
        else
        {
            // With no rank-up pending, a positive new-season grade opens the same panel with the
            // second argument true.
            if (DataManager.Instance.m_RecvAttendanceData.m_NewssGrade > 0)
            {
                UI.SetVisiblePanel<UIPanel_Season_Start>(true, (panel) =>
                {
                    if (panel != null)
                    {
                        panel.SetData(DataManager.Instance.m_RecvAttendanceData.m_NewssGrade, true);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Rebuilds the panel from the current notice list.
    /// </summary>
    public void OnButton_Click()
    {
        SetData();
    }

    /// <summary>
    /// When Next is hidden the button acts as Close.
    /// </summary>
    public void OnButton_Next()
    {
        if(!m_Button_Next.activeSelf)
        {
            OnButton_Close();
            return;
        }
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
        // Hides the new tag of the notice being left before moving on.
        if (tags[m_Select_Index] != null)
        {
            tags[m_Select_Index].SetActive(false);
        }
        // mvIndex is 0 here, and the previous shown entry was already removed, so this picks the
        // next queued notice.
        m_Select_Index = mvNotices[mvIndex];
        SetData(n, m);
    }

    /// <summary>
    /// Destroys every object cloned by SetData() and nulls the clone arrays, so the next build
    /// starts from the three fixed rows only.
    /// </summary>
    public void RemoveClones()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            Destroy(sprites[i]);
        }
        for (int i = 0; i < tags.Length; i++)
        {
            Destroy(tags[i]);
        }
        if (m_Group_Menu2 != null)
        {
            for (int i = 0; i < m_Group_Menu2.Length; i++)
            {
                Destroy(m_Group_Menu2[i]);
            }
            m_Group_Menu2 = null;
        }
        if (m_Group_Text_bg2 != null)
        {
            for (int i = 0; i < m_Group_Text_bg2.Length; i++)
            {
                Destroy(m_Group_Text_bg2[i].gameObject);
            }
            m_Group_Text_bg2 = null;
            m_Group_Text_bt2 = null;
        }
    }

    /// <summary>
    /// Close order: hide the panel and save viewed flags, destroy clones, run the season check,
    /// refresh the main UI's notice badge and hide the attendance panel. The indicator is closed in
    /// case an image download is still open, and the supply check resumes.
    /// </summary>
    public void OnButton_Close()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel, false);

        SetVisible(false);

        DataManager.Instance.m_ViewNotiInfo.UpdateFile();

        RemoveClones();
        
        CheckAttend();


        if (UI.IsVisiblePanel<UIPanel_MainUI>())
        {
            UI.GetPanel<UIPanel_MainUI>((panel) =>
            {
                if (panel != null)
                    panel.CheckNotice_Notice();
            });
        }

        if (UI.IsVisiblePanel<UIPanel_Attendance>())
        {
            UI.SetVisiblePanel<UIPanel_Attendance>(false);
        }

        UI.CloseIndicator();

        UI.GetPanel<UIPanel_MainUI>((panel) =>
        {
            if (panel != null)
                panel.Check_SupplyIng(true);
        });
    }

    /// <summary>
    /// Same steps as OnButton_Close, but it first stores the check through SetNNT(true); on a later
    /// build this hides the bottom check once the notices are viewed.
    /// </summary>
    public void OnButton_Check()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Cancel, false);

        DataManager.Instance.m_ViewNotiInfo.SetNNT(true);
        SetVisible(false);
        DataManager.Instance.m_ViewNotiInfo.UpdateFile();
        UnityEngine.Debug.Log("chkView"+DataManager.Instance.m_ViewNotiInfo.IsAllView());
        RemoveClones();
        CheckAttend();

        if (UI.IsVisiblePanel<UIPanel_MainUI>())
        {
            UI.GetPanel<UIPanel_MainUI>((panel) =>
            {
                if (panel != null)
                    panel.CheckNotice_Notice();
            });
        }

        if (UI.IsVisiblePanel<UIPanel_Attendance>())
        {
            UI.SetVisiblePanel<UIPanel_Attendance>(false);
        }

        UI.CloseIndicator();

        UI.GetPanel<UIPanel_MainUI>((panel) =>
        {
            if (panel != null)
                panel.Check_SupplyIng(true);
        });
    }

    /// <summary>
    /// No count check is needed here, because a built panel always has at least one notice.
    /// </summary>
    public void OnButton_Group1()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
        if (tags[m_Select_Index] != null)
        {
            tags[m_Select_Index].SetActive(false);
        }
        m_Select_Index = 0;
        SetData(n, m);
    }

    public void OnButton_Group2()
    {
        // Clicks on the second and third fixed rows are ignored when there are too few notices.
        if (notices.Count > 1)
        {
            SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
            if (tags[m_Select_Index] != null)
            {
                tags[m_Select_Index].SetActive(false);
            }
            m_Select_Index = 1;
            SetData(n, m);
        }
    }

    public void OnButton_Group3()
    {
        if (notices.Count > 2)
        {
            SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
            if (tags[m_Select_Index] != null)
            {
                tags[m_Select_Index].SetActive(false);
            }
            m_Select_Index = 2;
            SetData(n, m);
        }
    }

    /// <summary>
    /// i is the clone index set on the cloned row's trigger, so notice i + 3 is selected.
    /// </summary>
    public void OnButton_GroupN(int i)
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);
        if (tags[m_Select_Index] != null)
        {
            tags[m_Select_Index].SetActive(false);
        }
        m_Select_Index = i + 3;
        UnityEngine.Debug.Log("Selected " + i);
        SetData(n, m);
    }

    /// <summary>
    /// Opens the notice's url when it is longer than one character; any exception, such as a null
    /// url, is swallowed.
    /// </summary>
    public void OnButton_Banner()
    {
        try
        {
            string url = notices[m_Select_Index].url;
            if (url.Length > 1)
            {
                Application.OpenURL(url);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Buy button of popup and package notices. A package closes the notices and opens the shop tab
    /// given by s; any other notice looks up s in a shop table and opens the purchase confirmation.
    /// </summary>
    public void OnButton_Buy()
    {
        SoundManager.Get().PlayEffect(SSGEffectType.UI_Touch, false);

        if (isPackage)
        {
            OnButton_Close();
            UI.SetVisiblePanel<UIPanel_Shop>(true, false, (panel) =>
            {
                panel.OpenTap(notices[m_Select_Index].s);
            });
            return;
        }

        int code = notices[m_Select_Index].s;
        shopInfo = null;

        // The ten-thousands digit picks the table: 1 cash, 2 diamond, 3 honor, 4 event. For code
        // 23015 it is (23015 / 10000) % 10 = 2, the diamond table; any other digit logs and
        // returns.
        switch ((code / 10000) % 10)
        {
            case 1:
                {
                    cShopInfo cShop;
                    TableManager.Get().m_CashShopInfoTable.GetData(code, out cShop);
                    shopInfo = new UIListItem_ShopCellData.ShopItemInfo(cShop);
                }
                break;
            case 2:
                {
                    dShopInfo dShop;
                    TableManager.Get().m_DiamondShopInfoTable.GetData(code, out dShop);
                    shopInfo = new UIListItem_ShopCellData.ShopItemInfo(dShop);
                }
                break;
            case 3:
                {
                    hShopInfo hShop;
                    TableManager.Get().m_HonorShopInfoTable.GetData(code, out hShop);
                    shopInfo = new UIListItem_ShopCellData.ShopItemInfo(hShop);
                }
                break;
            case 4:
                {
                    sShopInfo sShop;
                    TableManager.Get().m_EventShopInfo.GetData(code, out sShop);
                    shopInfo = new UIListItem_ShopCellData.ShopItemInfo(sShop);
                }
                break;
            default:
                UnityEngine.Debug.Log("Failed to finding ShopInfo; shopCode: " + code);
                return;
        }

        UI.SetVisiblePanel<UIPanel_Message_Shop>(true, (panel) =>
        {
            if (panel != null)
            {
                // The confirmation callback runs with state true only when the player confirms;
                // the branch then follows the item's pay type.
                panel.OpenShopItem(shopInfo.code, (state) =>
                {
                    if (state)
                    {
                        int type = 0;
                        List<Fee> fees = new List<Fee>();
                        long itemCode = shopInfo.code;

                        if (shopInfo.pay_type.Equals(LanguageDefine.ShopTyeType.cash))
                        {
                            type = 0;
                            // Cash purchases go through the in-app purchaser. The indicator opened
                            // here is closed in PurchaseCallBackResult.
                            if (InAppPurchaser.Get() != null)
                            {
                                UI.OpenIndicator();
                                InAppPurchaser.Get().BuyProductIDCall(shopInfo.code, shopInfo.gpID, PurchaseCallBackResult);
                            }
                        }
                        else if (shopInfo.pay_type.Equals(LanguageDefine.ShopTyeType.diamond))
                        {
                            // Too few diamonds brings up a message box instead of a purchase, and
                            // accepting it opens the diamond shop.
                            if (DataManager.Instance.m_RecvUserData.m_nCash < shopInfo.price)
                            {
                                UI.OpenMessageBox(10000, 738, false, true, (result) =>
                                {
                                    if (result)
                                    {
                                        UI.SetVisiblePanel<UIPanel_Shop>(true, (shop) =>
                                        {
                                            if (shop != null)
                                            {
                                                shop.OpenDiamondShop();
                                            }
                                        });
                                    }
                                });
                                return;
                            }

                            // type 1 with a diamond fee of the price, cast to int, is sent to the
                            // server buy packet.
                            type = 1;
                            fees.Add(Fee.Create((int)WebFeeDefine.FeeType.Diamond, (int)shopInfo.price));

                            WebPacketManager.Instance.Send_Packet_Shop_Buy(type, itemCode, fees);
                        }
                        else if (shopInfo.pay_type.Equals(LanguageDefine.ShopTyeType.honor))
                        {
                            // Too few honor points only shows a toast.
                            if (DataManager.Instance.m_RecvUserData.m_nHonor < shopInfo.price)
                            {
                                UI.OpenToastNotice(741);
                                return;
                            }

                            type = 2;
                            fees.Add(Fee.Create((int)WebFeeDefine.FeeType.Honor, (int)shopInfo.price));

                            WebPacketManager.Instance.Send_Packet_Shop_Buy(type, itemCode, fees);
                        }
                    }
                });
            }
        });
    }

    /// <summary>
    /// Callback of the in-app purchase started in OnButton_Buy; it closes the indicator opened
    /// there.
    /// </summary>
    public void PurchaseCallBackResult(bool how, string receipt, string pid, long code)
    {
        UI.CloseIndicator();

        if (how)
        {
            // On success the code is reported to CheckPurchase when that manager exists.
            if (AdJustManager.Get() != null)
                AdJustManager.Get().CheckPurchase(code);

            List<Fee> fees = new List<Fee>();
            // A non-empty receipt is parsed as JSON, and its Payload is sent to the server with
            // the code and pid. It is also saved as a receipt when the purchaser confirms that pid
            // and code match.
            if (receipt != null && receipt.Length > 0)
            {
                InAppPurchaser.ReceiptSave receiptsave = new InAppPurchaser.ReceiptSave();
                InAppPurchaser.ReceiptData receiptData = UnityEngine.JsonUtility.FromJson<InAppPurchaser.ReceiptData>(receipt);
                WebPacketManager.Instance.Send_Packet_Shop_BuyInApp(code, pid, receiptData.Payload);
                UnityEngine.Debug.Log("[iap] code:" + code);
                UnityEngine.Debug.Log("[iap] pid:" + pid);
                UnityEngine.Debug.Log("[iap] payload length:" + (receiptData.Payload != null ? receiptData.Payload.Length : 0));
                receiptsave.code = code;
                receiptsave.id = pid;
                receiptsave.Receipt = receiptData.Payload;

                if (InAppPurchaser.Get() != null
                    && InAppPurchaser.Get().CheckPidAndCode(code, pid))
                {
                    InAppPurchaser.Get().MakeReceipt(receiptsave);
                }
            }
            else
            {
                // Without a receipt the server is told "none", with the gpID of the item from the
                // last OnButton_Buy.
                WebPacketManager.Instance.Send_Packet_Shop_BuyInApp(code, shopInfo.gpID, "none");
            }
        }
        else
        {
            // A failed purchase shows an error message box.
            UI.OpenMessageBox(10001, 19997);
        }
    }
}
