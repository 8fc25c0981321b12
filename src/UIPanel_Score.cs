/*
 * Shows the viewer's recent PVP results with a win summary. LoadGameResult reads a Base64 string
 * from PlayerPrefs under a key built from the user name and deserializes it into a list. SetList
 * then adds to the grid, newest first, the entries saved within the last 72 hours and counts wins.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


public class UIPanel_Score : UI_Panel
{
    public UIReuseGrid m_Grid;
    public UIPanel m_ScrollView;

    public UILabel m_Label_Record;

    public GameObject m_Object_Info;

    public TweenScale m_TweenScale_BG;

    private bool m_isInvalidateState = false;

    protected override void OnAwake()
    {
        UI.AddPanel(this);
        EnableFade(0.2f, 0f);
    }

    protected override void OnInvalidate()
    {
        m_isInvalidateState = true;

        // Data is rebuilt only while the panel is visible. OnEnable calls Invalidate after
        // ResetSetting for the same purpose.
        if (IsVisible())
            RefreshSetting();
    }

    private void OnEnable()
    {
        ResetSetting();

        m_isInvalidateState = false;
        Invalidate();

        StartAnimation();
    }

    public void StartAnimation()
    {
        m_TweenScale_BG.enabled = true;
        m_TweenScale_BG.ResetToBeginning();
        m_TweenScale_BG.Play(true);
    }

    private void ResetSetting()
    {
        m_Grid.ClearItem(true);

        // The "no records" object stays hidden until SetList finds an empty saved list.
        m_Object_Info.SetActive(false);
    }

    private void RefreshSetting()
    {
        SetList();
    }

    public void ResetPos()
    {
        if (m_ScrollView == null) return;

        SpringPanel spring = m_ScrollView.GetComponent<SpringPanel>();
        if (spring != null)
        {
            spring.strength = 0f;
        }

        m_ScrollView.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_ScrollView.clipOffset = new Vector2(0f, 0f);
    }

    private void SetList()
    {
        ResetPos();
        m_Grid.ClearItem(false);

        List<PVPResultSaveData> gameData = LoadGameResult(DataManager.Instance.m_RecvUserData.m_strUserName);

        int winCount = 0;
        int totalCount = 0;

        if (gameData.Count <= 0)
        {
            m_Object_Info.SetActive(true);
        }
        else
        {
            m_Object_Info.SetActive(false);

            for (int i = 0; i < gameData.Count; i++)
            {
                // The list is read from last to first, so entries stored later appear at the top.
                PVPResultSaveData data = gameData[gameData.Count - 1 - i];

                // Entries 72 or more hours old are skipped but stay in storage. If all of them are
                // old, the info object stays hidden and the totals are zero.
                if ((DataManager.Instance.m_RecvSystemData.GetEpochtime() - data.m_SaveTime).TotalHours >= 72d) continue;

                totalCount++;
                UIListItem_ScoreCellData cellData = new UIListItem_ScoreCellData(i, data);
                if (data.win)
                    winCount++;

                m_Grid.AddItem(cellData, false);
            }
        }

        m_Grid.UpdateAllCellData();

        int winPercent = 0;
        if (totalCount > 0)
        {
            // For example, 7 wins out of 9 gives 77.8, which rounds to 78. With no counted games
            // the rate stays 0, and no division takes place.
            winPercent = Mathf.RoundToInt(winCount * 100f / totalCount);
        }

        // Text 364 receives the total, the wins, the losses and the win percentage, in that order.
        m_Label_Record.text = string.Format(LocalizationManager.Instance.GetTextValue(364, LanguageDefine.Type.Common, LanguageDefine.StringType.name), totalCount, winCount, totalCount - winCount, winPercent);
    }

    private List<PVPResultSaveData> LoadGameResult(string userName)
    {
        List<PVPResultSaveData> retValue_PVP = new List<PVPResultSaveData>();

        // A missing key gives an empty string, so the method returns an empty list and SetList
        // shows the info object.
        string pvpSaveName = userName + "_PVPGameResultData";
        string getString_PVP = PlayerPrefs.GetString(pvpSaveName);
        if (!string.IsNullOrEmpty(getString_PVP))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(getString_PVP));
            retValue_PVP = (List<PVPResultSaveData>)formatter.Deserialize(memoryStream);
        }

        return retValue_PVP;
    }
}
