/*
 * Logs an MD5 digest for each game data table file when the object starts. DownloadTableList
 * supplies the table names, Test resolves each name to a path with FileManager.Get().GetTablePath,
 * and GetMD5Hash hashes the file at that path. If a file is missing, File.OpenRead throws and the
 * loop in Test stops at that entry.
 */
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

public class FileCheck : MonoBehaviour
{
    public FileCheck()
    {
    }

    void Start()
    {
        Test();
    }

    void Update()
    {

    }

    /// <summary>
    /// Returns a new list on every call, in the order the names are added. Duplicates are not
    /// removed, so a name added twice is processed twice.
    /// </summary>
    public List<string> DownloadTableList()
    {
        List<string> fileList = new List<string>();
        fileList.Clear();
        fileList.Add("skillInfo");
        fileList.Add("equipInfo");
        fileList.Add("equipExpInfo");
        fileList.Add("heroInfo");
        fileList.Add("unitInfo");
        fileList.Add("structureInfo");
        fileList.Add("skillActiveInfo");
        fileList.Add("skillContInfo");
        fileList.Add("skillPassiveInfo");
        fileList.Add("skillConditionInfo");
        fileList.Add("skillFeatureInfo");
        fileList.Add("commonInfo");
        fileList.Add("playerExpInfo");
        fileList.Add("modelInfo");
        fileList.Add("defInfo");
        fileList.Add("mapRscInfo");
        fileList.Add("objectRscInfo");
        fileList.Add("effectRscInfo");
        fileList.Add("makingInfo");
        fileList.Add("equipCommonInfo");
        fileList.Add("dailyMissionInfo");
        fileList.Add("seasonMissionInfo");
        fileList.Add("achievementMissionInfo");
        fileList.Add("soundRscInfo");
        fileList.Add("UISoundRscInfo");
        fileList.Add("attackRangeInfo");
        fileList.Add("attackSpeedInfo");
        fileList.Add("moveSpeedInfo");
        fileList.Add("cShopInfo");
        fileList.Add("hShopInfo");
        fileList.Add("dShopInfo");
        fileList.Add("shopConditionInfo");
        fileList.Add("normalListInfo");
        fileList.Add("heroListInfo");
        fileList.Add("sShopInfo");
        fileList.Add("tipInfo");
        fileList.Add("tipTypeInfo");
        fileList.Add("helpInfo");
        fileList.Add("helpCategoryInfo");
        fileList.Add("uiInfo");
        fileList.Add("gachaInfo");
        fileList.Add("profileInfo");
        fileList.Add("countryInfo");
        fileList.Add("pvpInfo");
        fileList.Add("aiInfo");
        fileList.Add("aiDeckInfo");
        fileList.Add("actInfo");
        fileList.Add("chapterInfo");
        fileList.Add("stageInfo");
        fileList.Add("stepInfo");
        fileList.Add("monsterPresetInfo");
        fileList.Add("monsterInfo");
        fileList.Add("dropInfo");
        fileList.Add("mapInfo");
        fileList.Add("eventInfo");
        fileList.Add("scriptInfo");
        fileList.Add("mailTemplateInfo");
        fileList.Add("attendanceInfo");
        fileList.Add("attendanceRewardInfo");
        fileList.Add("volumeInfo");
        fileList.Add("categoryConditioninfo");
        fileList.Add("sShopInfo");
        fileList.Add("cinemaInfo");
        fileList.Add("rewardInfo");
        fileList.Add("uiUnitInfo");
        fileList.Add("errorInfo");

        return fileList;
    }

    /// <summary>
    /// Reads the whole file through a stream and produces a 16-byte digest. BitConverter writes it
    /// as dash-separated pairs, which are then joined and lowercased; for example, the bytes 0A FF
    /// become "0A-FF" and then "0aff". The full digest is always 32 hex characters. Throws if the
    /// file cannot be opened.
    /// </summary>
    public string GetMD5Hash(string path)
    {
        var md5 = MD5.Create();
        using (var stream = File.OpenRead(path))
        {
            return System.BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLower();
        }
    }

    /// <summary>
    /// Depends on FileManager.Get() being available when Start runs. Each list entry writes one log
    /// line.
    /// </summary>
    public void Test()
    {
        List<string> fileList = DownloadTableList();
        
        string path = string.Empty;

        for (int i = 0; i < fileList.Count; i++)
        {
            path = FileManager.Get().GetTablePath(fileList[i]);
            Debug.Log(":fileList[index]" + GetMD5Hash(path));
        }
    }

}
