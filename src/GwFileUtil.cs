/*
 * Keeps one current file path and reads, writes or deletes that file as XML or binary. It also
 * copies bundled table and language assets into the local patch folders, and sums table MD5
 * characters for an integrity check. SetFilePath must run first, because WriteXml, ReadXml,
 * ResourcesReadXml, WriteBinary, ReadBinary and DeleteFile all use the stored _file_path. The
 * shared Instance holds that path, so a later SetFilePath call changes the target for every caller
 * of Instance. CheckInfoFile compares CheckMd5Sum against the purity value held by DataManager.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[Serializable]
public class GwFileUtil
{
	/// <summary>
	/// Created on the first Instance call. The public constructor still allows separate objects,
	/// each with its own path.
	/// </summary>
	static GwFileUtil _instance = null;
	/// <summary>
	/// Full file path built by SetFilePath. It stays empty until SetFilePath is called.
	/// </summary>
	protected string	_file_path = string.Empty;
	protected string	_file_folder = string.Empty;

	public GwFileUtil() {
	}
	
	public static GwFileUtil	Instance() {
		if (_instance == null)
		{
			Debug.Log(_instance);
			_instance = new GwFileUtil();
		}
		
		return _instance;
	}
	
	public string	GetFolderPath() {
		return _file_folder;
	}

	public string	GetFilePath() {
		return _file_path;
	}

	/// <summary>
	/// Builds the folder and file path for the current platform and returns the file path. For
	/// example, on desktop a dataPath of ".../Game/Assets" with folder "Save" and file "a.xml"
	/// gives the folder ".../Game/Save" and the path ".../Game/Save/a.xml".
	/// </summary>
	public string	SetFilePath(string folder, string file_name) {
        if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
            // On iOS the folder argument is ignored, and the file sits directly in
            // persistentDataPath.
            _file_folder = Application.persistentDataPath;
            _file_path = Path.Combine(Application.persistentDataPath, file_name);
        } else if ( Application.platform == RuntimePlatform.Android ) {
            _file_folder = Application.persistentDataPath + "/" + folder;
            // The Android file path uses the parent of _file_folder, not _file_folder itself. With
            // persistentDataPath "/p" and folder "Save", _file_folder is "/p/Save", temp is "/p",
            // and the path is "/p/a.xml".
            string temp = _file_folder.Substring(0, _file_folder.LastIndexOf('/') );
            _file_path = Path.Combine(temp, file_name);
            DirectoryInfo di = new DirectoryInfo(_file_folder);
            if(di.Exists == false)
            {
                di.Create();
            }
        } else {
            string dapath = Application.dataPath;
            // Drops the last segment of dataPath, so the data folder sits beside that segment.
            dapath = dapath.Substring(0, dapath.LastIndexOf('/'));
            _file_folder = Path.Combine(dapath, folder);
            _file_path = Path.Combine(dapath,folder+"/"+file_name);

            // Creates the file's direct parent, which also covers a file_name that contains its
            // own subfolder.
            string path = _file_path.Substring(0, _file_path.LastIndexOf('/') );
            DirectoryInfo di = new DirectoryInfo(path);
            if(di.Exists == false)
            {
                di.Create();
            }

        }
		
		return _file_path;
	}
	
	public void	WriteXml<T>(T data) {
		// FileMode.Create truncates an existing file, so every write replaces the whole content.
		StreamWriter streamWriter = new StreamWriter(new FileStream(GetFilePath(), FileMode.Create, FileAccess.ReadWrite), System.Text.Encoding.UTF8);
		
        // The serializer comes from the runtime type of data rather than T, so a derived object is
        // written as its own type.
        XmlSerializer xmlSerializer = new XmlSerializer(data.GetType());
		xmlSerializer.Serialize(streamWriter, data);
        
        streamWriter.Close();
    }
	
	/// <summary>
	/// Returns false and leaves data untouched when the file is missing. data must be non-null,
	/// because its runtime type picks the serializer.
	/// </summary>
	public bool	ReadXml<T>(ref T data) {
		if (File.Exists(GetFilePath() ) == false )
			return false;
        StreamReader streamReader = new StreamReader(new FileStream(GetFilePath(), FileMode.Open, FileAccess.Read), System.Text.Encoding.UTF8);

		XmlSerializer xmlSerializer = new XmlSerializer(data.GetType());
		data = (T)xmlSerializer.Deserialize(streamReader);
        streamReader.Close();
        return true;
	}
    
    public void DeleteFile()
    {
        if (File.Exists(GetFilePath()) == false)
            return;

        File.Delete(GetFilePath());
    }
	
	/// <summary>
	/// Like ReadXml, but it reads the whole text into memory first and reports nothing. A missing
	/// file leaves data unchanged.
	/// </summary>
	public void ResourcesReadXml<T>(ref T data) {
		if (File.Exists(GetFilePath() ) == false )
			return ;
		
		string xmlText = File.ReadAllText(GetFilePath(), System.Text.Encoding.UTF8);
        
        StringReader stringReader = new StringReader(xmlText);
        if (stringReader == null)
            return;
		
            
		XmlSerializer xmlSerializer = new XmlSerializer(data.GetType());
		data = (T)xmlSerializer.Deserialize(stringReader);
        stringReader.Close();
	}
	
	public void WriteBinary<T>(T data) {
		BinaryFormatter formatter = new BinaryFormatter();
		FileStream fileStream = new FileStream(GetFilePath(), FileMode.Create, FileAccess.ReadWrite);
		// Only on the iPhone player is this environment variable set, always before Serialize
		// runs.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		formatter.Serialize (fileStream, data);
		fileStream.Close();
	}
	
	/// <summary>
	/// FileMode.Open throws if the file is missing. The cast throws if the stored object is not a
	/// T.
	/// </summary>
	public T ReadBinary<T>() {
		BinaryFormatter formatter = new BinaryFormatter();
		FileStream fileStream = new FileStream(GetFilePath(), FileMode.Open, FileAccess.Read);
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		var data = (T)formatter.Deserialize (fileStream);
		fileStream.Close();
		return data;
	}


    /// <summary>
    /// Returns true when the received purity is zero or negative, which skips the check. Otherwise
    /// it returns true only when the sum matches exactly.
    /// </summary>
    public bool CheckInfoFile()
    {
		long value = CheckMd5Sum();
        if (DataManager.Instance.m_RecvMetaInfo.m_purity <= 0)
            return true;


		if (value == DataManager.Instance.m_RecvMetaInfo.m_purity)
            return true;
   
		return false;

    }

    public void DeleteInfoFile()
    {
		// Removes only the table marker file. The next InitWriteFile then recopies the tables,
		// while the language marker stays.
		string strAdminFilePath = Patcher.GetLocalPatchPath("adminTime.bytes");
        if (File.Exists(strAdminFilePath) == false)
            return;

        File.Delete(strAdminFilePath);
    }

    /// <summary>
    /// MD5 값을 체크해서 더하는 방식으로
    /// </summary>
    public long CheckMd5Sum()
    {
        // Adds the character codes of each existing table's MD5 string. Missing tables add
        // nothing. For example, "ab" adds 97 + 98 = 195.
        long memory = 0;
        string filePath = string.Empty;
        string[] tables = { "equipInfo", "heroInfo", "skillInfo", "structureInfo", "unitInfo"};

        GWMakeMD5 gwMakeMD5 = new GWMakeMD5();
        for (int i = 0; i < tables.Length; i++)
        {
            filePath = FileManager.Get().GetTablePath(tables[i]);

            if(File.Exists(filePath) == false)
            {
                continue;
            }
            GWMakeMD5.FileInfoMd5 fileInfo = gwMakeMD5.MakeInfo(filePath);
            if (fileInfo != null)
            {
                string tempMd5 = fileInfo.md5;
                if(tempMd5.Length > 0)
                {
                    char[] chars = tempMd5.ToCharArray();
                    if(chars != null)
                    {
                        for(int j = 0; j < chars.Length; j++)
                        {
                            memory = memory + chars[j];
                        }
                    }
                }
            }
        }
        return memory;
    }



    /// <summary>
    /// Copies bundled assets to local storage in two groups, tables and languages. Each group is
    /// guarded by a marker file: if the marker exists, that whole group is skipped. Each marker is
    /// written after its group's files, so an interrupted copy is repeated on the next call.
    /// </summary>
    public void InitWriteFile()
    {
        List<strint> listTable;
        List<strint> listLanguage;

        string filePath = string.Empty;
        string langPath = string.Empty;

        listTable = Patcher.DownloadTableList();
        listLanguage = Patcher.DownloadLanguageList();


        string checkFilename = "adminTime.bytes";
        filePath = Patcher.GetLocalPatchPath(checkFilename);
        // Rebuilds the marker's directory by dropping the last segment. "a/b/adminTime.bytes"
        // becomes "a/b". A leading "/" survives, because pathParts[0] is then empty.
        string[] pathParts = filePath.Split('/');
        string dirPath = pathParts[0];
        for (int i = 1; i < pathParts.Length - 1; i++)
        { 
            dirPath = string.Format("{0}/{1}", dirPath, pathParts[i]);
        }
        Debug.Log("[gw][1]" + dirPath);
        if (Directory.Exists(dirPath) == false)
        {
            Directory.CreateDirectory(dirPath);
        }

        Debug.Log("[gw][2]" + filePath);
        if (File.Exists(filePath) == false)
        {
            string TablePath = string.Empty;

            Debug.Log("[gw][3]" + FileManager._strTableDataPath);
			if (Directory.Exists(FileManager._strTableDataPath) == false)
            {
				Directory.CreateDirectory(FileManager._strTableDataPath);
            }

            for (int i = 0; i < listTable.Count; i++)
            {
                TablePath = FileManager.Get().GetTablePath(listTable[i].strEvent);

                // The list entry's strEvent names both the resource under "Table/" and the local
                // target file.
                string strPath = "Table/" + listTable[i].strEvent;
                TextAsset textAsset = Resources.Load(strPath) as TextAsset;
                if (textAsset == null)
                {
                    Debug.Log("<error> textAsset = null");
                }

                // File.Create overwrites any existing copy of the table.
                using (FileStream fs = File.Create(TablePath))
                {
                    fs.Write(textAsset.bytes, 0, textAsset.bytes.Length);
                    fs.Close();
                }

            }

            // 마지막으로 어드민 파일을 넣어 준다.
            string strAdminFile = "Table/adminTime";
			TextAsset textAdmAsset = Resources.Load(strAdminFile) as TextAsset;
            if (textAdmAsset == null)
            {
                Debug.Log("<error> textAsset = null");
            }

            using (FileStream fs = File.Create(filePath))
            {
				fs.Write(textAdmAsset.bytes, 0, textAdmAsset.bytes.Length);
				fs.Close();
            }
        }
        
        // The language group has its own marker, so it is checked independently of the table
        // marker.
        string langfilename = "adminLangTime.txt";
        langPath = Patcher.GetLocalPatchPath(langfilename);

        Debug.Log("[gw][4]" + langPath);
        if (File.Exists(langPath) == false)
        {
           Debug.Log("[gw][5]" + FileManager._strLanguageDataPath);
			if (Directory.Exists(FileManager._strLanguageDataPath) == false)
            {
				Directory.CreateDirectory(FileManager._strLanguageDataPath);
            }
		
            string LanguagePath = string.Empty;

            for (int i = 0; i < listLanguage.Count; i++)
            {
                // Targets come from GetLanguagePath, while the sources still load from "Table/".
                LanguagePath = FileManager.Get().GetLanguagePath(listLanguage[i].strEvent);

                string strPath = "Table/" + listLanguage[i].strEvent;
                TextAsset textAsset = Resources.Load(strPath) as TextAsset;
                if (textAsset == null)
                {
                    Debug.Log("<error> textAsset = null");
                }

                using (FileStream fs = File.Create(LanguagePath))
                {
                    fs.Write(textAsset.bytes, 0, textAsset.bytes.Length);
                    fs.Close();
                }

            }

            // 마지막으로 어드민 파일을 넣어 준다.
			string strAdminLang = "Table/adminLangTime";
            TextAsset admin = Resources.Load(strAdminLang) as TextAsset;
            if (admin == null)
            {
                Debug.Log("<error> textAsset = null");
            }
            
			// Decodes and re-encodes as UTF-8. Asset bytes that are already valid UTF-8 are
			// written unchanged.
			var xml_string = System.Text.Encoding.UTF8.GetString(admin.bytes);
			var bytes = System.Text.Encoding.UTF8.GetBytes(xml_string);
            using (FileStream fs = File.Create(langPath))
            {
				fs.Write(bytes, 0, bytes.Length);
				fs.Close();
            }
        }
    }
	

}
