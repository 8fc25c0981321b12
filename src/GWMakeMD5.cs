/*
 * Builds MD5 records for files and saves a list of them as JSON. MakeInfo hashes a file's bytes
 * into a lowercase hex string without dashes and records its file name and byte length; MakeJson
 * sets count from the list, serializes it with JsonUtility and writes it to admin.json inside the
 * given folder, returning that path.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System;
using System.Collections.Generic;


public class GWMakeMD5
{
    [Serializable]
    public class FileInfoMd5List
    {
        public int count = 0;
        public List<FileInfoMd5> m_fileList = new List<FileInfoMd5>();        
    }

    [Serializable]
    public class FileInfoMd5
    {
        public string name = null;
        public string md5 = null;
        public long size = 0;
    }

    // MD5 파일 생성 

    public FileInfoMd5 MakeInfo(string path)
    {
        MD5 md5 = MD5.Create();
        FileStream fs = File.OpenRead(path);

        FileInfoMd5 info = new FileInfoMd5();

        info.md5 = BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", string.Empty).ToLower();
        info.name = Path.GetFileName(path);
        info.size = fs.Length;

        fs.Close();

        return info;
    }

    public string MakeJson(string oripath, FileInfoMd5List fl)
    {
        fl.count = fl.m_fileList.Count;
        string strJson = JsonUtility.ToJson(fl);
        
        string jsonPath = oripath;
        jsonPath += "/admin.json";
        File.WriteAllText(jsonPath, strJson);
        return jsonPath;
    }
}
