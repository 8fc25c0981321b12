/*
 * Lazily created singleton that handles file input and output under Application.persistentDataPath
 * and Unity Resources. Callers pass delegates that read from a BinaryReader or MemoryStream, or
 * write through a BinaryWriter or StreamWriter, while this class opens, creates and closes the
 * streams. Table data comes either from downloaded .bytes files in the Table folder or, when the
 * ResourceManager patch flag is off, from TextAssets under Resources/Table. SaveTable and
 * SaveLanguage store downloaded UnityWebRequest bodies. Replay files live in the Replay folder,
 * where CheckReplayFile validates them by name before ReadReplayDecompress loads one.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.Networking;

/***********************************************************************************
 * ÆÄÀÏ ÀÔ/ÃâÀ» ÅëÇÑ µ¥ÀÌÅÍ °ü¸®
 * ÀúÀå/ÀÐ±â»ç¿ëÇÒ ÆÄÀÏ¸í ¿¹¸®ÁöÁ¤.
 *
 ***********************************************************************************/

public class FileManager
{
    private static FileManager _instance;
    /// <summary>
    /// Creates the instance on the first call; every later call returns that same object.
    /// </summary>
    public static FileManager Get()
    {
        if(_instance == null)
        {
            _instance = new FileManager();
        }

        return _instance;
    }

    public delegate void ReadFileData(BinaryReader br);
    public delegate void ReadMemoryData(MemoryStream ms);

    /// <summary>
    /// Returns false without calling the delegate when the file under the base data path does not
    /// exist. Otherwise the delegate reads the stream and true is returned; an exception from the
    /// delegate propagates after the using block disposes the file stream.
    /// </summary>
    public bool OpenFile(string filePath, ReadFileData delegateReadFile)
    {
        bool result = false;
        if (File.Exists(_strBaseDataPath + filePath))
        {
            using (FileStream fs = File.OpenRead(_strBaseDataPath + filePath))
            {
                BinaryReader br = new BinaryReader(fs);
                delegateReadFile(br);
                br.Close();
            }
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Loads Resources/Table/&lt;tableName&gt; as a TextAsset and hands its raw bytes to the
    /// delegate through a UTF-8 BinaryReader, so strings written by a UTF-8 BinaryWriter decode
    /// correctly. Returns false when the asset is missing or is not a TextAsset.
    /// </summary>
    public bool OpenTableFile(string tableName, ReadFileData delegateReadFile)
    {
        string resourceName = "Table/" + tableName;
        TextAsset asset = Resources.Load(resourceName) as TextAsset;
        if (asset == null)
            return false;

        using (Stream stream = new MemoryStream(asset.bytes))
        {
            if (stream == null)
                return false;

            using (BinaryReader reader = new BinaryReader(stream, System.Text.Encoding.UTF8))
            {
                if (reader == null)
                    return false;

                delegateReadFile(reader);
            }
        }
    
        return true;
    }

    /// <summary>
    /// When the table patch flag is set, only the downloaded file in the Table folder is used, and
    /// a missing file returns false without falling back to Resources. Otherwise the bundled
    /// TextAsset is used. In both cases the MemoryStream goes to the delegate and is not disposed
    /// here.
    /// </summary>
    public bool OpenTableFileBinary(string tableName, ReadMemoryData delegateData)
    {
        if (ResourceManager.Get().m_UseTablePatch)
        {
            bool result = false;

            // Example: tableName "Item" gives persistentDataPath + "/Table/Item.bytes", the same
            // path CheckTableFile tests.
            string fileName = System.String.Format("{0}{1}.bytes", _strTableDataPath, tableName);

            if (File.Exists(fileName))
            {
                byte[] bytes = File.ReadAllBytes(fileName);

                MemoryStream stream = new MemoryStream(bytes);

                if (stream == null)
                    return false;

                delegateData(stream);

                result = true;

            }

            return result;
        }
        
        String resourceName = "Table/" + tableName;
        TextAsset asset = Resources.Load(resourceName) as TextAsset;
        if (asset == null)
            return false;

        MemoryStream mstream = new MemoryStream(asset.bytes);

        if (mstream == null)
            return false;

        delegateData(mstream);

        return true;
    }

    /// <summary>
    /// Creates the Table folder if needed, then overwrites &lt;name&gt;.bytes with the first
    /// downloadedBytes bytes of the request body. The request has to be finished so that
    /// downloadHandler holds its data.
    /// </summary>
    public bool SaveTable(UnityWebRequest request, string name)
    {
        bool result = false;

        if (!Directory.Exists(_strTableDataPath))
        {
            Directory.CreateDirectory(_strTableDataPath);
        }

        string fileName = System.String.Format("{0}/{1}.bytes", _strTableDataPath, name);

        using (FileStream fs = new FileStream(fileName, FileMode.Create))
        {
            // downloadedBytes is a ulong; the cast to int makes Write take the count as an int.
            fs.Write(request.downloadHandler.data, 0, (int)request.downloadedBytes);
            fs.Close();
            fs.Dispose();
        }

        return result;
    }

    public string GetTablePath(string name)
    {
        return System.String.Format("{0}/{1}.bytes", _strTableDataPath, name);
    }

    public string GetLanguagePath(string name)
    {
        return System.String.Format("{0}/{1}.txt", _strLanguageDataPath, name);
    }

    /// <summary>
    /// True when &lt;name&gt;.bytes exists in the Table folder.
    /// </summary>
    public bool CheckTableFile(string name)
    {
        return File.Exists(System.String.Format("{0}{1}.bytes", _strTableDataPath, name));
    }

    public bool CheckLanguageFile(string name)
    {
        return File.Exists(System.String.Format("{0}{1}.txt", _strLanguageDataPath, name));
    }

    /// <summary>
    /// Same flow as SaveTable, but it writes &lt;name&gt;.txt into the Language folder.
    /// </summary>
    public bool SaveLanguage(UnityWebRequest request, string name)
    {
        bool result = false;

        if (!Directory.Exists(_strLanguageDataPath))
        {
            Directory.CreateDirectory(_strLanguageDataPath);
        }

        string fileName = System.String.Format("{0}/{1}.txt", _strLanguageDataPath, name);

        using (FileStream fs = new FileStream(fileName, FileMode.Create))
        {
            fs.Write(request.downloadHandler.data, 0, (int)request.downloadedBytes);
            fs.Close();
            fs.Dispose();
        }

        return result;
    }

    public delegate void WriteFileData(BinaryWriter bw);
    public delegate void WriteStringFileData(StreamWriter sw);

    /// <summary>
    /// Deletes any existing file first, then creates a new one under the base data path for the
    /// delegate to fill. Closing the BinaryWriter flushes buffered data before the using block
    /// ends.
    /// </summary>
    public void WriteFile(string filePath, WriteFileData delegateWriteFile)
    {
        if (File.Exists(_strBaseDataPath + filePath))
        {
            File.Delete(_strBaseDataPath + filePath);
        }

        using (FileStream fs = File.Create(_strBaseDataPath + filePath))
        {
            BinaryWriter bw = new BinaryWriter(fs);
            delegateWriteFile(bw);
            bw.Close();
        }
    }

    /// <summary>
    /// Text counterpart of WriteFile. The StreamWriter uses its default UTF-8 encoding, and closing
    /// it flushes the text into the file.
    /// </summary>
    public void WriteStringFile(string filePath, WriteStringFileData delegateWriteFile)
    {

        if (File.Exists(_strBaseDataPath + filePath))
        {
            File.Delete(_strBaseDataPath + filePath);
        }

        using (FileStream fs = File.Create(_strBaseDataPath + filePath))
        {
            StreamWriter bw = new StreamWriter(fs);
            delegateWriteFile(bw);
            bw.Close();
        }
    }

    // Replay Data

    // ¸®ÇÃ·¹ÀÌ ÆÄÀÏ ¸®½ºÆ®
    public string[] GetReplayFileList()
    {
        // Dir»óÀÇ ÆÄÀÏ¸®½ºÆ®¸¦ °¡Á®¿Â´Ù
        string[] fileInfoAry = Directory.GetFiles(_strReplayDataPath, "*.bytes");

        // Returns full paths, as Directory.GetFiles gives them; GetFileName can strip them to bare
        // names. The Replay folder is not created here, so Directory.GetFiles throws
        // DirectoryNotFoundException when it is absent.
        return fileInfoAry;
    }

    // ¸®ÇÃ·¹ÀÌ ÆÄÀÏ ¾²±â
    public void WriteReplayFile(string strFileName, FileManager.WriteFileData delegateWriteFile)
    {
        // ÆÄÀÏ¿ë µð·ºÅä¸®°¡ ¾øÀ¸¸é »ý¼º
        if (!Directory.Exists(_strReplayDataPath))
        {
            Directory.CreateDirectory(_strReplayDataPath);
        }

        // ÀÌ¹Ì ÆÄÀÏÀÌ Á¸ÀçÇÏ¸é »èÁ¦ÇÏ°í »õ·Î ¸¸µç´Ù
        if (File.Exists(_strReplayDataPath + strFileName))
        {
            File.Delete(_strReplayDataPath + strFileName);
        }

        // strFileName must already include its extension; nothing is appended here, unlike in
        // ReadReplayDecompress.
        using (FileStream fs = File.Create(_strReplayDataPath + strFileName))
        {
            BinaryWriter bw = new BinaryWriter(fs);
            delegateWriteFile(bw);
            bw.Close();
        }
    }
    // ¸®ÇÃ·¹ÀÌ ÆÄÀÏ ¾²±â
    public void WriteReplayMemory(string strFileName, MemoryStream stream, FileManager.WriteFileData delegateWriteFile)
    {
        // Closing the BinaryWriter also closes the caller's MemoryStream, so afterwards its
        // contents can be read only through ToArray.
        BinaryWriter bw = new BinaryWriter(stream);
        delegateWriteFile(bw);
        bw.Close();
    }

    public void ReadReplayFile(string strFileName, FileManager.ReadFileData delegateReadFile)
    {
        // Reads the whole file into memory before the delegate sees it. The name is appended to
        // the Replay folder as given, extension included.
        byte[] bytes = File.ReadAllBytes(_strReplayDataPath + strFileName);

        MemoryStream ms = new MemoryStream(bytes);

        BinaryReader br = new BinaryReader(ms);

        delegateReadFile(br);

        ms.Close();
    }

    public void ReadReplayDecompress(string strFileName, FileManager.ReadFileData delegateReadFile)
    {
        // ".bytes" is appended here, so strFileName is a bare name such as the one CheckReplayFile
        // outputs. The file is decompressed in memory, and the delegate reads the decompressed
        // bytes.
        byte[] bytes = File.ReadAllBytes(_strReplayDataPath + strFileName + ".bytes");

        byte[] outbytes;
        GWZip.Decompress(bytes, out outbytes);

        MemoryStream ms = new MemoryStream(outbytes);

        BinaryReader br = new BinaryReader(ms);

        delegateReadFile(br);

        ms.Close();
    }

    /// <summary>
    /// Returns 1 when the Replay folder is missing or no file matches this user and game. Returns 2
    /// when a matching file has an outdated version and is deleted, and 0 when a matching file is
    /// usable. strFileName stays "None" unless a match is found, and then holds the bare name even
    /// in the deleted case.
    /// </summary>
    public int CheckReplayFile(out string strFileName, string UserName, string PVPGameID)
    {
        int ReplayState = 1;
        strFileName = "None";

        // Dir»óÀÇ ÆÄÀÏ¸®½ºÆ®¸¦ °¡Á®¿Â´Ù
        if (!Directory.Exists(_strReplayDataPath))
            return ReplayState;

        string[] bytesFileList = Directory.GetFiles(_strReplayDataPath, "*.bytes");

        foreach (string bytesFilePath in bytesFileList)
        {
            string bytesFileName = Path.GetFileNameWithoutExtension(bytesFilePath);

            // Names are read as host_mercenary_clientVersion_resourceVersion, split on
            // underscores; any name with fewer than four parts is deleted.
            string[] splitFileName = bytesFileName.Split('_');

            // ÆÄÀÏ À¯È¿ Ã¼Å©
            if (splitFileName.Length < 4)
            {
                File.Delete(bytesFilePath);
                continue;
            }

            // ÆÄÀÏ¸í ÆÄ½Ì
            string FileHost = splitFileName[0];
            string FileMercenary = splitFileName[1];
            string FileClientVersion = splitFileName[2];
            string FileResourseVersion = splitFileName[3];

            // ÇöÀç ¹öÀüµé ¾ò¾î¿À±â
            int ClientVersion = GameWorldUtil.GetVersion(OptionManager.ClientVersion);
            int ResourseVersion = DataManager.Instance.m_RecvMetaInfo.m_Resource_Version;
            // int.Parse throws FormatException if a version part is not a number, which ends the
            // whole scan.
            int ClientVersion_File = int.Parse(FileClientVersion);
            int ResourceVersion_File = int.Parse(FileResourseVersion);
            // ½ÇÆÐ ±âÁØ
            if (string.Compare(FileHost, UserName) == 0 &&
               string.Compare(FileMercenary, PVPGameID) == 0)
            {
                // Client versions match when they agree after dropping the last two digits. For
                // example, 10203 and 10299 both give 102, while 10303 gives 103, so that file is
                // deleted.
                if ((ClientVersion / 100) != (ClientVersion_File / 100))
                {
                    ReplayState = 2;
                    File.Delete(bytesFilePath);
                }
                else if ((ResourceVersion_File / 10000) != (ResourseVersion / 10000))
                {
                    // Resource versions are compared after dropping four digits. For example,
                    // 1230005 and 1239999 both give 123; any other result deletes the file.
                    ReplayState = 2;
                    File.Delete(bytesFilePath);
                }
                else
                {
                    ReplayState = 0;
                }

                strFileName = bytesFileName;
                // Only the first matching file is judged; later files for the same user and game
                // are left as they are.
                break;
            }
        }

        return ReplayState;
    }

    // ÆÄÀÏ ÀÌ¸§¸¸ ³²±è
    public string GetFileName(string strPath)
    {
        return Path.GetFileName(strPath);
    }

    /// <summary>
    /// These paths are built when the class is first used. Each ends in a slash, so file names are
    /// appended directly.
    /// </summary>
    public static string _strBaseDataPath = Application.persistentDataPath + "/";

    public static string _strReplayDataPath = Application.persistentDataPath + "/Replay/";

    public static string _strTableDataPath = Application.persistentDataPath + "/Table/";

    public static string _strLanguageDataPath = Application.persistentDataPath + "/Language/";
}
