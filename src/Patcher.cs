using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;
using UnityEngine.Networking;
using System.Runtime.Serialization.Formatters.Binary;
using System.Formats.Nrbf;
using System.Text;

public class Patcher : MonoBehaviour
{
	public static bool CleanCache = false;

	#region 추가
	public static Patcher m_Instance = null;
	public static string GetFullPath
	{
		get
		{
			string subPath = "PatchData";
			string fileName = "Patch.bin";
			return Path.Combine(Path.Combine(Application.persistentDataPath, subPath), fileName);
		}
	}
    #endregion

    #region Serialize Class

    [System.Serializable]
	public class PatchVersion
	{
		public int version;
		public List<PatchInfo> list = new List<PatchInfo>();
	}

	[System.Serializable]
	public class PatchData
	{
        public int version;
        public int totalCount;
        public int totalSize;
        public List<PatchInfo> list = new List<PatchInfo>();

        
    }

	[System.Serializable]
	public class PatchInfo
	{
		public int version;
		public string fileName;
		public string lastWriteTime;
		public long length;
		public bool modify;
		public string md5;
	}

	[System.Serializable]
	public class TablePatchInfo
	{
		public int version;
		public string name;
	}

	[System.Serializable]
	public class TablePatchData
	{
		public List<TablePatchInfo> list = new List<TablePatchInfo>();
	}

	#endregion

	public int m_MinCount = 0;
	public int m_MaxCount = 0;

	private Dictionary<string, string> retryRemoteList = new Dictionary<string, string>();
	private List<string> downloadRemoteList = new List<string>();

	int m_PatchIdx;
	bool assetbundlePatch = false;
	bool tablePatch = false;
	bool languagePatch = false;

	string patchUrl;

    string languagePatchFileName;

	string tablePatchFileName;

	string assetbundlePatchFileName;

	int totalCount;
	int downloadCount;
	long totalDownloadFileSize;
	long currentDownloadFileSize;
	bool remotePatchDataValid = false;
	bool dirtyPatchData = false;
	bool downloadFailed = false;
	PatchData localPatchData;
	PatchData latestPatchData;
	string localPatchDataTime;
	string latestPatchDataTime;
	
	void Awake()
	{
		m_Instance = this;
		if(m_Instance == null)
		{
			m_Instance = FindObjectOfType(typeof(Patcher)) as Patcher;
		}
	}

	void Start()
	{
		if(AdJustManager.Get() != null)
		{
			AdJustManager.Get().SetEventDic("Intro_complete");
		}
	}

	void OnDestroy()
	{
		m_Instance = null;
	}

	public void CheckServerStart()
	{
		m_PatchIdx = 0;
		DataManager.Instance.m_Select_Server = 0;

		Server_Info server                   = new Server_Info();
		server.name                          = "versus";
		server.cdn                           = DataManager.Instance.m_RecvMetaInfo.m_cdn;
		server.game                          = "https://game.example/login/";

		DataManager.Instance.m_Server_List.servers.Add(server);

		if (OptionManager.ClientVersion.Equals(string.Empty))
			OptionManager.ClientVersion  = "1.0.0";

		string clientVersion                 = OptionManager.ClientVersion;
		WebPacketManager.Instance.Send_Packet_MetaInfo("android", clientVersion);
	}

	public void CheckDataStart()
	{
		m_PatchIdx = 0;

		LoadLanguage();
    }

    public void LoadLanguage()
    {
		LocalizationManager.Instance.ResetLanguage();
		LocalizationManager.Instance.LoadLanguage(
            delegate {
				NextPatch();
			}
		);
	}

	public void NextPatch()
	{
		if(m_PatchIdx.Equals(0))
		{
			m_PatchIdx++;
			if(ResourceManager.Get().m_UseTablePatch)
			{
				TablePatchStart();
			}
			else
			{
				if(ResourceManager.Get().m_UseAssetBundle)
				{
					AssetBundlePatchStart();
				}
				else
				{
					LoadingManager.Get().PatchComplete();
				}
			}
		}
		else if(m_PatchIdx.Equals(1))
		{
			m_PatchIdx++;
			if(ResourceManager.Get().m_UseLanguagePatch)
			{
				LanguagePatchStart();
			}
			else
			{
				if(ResourceManager.Get().m_UseAssetBundle)
				{
					AssetBundlePatchStart();
				}
				else
				{
					LoadingManager.Get().PatchComplete();
				}
			}
		}
		else
		{
			if(ResourceManager.Get().m_UseAssetBundle)
			{
				AssetBundlePatchStart();
			}
			else
			{
				LoadingManager.Get().PatchComplete();
			}
		}
	}

	IEnumerator CheckServer()
	{
		string uri = "http://servers.example/servers.json";

		UnityWebRequest request = UnityWebRequest.Get(uri);

		yield return request.SendWebRequest();

		string packet = request.downloadHandler.text;
		if(packet.Equals(string.Empty))
		{
			string title = LocalizationManager.Instance.GetTextValue(20082, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
			string message = LocalizationManager.Instance.GetTextValue(20090, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
			UI.OpenLoginMessageBox(title, message, true, delegate (bool state) {

				if (state)
				{
					UnityEngine.SceneManagement.SceneManager.LoadScene("SceneLogin");
				}
			});            
        }
		else
		{
			DataManager.Instance.m_Server_List = JsonHelper.Deserialize<Server_List>(packet);
			UI.OpenSelectServer(delegate (string server) {
				LoadLanguage();
			});
		}
	}

	public void LanguagePatchStart()
	{
		LoadingManager.Get().SetInfo(LocalizationManager.Instance.GetTextValue(20093, LanguageDefine.Type.Login, LanguageDefine.StringType.name));

		assetbundlePatch = false;
		tablePatch       = false;
		languagePatch    = true;

		// 패치 URL
		patchUrl         = DataManager.Instance.m_Server_List.servers[DataManager.Instance.m_Select_Server].cdn + "/Language";

		Initialize();

		StartCoroutine(LanguagePatchProcess());
	}

	IEnumerator LanguagePatchProcess()
	{
		yield return StartCoroutine(LoadLanguagePatchDataAll());
		yield return StartCoroutine(StartDownloadPatchData());
	}

	IEnumerator LoadLanguagePatchDataAll()
	{
		LoadLocalPatchData2(languagePatchFileName);
		yield return StartCoroutine(LoadRemotePatchData(patchUrl + "/" + languagePatchFileName));
		while(!remotePatchDataValid)
		{
			yield return null;
		}
	}

	public void AssetBundlePatchStart()
	{
		LoadingManager.Get().SetInfo(LocalizationManager.Instance.GetTextValue(20093, LanguageDefine.Type.Login, LanguageDefine.StringType.name));

		assetbundlePatch = true;
		tablePatch       = false;
		languagePatch    = false;

		string WebFolder = string.Empty;
     
        {
			WebFolder = AssetBundleManager.GetPlatformFolderAssetBundles();
		}

		// 패치 URL
		patchUrl = Path.Combine(DataManager.Instance.m_Server_List.servers[DataManager.Instance.m_Select_Server].cdn, "AssetBundles") + "/";
		patchUrl = Path.Combine(patchUrl, WebFolder);

		Initialize();

		StartCoroutine(AssetbundelPatchProcess());
	}

	void Initialize()
	{
		languagePatchFileName        = "adminLangTime.txt";
        tablePatchFileName           = "adminTime.bytes";
        assetbundlePatchFileName     = "Patch.bin";

        remotePatchDataValid         = false;
        dirtyPatchData               = false;
        totalDownloadFileSize        = 0;
        currentDownloadFileSize      = 0;
        localPatchData               = null;
        latestPatchData              = null;
        totalCount                   = 0;
        downloadCount                = 0;
        downloadRemoteList.Clear();
        retryRemoteList.Clear();
        localPatchDataTime           = string.Empty;
        latestPatchDataTime          = string.Empty;
    }

	IEnumerator AssetbundelPatchProcess()
	{
		// 서버 데이터와 비교하여 패치 다운로드 목록을 만든다.
		yield return StartCoroutine(LoadPatchDataAll());
		// 패치 목록에 해당하는 파일을 다운로드 한다.
		yield return StartCoroutine(StartDownloadPatchData());
	}

	IEnumerator LoadPatchDataAll()
	{
		// 파일 시스템에 패치 데이터가 있다면 읽기
		LoadLocalPatchData(assetbundlePatchFileName);

		int version = 0;

		// 버전이 틀리면 서버에서 패치 데이터 받기
		if (localPatchData == null || version == 0 || localPatchData.version != version)
		{
			yield return StartCoroutine(LoadRemotePatchData(patchUrl + "/" + assetbundlePatchFileName));
		}
		else
		{
			remotePatchDataValid = true;
		}

		// 서버 패치 데이터 받기가 끝날때 까지 대기
		while(!remotePatchDataValid)
		{
			yield return null;
		}
	}

	IEnumerator LoadRemotePatchData(string patchUrl)
	{
		UnityWebRequest request = UnityWebRequest.Get(patchUrl);

		yield return request.SendWebRequest();

		if (request.isNetworkError || request.downloadHandler.data == null || (request.isHttpError && !request.responseCode.Equals(404L) && !request.responseCode.Equals(403L)))
		{
			string title = LocalizationManager.Instance.GetTextValue(20082, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
			string message = LocalizationManager.Instance.GetTextValue(20087, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
			UI.OpenLoginMessageBox(title, message, false, delegate (bool state) {
				if (state)
				{
					CheckServerStart();
				}
				else
				{
					Application.Quit();
				}
			});     
        }
		else
		{
			if (request.downloadHandler.data.Length <= 0)
			{
				string title = LocalizationManager.Instance.GetTextValue(20082, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
				string message = LocalizationManager.Instance.GetTextValue(20095, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
				UI.OpenLoginMessageBox(title, message, false, delegate (bool state) {
					if (state)
					{
						CheckServerStart();
					}
					else
					{
						Application.Quit();
					}
				});    
            }
			else if(request.responseCode.Equals(404L))
			{
				string title = LocalizationManager.Instance.GetTextValue(20082, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
				string message = string.Format(LocalizationManager.Instance.GetTextValue(20096, LanguageDefine.Type.Login, LanguageDefine.StringType.name), request.url);
				UI.OpenLoginMessageBox(title, message, true, delegate (bool state) {
					if (state)
					{
						UnityEngine.SceneManagement.SceneManager.LoadScene("SceneLogin");
					}                   
				});				
			}
			else if(request.responseCode.Equals(403L))
			{
				string title = LocalizationManager.Instance.GetTextValue(20082, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
				string message = request.url;
				UI.OpenLoginMessageBox(title, message, true, delegate (bool state) {
					if (state)
					{
						UnityEngine.SceneManagement.SceneManager.LoadScene("SceneLogin");
					}                    
				});    
            }
            else
            {
				if(tablePatch)
				{
					latestPatchDataTime = Encoding.UTF8.GetString(request.downloadHandler.data);
					DataManager.Instance.m_LatestPatchDataTime = latestPatchDataTime;
					remotePatchDataValid = true;
				}
				else if(languagePatch)
				{
					latestPatchDataTime = Encoding.UTF8.GetString(request.downloadHandler.data);
					remotePatchDataValid = true;
				}
				else
				{
					MemoryStream stream = new MemoryStream(request.downloadHandler.data);
					// The list comes from the network, so its records are read as data and no type it names is created.
					ClassRecord record = NrbfDecoder.DecodeClassRecord(stream);
					latestPatchData = new PatchData { version = record.GetInt32("version"), totalCount = record.GetInt32("totalCount"), totalSize = record.GetInt32("totalSize") };
					ClassRecord list = record.GetClassRecord("list");
					SerializationRecord[] items = ((SZArrayRecord<SerializationRecord>)list.GetArrayRecord("_items")).GetArray();
					for (int i = 0; i < list.GetInt32("_size"); i++)
					{
						ClassRecord item = (ClassRecord)items[i];
						latestPatchData.list.Add(new PatchInfo { version = item.GetInt32("version"), fileName = item.GetString("fileName"), lastWriteTime = item.GetString("lastWriteTime"), length = item.GetInt64("length"), modify = item.GetBoolean("modify"), md5 = item.GetString("md5") });
					}
					stream.Close();
					remotePatchDataValid = true;
				}
			}
        }
	}
	
	IEnumerator StartDownloadPatchData()
	{
		totalDownloadFileSize = 0;
		currentDownloadFileSize = 0;
		
		bool dirtyAssetBundle = false;
		
		if(tablePatch)
		{
			List<strint> TableList = DownloadTableList();
			for(int i = 0; i < TableList.Count; i++)
			{
				if(!CheckLoacalPatchData(TableList[i].strEvent, 1))
				{
					localPatchDataTime = "re_down";
					break;
				}
			}

			if(!latestPatchDataTime.Trim().Equals(localPatchDataTime.Trim()))
			{
				List<strint> _TableList = DownloadTableList();
				for(int i = 0; i < _TableList.Count; i++)
				{
					downloadRemoteList.Add(_TableList[i].strEvent);
					totalDownloadFileSize += _TableList[i].nValue;
				}
			}
		}
		else
		{
			if(languagePatch)
			{
				List<strint> languageList = DownloadLanguageList();
				for(int i = 0; i < languageList.Count; i++)
				{
					if(!CheckLoacalPatchData(languageList[i].strEvent, 2))
					{
						localPatchDataTime = "re_down";
						break;
					}
				}

				if(!latestPatchDataTime.Trim().Equals(localPatchDataTime.Trim()))
				{
					List<strint> _languageList = DownloadLanguageList();
					for(int i = 0; i < _languageList.Count; i++)
					{
						downloadRemoteList.Add(_languageList[i].strEvent);
						totalDownloadFileSize += _languageList[i].nValue;
					}
				}
			}
			else
			{
				if(latestPatchData == null)
				{
					VerifyDownload();
					CheckDownload(true);
					yield break;
				}
				
				if(localPatchData == null)
				{
					for(int i = 0; i < latestPatchData.list.Count; i++)
					{
						totalDownloadFileSize += latestPatchData.list[i].length;
						downloadRemoteList.Add(latestPatchData.list[i].fileName);
					}
				}
				else
				{
					for(int i = 0; i < latestPatchData.list.Count; i++)
					{
						PatchInfo serverInfo = latestPatchData.list[i];
						if (serverInfo.md5 == null)
						{
							totalDownloadFileSize += serverInfo.length;
							downloadRemoteList.Add(serverInfo.fileName);
							continue;
						}

						if(CheckLoacalPatchData(serverInfo.fileName))
						{
							string clientMd5 = GetLocalMd5(serverInfo.fileName);
							if(clientMd5 == null)
							{
								totalDownloadFileSize += serverInfo.length;
								downloadRemoteList.Add(serverInfo.fileName);
							}
							else
							{
								if(clientMd5 != null)
								{
									if(!serverInfo.md5.Equals(clientMd5))
									{
										totalDownloadFileSize += serverInfo.length;
										downloadRemoteList.Add(serverInfo.fileName);
									}
								}
							}
						}
						else
						{
							totalDownloadFileSize += serverInfo.length;
							downloadRemoteList.Add(serverInfo.fileName);
						}
					}

					if(downloadRemoteList.Count != 0)
					{
						dirtyAssetBundle = true;
					}
				}
			}
        }

		if (downloadRemoteList.Count > 0)
		{
            bool pause = true;
			float totalMB = totalDownloadFileSize / 1024f / 1024f;
			string content = string.Empty;

            LoadingManager.Get().SetLoadingText(LocalizationManager.Instance.GetTextValue(20088, LanguageDefine.Type.Login, LanguageDefine.StringType.name));

            if (dirtyAssetBundle)
			{
				content = string.Format(LocalizationManager.Instance.GetTextValue(20097, LanguageDefine.Type.Login, LanguageDefine.StringType.name), downloadRemoteList.Count, totalMB);
			}
			else
			{
				if(tablePatch)
				{
					content = string.Format(LocalizationManager.Instance.GetTextValue(20103, LanguageDefine.Type.Login, LanguageDefine.StringType.name), downloadRemoteList.Count, totalMB);
				}
				else
				{
					if(languagePatch)
					{
						content = string.Format(LocalizationManager.Instance.GetTextValue(20107, LanguageDefine.Type.Login, LanguageDefine.StringType.name), downloadRemoteList.Count, totalMB);
					}
					else
					{
						content = string.Format(LocalizationManager.Instance.GetTextValue(20106, LanguageDefine.Type.Login, LanguageDefine.StringType.name), downloadRemoteList.Count, totalMB);
					}
				}
			}

			string title = LocalizationManager.Instance.GetTextValue(10000, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
			string message = LocalizationManager.Instance.GetTextValue(20087, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
            
			UI.OpenLoginMessageBox(title, content, true, delegate (bool state) {
				if (state)
				{
					if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
					{                   
						UI.OpenLoginMessageBox(title, LocalizationManager.Instance.GetTextValue(20090, LanguageDefine.Type.Login, LanguageDefine.StringType.name), true, delegate (bool state2) {
							UnityEngine.SceneManagement.SceneManager.LoadScene("SceneLogin");
						});
					}
                    else if (Application.internetReachability.Equals(NetworkReachability.ReachableViaCarrierDataNetwork))
                    {
						UI.OpenLoginMessageBox(title, LocalizationManager.Instance.GetTextValue(20091, LanguageDefine.Type.Login, LanguageDefine.StringType.name), true, delegate (bool state2) {
                            if (state2)
                            {
                                pause = false;
                            }
                            else
                            {
                                Application.Quit();
                            }
                        });
                    }
                    else
					{
                        pause = false;
                    }
                }
				else
				{
                    Application.Quit();
                }
			});

			while (pause)
			{
				yield return null;
			}

			StringBuilder sb = new StringBuilder();
			sb.Append(LocalizationManager.Instance.GetTextValue(20099, LanguageDefine.Type.Login, LanguageDefine.StringType.name));
			if (totalDownloadFileSize > 0)
			{
				sb.AppendFormat("({0:f2}MB / {1:f2}MB)", 
					ConvertBytesToMegabytes(currentDownloadFileSize), 
					ConvertBytesToMegabytes(totalDownloadFileSize));
			}
            LoadingManager.Get().SetLoading(downloadCount, totalCount, sb.ToString(), false);
			dirtyPatchData = true;
			totalCount = downloadRemoteList.Count;
		}

		downloadCount = 0;		
		FileDownload();
	}

	string GetLocalMd5(string fileName)
	{
		string result = string.Empty;
		if (localPatchData != null)
		{
			for (int i = 0; i < localPatchData.list.Count; ++i)
			{
				if (localPatchData.list[i].fileName.Equals(fileName))
				{
					return localPatchData.list[i].md5;
				}
			}
		}

		return result;

	}

	bool CheckLoacalPatchData(string fileName, int type=0)
	{
		string path = GetLocalPatchPath(fileName);
		
		if (type == 0)
		{
			path = GetLocalPatchPath(fileName);
		}
		else if (type == 1)
		{
			path = FileManager.Get().GetTablePath(fileName);
		}
		else
		{
			path = FileManager.Get().GetLanguagePath(fileName);
		}
		
		if (File.Exists(path))
		{
			return true;
		}
		return false;
	}

	void LoadLocalPatchData(string fileName)
	{
		localPatchData = null;

		string path = GetLocalPatchPath(fileName);
		
		try
		{
			if (File.Exists(path))
			{
				using(FileStream fs = File.Open(path, FileMode.Open))
				{
					BinaryFormatter formatter = new BinaryFormatter();
                    localPatchData = formatter.Deserialize(fs) as PatchData;					
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}

	public static string GetLocalPatchPath(string patchFileName)
	{
		string path = Path.Combine(Path.Combine(Application.persistentDataPath, "AssetBundles"), patchFileName);
		return path;
	}

	public static string GetRemoteFilePath(string basePatchUrl, string fileName)
	{
		string url = Path.Combine(basePatchUrl, fileName);
		return url;
	}

	void DownloadPatchData(string fileName)
	{
		string remotePath = GetRemoteFilePath(patchUrl, fileName);
		string localPath = GetLocalPatchPath(fileName);

		if(assetbundlePatch == false)
		{
			if(tablePatch)
			{
#if IOS
				remotePath = string.Format("{0}.bytes", remotePath);
#elif ANDROID
				remotePath = string.Format("{0}.bytes", remotePath);
#else
				remotePath = string.Format("{0}.bytes", remotePath);
#endif
			}
			else if(languagePatch)
			{
#if IOS
				remotePath = string.Format("{0}.txt", remotePath);
#elif ANDROID
				remotePath = string.Format("{0}.txt", remotePath);
#else
				remotePath = string.Format("{0}.txt", remotePath);
#endif
			}
		}
	
		StartCoroutine(DownloadPatchData(fileName, remotePath, localPath));          
	}

	IEnumerator DownloadPatchData(string fileName, string remotePath, string localPath)
	{
		if (CleanCache)
		{
			CleanCache = false;
			Caching.ClearCache();
		}
	
		UnityWebRequest request = UnityWebRequest.Get(remotePath);
		yield return request.SendWebRequest();

		if (request.downloadHandler.data.Equals(string.Empty) || request.isHttpError || request.isNetworkError)
		{
			string title = LocalizationManager.Instance.GetTextValue(20082, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
			string message = LocalizationManager.Instance.GetTextValue(20210, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
			UI.OpenLoginMessageBox(title, message, true, delegate (bool state) {
				Application.Quit();
			}); 
        }
		else
		{
			currentDownloadFileSize += (int)request.downloadedBytes;

			if (assetbundlePatch == false) // 에셋번들 파일이 아닌 칼럼파일 데이터
			{
				if(tablePatch)
				{
					if (request.error == null)
						FileManager.Get().SaveTable(request, fileName);
				}
				else
				{
					if (request.error == null)
						FileManager.Get().SaveLanguage(request, fileName);
				}
			}
			else // 에셋번들 파일
			{
				string[] paths = localPath.Split('/');
				string path = paths[0];

				for(int index = 1; index < (paths.Length - 1); ++index)
				{
					path = string.Format("{0}/{1}", path, paths[index]);
				}

				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				FileStream fileStream = new FileStream(localPath, FileMode.Create);
				fileStream.Write(request.downloadHandler.data, 0, (int)request.downloadedBytes);
				fileStream.Close();
			}	
			
			StringBuilder sb = new StringBuilder();
			sb.Append(LocalizationManager.Instance.GetTextValue(20099, LanguageDefine.Type.Login, LanguageDefine.StringType.name));
			if (totalDownloadFileSize > 0)
			{
			}

			downloadCount++;

			if(assetbundlePatch == true)
			{
				float sliderPercent = ConvertBytesToMegabytes(currentDownloadFileSize) / ConvertBytesToMegabytes(totalDownloadFileSize);
				LoadingManager.Get().SetLoading_Percent(sliderPercent, downloadCount, totalCount, sb.ToString(), false);
			}
			else
			{
				LoadingManager.Get().SetLoading(downloadCount, totalCount, sb.ToString(), false);
			}
			
			FileDownload();
		}
	}

	void VerifyDownload() // 2차 다운로드 - 파일무결성
	{
		LoadingManager.Get().SetLoadingText(LocalizationManager.Instance.GetTextValue(20100, LanguageDefine.Type.Login, LanguageDefine.StringType.name));
		retryRemoteList.Clear();
		if(latestPatchData != null)
		{
			// 실제 파일존재 확인
			totalDownloadFileSize = 0;
			for(int i = 0; i < latestPatchData.list.Count; ++i)
			{
				bool needReDownload = false;
				if(assetbundlePatch == true) // AssetBundle 머지 판단
				{
					string path = GetLocalPatchPath(latestPatchData.list[i].fileName);
					needReDownload = File.Exists(path) ? false : true;
					if(needReDownload == false)
					{
						FileInfo file = new FileInfo(path);
						if (file.Length != latestPatchData.list[i].length)
						{
							needReDownload = true;
						}
						else
						{
							DateTime verifyLastModified = DateTime.Parse(latestPatchData.list[i].lastWriteTime);
							needReDownload = IsOutdated(verifyLastModified, file.LastWriteTime);
						}
					}			
				}
				else if(tablePatch == true)
				{
					needReDownload = FileManager.Get().CheckTableFile(latestPatchData.list[i].fileName) ? false : true;
					if(needReDownload == false)
					{
						FileInfo file = new FileInfo(FileManager.Get().GetTablePath(latestPatchData.list[i].fileName));
						if (file.Length != latestPatchData.list[i].length)
						{
							needReDownload = true;
						}
						else
						{
							DateTime verifyLastModified = DateTime.Parse(latestPatchData.list[i].lastWriteTime);
							needReDownload = IsOutdated(verifyLastModified, file.LastWriteTime);
						}
					}			
				}
				else // 언어팩
				{
					needReDownload = FileManager.Get().CheckLanguageFile(latestPatchData.list[i].fileName) ? false : true;
					if(needReDownload == false)
					{
						FileInfo file = new FileInfo(FileManager.Get().GetLanguagePath(latestPatchData.list[i].fileName));
						if (file.Length != latestPatchData.list[i].length)
						{
							needReDownload = true;
						}
						else
						{
							DateTime verifyLastModified = DateTime.Parse(latestPatchData.list[i].lastWriteTime);
							needReDownload = IsOutdated(verifyLastModified, file.LastWriteTime);
						}
					}			
				}
				
				if(needReDownload)
				{
					totalDownloadFileSize += latestPatchData.list[i].length;

					string name = latestPatchData.list[i].fileName;
					if(!retryRemoteList.ContainsKey(name))
					{
						retryRemoteList.Add(name, name);
					}
				}
			}
		}
	}

	void CheckDownload(bool verify = false)
	{
		if(retryRemoteList.Count > 0)
		{
			string content = string.Empty;
			if(downloadFailed == false)
			{
				float totalMB = totalDownloadFileSize / 1024f / 1024f;

				if(assetbundlePatch == true)
				{
					content = string.Format(LocalizationManager.Instance.GetTextValue(20106, LanguageDefine.Type.Login, LanguageDefine.StringType.name), downloadRemoteList.Count, totalMB);
				}
				else
				{
					if(languagePatch)
					{
						content = string.Format(LocalizationManager.Instance.GetTextValue(20107, LanguageDefine.Type.Login, LanguageDefine.StringType.name), downloadRemoteList.Count, totalMB);
					}
					else
					{
						content = string.Format(LocalizationManager.Instance.GetTextValue(20098, LanguageDefine.Type.Login, LanguageDefine.StringType.name), downloadRemoteList.Count, totalMB);
					}
				}
				
			}
			else
			{
				LoadingManager.Get().SetLoadingText(LocalizationManager.Instance.GetTextValue(20101, LanguageDefine.Type.Login, LanguageDefine.StringType.name));
				content = LocalizationManager.Instance.GetTextValue(20102, LanguageDefine.Type.Login, LanguageDefine.StringType.name);
			}

			UI.OpenLoginMessageBox(LocalizationManager.Instance.GetTextValue(10000, LanguageDefine.Type.Login, LanguageDefine.StringType.name), content, true, delegate (bool state) {
				if (state)
				{
					RetryDownloadPatchData();
				}
				else
				{
					Application.Quit();
				}
			});    
        }
		else
		{
			SavePatchData();
			
			if(assetbundlePatch)
			{
				AssetBundleManager.Initialize();
				LoadingManager.Get().PatchComplete();
			}
			else
			{
				if(languagePatch)
				{
					LoadLanguage();
				}
				else
				{
					NextPatch();
				}				
			}
		}
	}

	public void RetryDownloadPatchData()
	{
		totalCount     = retryRemoteList.Count;
		downloadCount  = 0;
		List<string> retryList = new List<string>();

		foreach(KeyValuePair<string, string> download in retryRemoteList)
		{
			retryList.Add(download.Key);
		}
		StartCoroutine(RetryDownload(retryList));
	}

	IEnumerator RetryDownload(List<string> retryList)
	{
		retryRemoteList.Clear();

		yield return new WaitForSeconds(1.0f);

		downloadFailed            = false;
		currentDownloadFileSize   = 0;
		downloadCount             = 0;
		if(totalCount <= (downloadCount + retryRemoteList.Count))
		{
			CheckDownload(retryRemoteList.Count > 0 ? false : true);
		}
		else
		{
			DownloadPatchData(retryList[downloadCount]);
		}
	}

	void SavePatchData()
	{
		if(dirtyPatchData)
		{
			string path = string.Empty;

			if(assetbundlePatch)
			{
				path = GetLocalPatchPath(assetbundlePatchFileName);
			}
			else
			{
				if(tablePatch)
				{
					path = GetLocalPatchPath(tablePatchFileName);
				}
				else
				{
					path = GetLocalPatchPath(languagePatchFileName);
				}
			}

			string[] paths = path.Split('/');
			string _path = paths[0];
			for(int index = 1; index < (paths.Length - 1); ++index)
			{
				_path = string.Format("{0}/{1}", _path, paths[index]);
			}

			if(!Directory.Exists(_path))
			{
				Directory.CreateDirectory(_path);
			}
			
			if(tablePatch)
			{
				using(FileStream fs = File.Create(path))
				{
					//저장부분
					byte[] _data = Encoding.UTF8.GetBytes(latestPatchDataTime);
					fs.Write(_data, 0, _data.Length);
					fs.Close();
				}
			}
			else if(languagePatch)
			{
				using(FileStream fs = File.Create(path))
				{
					//저장부분
					byte[] _data = Encoding.UTF8.GetBytes(latestPatchDataTime);
					fs.Write(_data, 0, _data.Length);
					fs.Close();
				}
			}
			else
			{
				using(FileStream fs = File.Create(path))
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Serialize(fs, latestPatchData);
				}
			}
		}
	}

    bool IsOutdated(DateTime remoteLastModified, DateTime localLastModified)
    {
        return remoteLastModified > localLastModified;
    }

	float ConvertBytesToMegabytes(long bytes)
	{
		return bytes / 1024f / 1024f;
	}

	public void TablePatchStart()
	{
		LoadingManager.Get().SetInfo(LocalizationManager.Instance.GetTextValue(20093, LanguageDefine.Type.Login, LanguageDefine.StringType.name));

		assetbundlePatch = false;
		tablePatch       = true;
		languagePatch    = false;

		int checkVersion = DataManager.Instance.m_RecvMetaInfo.m_Resource_Version;
	
		// 패치 URL
		patchUrl         = DataManager.Instance.m_Server_List.servers[DataManager.Instance.m_Select_Server].cdn + "/Table/" + checkVersion;

		Initialize();
		
		StartCoroutine(TablePatchProcess());
	}

	IEnumerator TablePatchProcess()
	{
		yield return StartCoroutine(LoadTablePatchDataAll());
		yield return StartCoroutine(StartDownloadPatchData());
	}

	public void Delete_TotalTableVersion()
	{
		string path = GetLocalPatchPath(tablePatchFileName);
		try
		{
			File.Delete(path);
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}

	void LoadLocalPatchData2(string fileName)
	{
		localPatchDataTime = string.Empty;

		string path = GetLocalPatchPath(fileName);
		
		try
		{
			if (File.Exists(path))
			{
				using(FileStream fs = File.Open(path, FileMode.Open))
				{
					BinaryReader br = new BinaryReader(fs);
					localPatchDataTime = Encoding.UTF8.GetString(br.ReadBytes((int)fs.Length));
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}

	IEnumerator LoadTablePatchDataAll()
	{
		// 파일 시스템에 패치 데이터가 있다면 읽기
		LoadLocalPatchData2(tablePatchFileName);

		yield return StartCoroutine(LoadRemotePatchData(patchUrl + "/" + tablePatchFileName));

		// 서버 패치 데이터 받기가 끝날때 까지 대기
		while(!remotePatchDataValid)
		{
			yield return null;
		}
	}
	void FileDownload()
	{
		if(totalCount <= (downloadCount + retryRemoteList.Count))
		{
			CheckDownload(retryRemoteList.Count > 0 ? false : true);
		}
		else
		{
			DownloadPatchData(downloadRemoteList[downloadCount]);
		}
	}

	public static  List<strint> DownloadTableList()
	{
		List<strint> FileList = new List<strint>();
		FileList.Clear();
		strint data;
		data=new strint();
			data.strEvent = "achievementMissionInfo"; data.nValue = 16384; FileList.Add(data);
			data.strEvent = "achievementType"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "actInfo"; data.nValue = 2048; FileList.Add(data);
			data.strEvent = "aiDeckInfo"; data.nValue = 32768; FileList.Add(data);
			data.strEvent = "aiInfo"; data.nValue = 8192; FileList.Add(data);
			data.strEvent = "attackRangeInfo"; data.nValue = 256; FileList.Add(data);
			data.strEvent = "attackSpeedInfo"; data.nValue = 256; FileList.Add(data);
			data.strEvent = "attendanceInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "attendanceRewardInfo"; data.nValue = 2048; FileList.Add(data);
			data.strEvent = "categoryConditioninfo"; data.nValue = 256; FileList.Add(data);
			data.strEvent = "chapterInfo"; data.nValue = 2048; FileList.Add(data);
			data.strEvent = "cinemaInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "commonInfo"; data.nValue = 8192; FileList.Add(data);
			data.strEvent = "communityInfo"; data.nValue = 512; FileList.Add(data);
			data.strEvent = "countryInfo"; data.nValue = 8192; FileList.Add(data);
			data.strEvent = "cShopInfo"; data.nValue = 4096; FileList.Add(data);
			data.strEvent = "dailyEventMissionInfo"; data.nValue = 4096; FileList.Add(data);
			data.strEvent = "dailyMissionInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "defInfo"; data.nValue = 256; FileList.Add(data);
			data.strEvent = "dropInfo"; data.nValue = 2048; FileList.Add(data);
			data.strEvent = "dShopInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "effectRscInfo"; data.nValue = 65536; FileList.Add(data);
			data.strEvent = "equipCommonInfo"; data.nValue = 512; FileList.Add(data);
			data.strEvent = "equipExpInfo"; data.nValue = 512; FileList.Add(data);
			data.strEvent = "equipInfo"; data.nValue = 131072; FileList.Add(data);
			data.strEvent = "errorInfo"; data.nValue = 32768; FileList.Add(data);
			data.strEvent = "eventInfo"; data.nValue = 16384; FileList.Add(data);
			data.strEvent = "fShopInfo"; data.nValue = 256; FileList.Add(data);
			data.strEvent = "gachaInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "helpCategoryInfo"; data.nValue = 2048; FileList.Add(data);
			data.strEvent = "helpInfo"; data.nValue = 16384; FileList.Add(data);
			data.strEvent = "helpToolCategoryInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "helpToolInfo"; data.nValue = 16384; FileList.Add(data);
			data.strEvent = "heroInfo"; data.nValue = 131072; FileList.Add(data);
			data.strEvent = "heroListInfo"; data.nValue = 2048; FileList.Add(data);
			data.strEvent = "hShopInfo"; data.nValue = 4096; FileList.Add(data);
			data.strEvent = "mailTemplateInfo"; data.nValue = 8192; FileList.Add(data);
			data.strEvent = "makingInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "mapInfo"; data.nValue = 8192; FileList.Add(data);
			data.strEvent = "mapRscInfo"; data.nValue = 2048; FileList.Add(data);
			data.strEvent = "modelInfo"; data.nValue = 16384; FileList.Add(data);
			data.strEvent = "monsterInfo"; data.nValue = 65536; FileList.Add(data);
			data.strEvent = "monsterPresetInfo"; data.nValue = 32768; FileList.Add(data);
			data.strEvent = "moveSpeedInfo"; data.nValue = 256; FileList.Add(data);
			data.strEvent = "normalListInfo"; data.nValue = 16384; FileList.Add(data);
			data.strEvent = "objectRscInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "playerExpInfo"; data.nValue = 512; FileList.Add(data);
			data.strEvent = "playRewardInfo"; data.nValue = 256; FileList.Add(data);
			data.strEvent = "profileInfo"; data.nValue = 2048; FileList.Add(data);
			data.strEvent = "pvpInfo"; data.nValue = 65536; FileList.Add(data);
			data.strEvent = "rewardInfo"; data.nValue = 256; FileList.Add(data);
			data.strEvent = "runeTableInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "scriptInfo"; data.nValue = 65536; FileList.Add(data);
			data.strEvent = "seasonMissionInfo"; data.nValue = 4096; FileList.Add(data);
			data.strEvent = "shopConditionInfo"; data.nValue = 2048; FileList.Add(data);
			data.strEvent = "shopEffect"; data.nValue = 2048; FileList.Add(data);
			data.strEvent = "skillActiveInfo"; data.nValue = 131072; FileList.Add(data);
			data.strEvent = "skillConditionInfo"; data.nValue = 16384; FileList.Add(data);
			data.strEvent = "skillContInfo"; data.nValue = 262144; FileList.Add(data);
			data.strEvent = "skillFeatureInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "skillInfo"; data.nValue = 262144; FileList.Add(data);
			data.strEvent = "skillPassiveInfo"; data.nValue = 65536; FileList.Add(data);
			data.strEvent = "sModeBuffInfo"; data.nValue = 256; FileList.Add(data);
			data.strEvent = "sModeInfo"; data.nValue = 32768; FileList.Add(data);
			data.strEvent = "sModeRewardInfo"; data.nValue = 512; FileList.Add(data);
			data.strEvent = "sModeStageInfo"; data.nValue = 32768; FileList.Add(data);
			data.strEvent = "soundRscInfo"; data.nValue = 32768; FileList.Add(data);
			data.strEvent = "sShopInfo"; data.nValue = 16384; FileList.Add(data);
			data.strEvent = "stageInfo"; data.nValue = 8192; FileList.Add(data);
			data.strEvent = "stepInfo"; data.nValue = 8192; FileList.Add(data);
			data.strEvent = "structureInfo"; data.nValue = 65536; FileList.Add(data);
			data.strEvent = "talentInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "talentSetInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "tapArray"; data.nValue = 512; FileList.Add(data);
			data.strEvent = "ticketInfo"; data.nValue = 2048; FileList.Add(data);
			data.strEvent = "tipInfo"; data.nValue = 4096; FileList.Add(data);
			data.strEvent = "tipTypeInfo"; data.nValue = 1024; FileList.Add(data);
			data.strEvent = "uiInfo"; data.nValue = 512; FileList.Add(data);
			data.strEvent = "UISoundRscInfo"; data.nValue = 8192; FileList.Add(data);
			data.strEvent = "uiUnitInfo"; data.nValue = 512; FileList.Add(data);
			data.strEvent = "unitInfo"; data.nValue = 262144; FileList.Add(data);
			data.strEvent = "volumeInfo"; data.nValue = 1024; FileList.Add(data);
		return FileList;
	}

	public static List<strint> DownloadLanguageList()
	{
		List<strint> FileList = new List<strint>();
		FileList.Clear();
		strint data; 
		data=new strint();
			data.strEvent = "Language.Common.ChinaS"; data.nValue = 41269; FileList.Add(data);
			data.strEvent = "Language.Common.ChinaT"; data.nValue = 41388; FileList.Add(data);
			data.strEvent = "Language.Common.English"; data.nValue = 41713; FileList.Add(data);
			data.strEvent = "Language.Common.Japan"; data.nValue = 39988; FileList.Add(data);
			data.strEvent = "Language.Common.Korean"; data.nValue = 53358; FileList.Add(data);
			data.strEvent = "Language.Common.Thailand"; data.nValue = 79357; FileList.Add(data);
			data.strEvent = "Language.Common.Vietnam"; data.nValue = 52661; FileList.Add(data);
			data.strEvent = "Language.Dialogue.ChinaS"; data.nValue = 40019; FileList.Add(data);
			data.strEvent = "Language.Dialogue.ChinaT"; data.nValue = 40019; FileList.Add(data);
			data.strEvent = "Language.Dialogue.English"; data.nValue = 40009; FileList.Add(data);
			data.strEvent = "Language.Dialogue.Japan"; data.nValue = 81258; FileList.Add(data);
			data.strEvent = "Language.Dialogue.Korean"; data.nValue = 71714; FileList.Add(data);
			data.strEvent = "Language.Dialogue.Thailand"; data.nValue = 90155; FileList.Add(data);
			data.strEvent = "Language.Dialogue.Vietnam"; data.nValue = 53485; FileList.Add(data);
			data.strEvent = "Language.Error.ChinaS"; data.nValue = 11564; FileList.Add(data);
			data.strEvent = "Language.Error.ChinaT"; data.nValue = 11564; FileList.Add(data);
			data.strEvent = "Language.Error.English"; data.nValue = 15350; FileList.Add(data);
			data.strEvent = "Language.Error.Japan"; data.nValue = 15500; FileList.Add(data);
			data.strEvent = "Language.Error.Korean"; data.nValue = 18768; FileList.Add(data);
			data.strEvent = "Language.Error.Thailand"; data.nValue = 20089; FileList.Add(data);
			data.strEvent = "Language.Error.Vietnam"; data.nValue = 13645; FileList.Add(data);
			data.strEvent = "Language.Help.ChinaS"; data.nValue = 68551; FileList.Add(data);
			data.strEvent = "Language.Help.ChinaT"; data.nValue = 68551; FileList.Add(data);
			data.strEvent = "Language.Help.English"; data.nValue = 68664; FileList.Add(data);
			data.strEvent = "Language.Help.Japan"; data.nValue = 92337; FileList.Add(data);
			data.strEvent = "Language.Help.Korean"; data.nValue = 88201; FileList.Add(data);
			data.strEvent = "Language.Help.Thailand"; data.nValue = 165663; FileList.Add(data);
			data.strEvent = "Language.Help.Vietnam"; data.nValue = 92278; FileList.Add(data);
			data.strEvent = "Language.Hero.ChinaS"; data.nValue = 23627; FileList.Add(data);
			data.strEvent = "Language.Hero.ChinaT"; data.nValue = 23627; FileList.Add(data);
			data.strEvent = "Language.Hero.English"; data.nValue = 23582; FileList.Add(data);
			data.strEvent = "Language.Hero.Japan"; data.nValue = 24048; FileList.Add(data);
			data.strEvent = "Language.Hero.Korean"; data.nValue = 24649; FileList.Add(data);
			data.strEvent = "Language.Hero.Thailand"; data.nValue = 55840; FileList.Add(data);
			data.strEvent = "Language.Hero.Vietnam"; data.nValue = 32937; FileList.Add(data);
			data.strEvent = "Language.Item.ChinaS"; data.nValue = 19725; FileList.Add(data);
			data.strEvent = "Language.Item.ChinaT"; data.nValue = 19725; FileList.Add(data);
			data.strEvent = "Language.Item.English"; data.nValue = 21145; FileList.Add(data);
			data.strEvent = "Language.Item.Japan"; data.nValue = 25354; FileList.Add(data);
			data.strEvent = "Language.Item.Korean"; data.nValue = 23806; FileList.Add(data);
			data.strEvent = "Language.Item.Thailand"; data.nValue = 40385; FileList.Add(data);
			data.strEvent = "Language.Item.Vietnam"; data.nValue = 24310; FileList.Add(data);
			data.strEvent = "Language.Login.ChinaS"; data.nValue = 1819; FileList.Add(data);
			data.strEvent = "Language.Login.ChinaT"; data.nValue = 1819; FileList.Add(data);
			data.strEvent = "Language.Login.English"; data.nValue = 1819; FileList.Add(data);
			data.strEvent = "Language.Login.Japan"; data.nValue = 2920; FileList.Add(data);
			data.strEvent = "Language.Login.Korean"; data.nValue = 5442; FileList.Add(data);
			data.strEvent = "Language.Login.Thailand"; data.nValue = 3599; FileList.Add(data);
			data.strEvent = "Language.Login.Vietnam"; data.nValue = 2294; FileList.Add(data);
			data.strEvent = "Language.Mission.ChinaS"; data.nValue = 12583; FileList.Add(data);
			data.strEvent = "Language.Mission.ChinaT"; data.nValue = 12583; FileList.Add(data);
			data.strEvent = "Language.Mission.English"; data.nValue = 12267; FileList.Add(data);
			data.strEvent = "Language.Mission.Japan"; data.nValue = 12642; FileList.Add(data);
			data.strEvent = "Language.Mission.Korean"; data.nValue = 12433; FileList.Add(data);
			data.strEvent = "Language.Mission.Thailand"; data.nValue = 16824; FileList.Add(data);
			data.strEvent = "Language.Mission.Vietnam"; data.nValue = 11271; FileList.Add(data);
			data.strEvent = "Language.Nation.ChinaS"; data.nValue = 5430; FileList.Add(data);
			data.strEvent = "Language.Nation.ChinaT"; data.nValue = 5430; FileList.Add(data);
			data.strEvent = "Language.Nation.English"; data.nValue = 5430; FileList.Add(data);
			data.strEvent = "Language.Nation.Japan"; data.nValue = 8287; FileList.Add(data);
			data.strEvent = "Language.Nation.Korean"; data.nValue = 6148; FileList.Add(data);
			data.strEvent = "Language.Nation.Thailand"; data.nValue = 10507; FileList.Add(data);
			data.strEvent = "Language.Nation.Vietnam"; data.nValue = 5585; FileList.Add(data);
			data.strEvent = "Language.nickInfo.ChinaS"; data.nValue = 2351; FileList.Add(data);
			data.strEvent = "Language.nickInfo.ChinaT"; data.nValue = 2351; FileList.Add(data);
			data.strEvent = "Language.nickInfo.English"; data.nValue = 2351; FileList.Add(data);
			data.strEvent = "Language.nickInfo.Japan"; data.nValue = 2351; FileList.Add(data);
			data.strEvent = "Language.nickInfo.Korean"; data.nValue = 2351; FileList.Add(data);
			data.strEvent = "Language.nickInfo.Thailand"; data.nValue = 2351; FileList.Add(data);
			data.strEvent = "Language.nickInfo.Vietnam"; data.nValue = 2351; FileList.Add(data);
			data.strEvent = "Language.percentInfo.ChinaS"; data.nValue = 12139; FileList.Add(data);
			data.strEvent = "Language.percentInfo.ChinaT"; data.nValue = 12139; FileList.Add(data);
			data.strEvent = "Language.percentInfo.English"; data.nValue = 16863; FileList.Add(data);
			data.strEvent = "Language.percentInfo.Japan"; data.nValue = 14973; FileList.Add(data);
			data.strEvent = "Language.percentInfo.Korean"; data.nValue = 18297; FileList.Add(data);
			data.strEvent = "Language.percentInfo.Thailand"; data.nValue = 17418; FileList.Add(data);
			data.strEvent = "Language.percentInfo.Vietnam"; data.nValue = 10168; FileList.Add(data);
			data.strEvent = "Language.push.ChinaS"; data.nValue = 345; FileList.Add(data);
			data.strEvent = "Language.push.ChinaT"; data.nValue = 345; FileList.Add(data);
			data.strEvent = "Language.push.English"; data.nValue = 345; FileList.Add(data);
			data.strEvent = "Language.push.Japan"; data.nValue = 475; FileList.Add(data);
			data.strEvent = "Language.push.Korean"; data.nValue = 387; FileList.Add(data);
			data.strEvent = "Language.push.Thailand"; data.nValue = 345; FileList.Add(data);
			data.strEvent = "Language.push.Vietnam"; data.nValue = 345; FileList.Add(data);
			data.strEvent = "Language.Shop.ChinaS"; data.nValue = 5032; FileList.Add(data);
			data.strEvent = "Language.Shop.ChinaT"; data.nValue = 5032; FileList.Add(data);
			data.strEvent = "Language.Shop.English"; data.nValue = 4985; FileList.Add(data);
			data.strEvent = "Language.Shop.Japan"; data.nValue = 4405; FileList.Add(data);
			data.strEvent = "Language.Shop.Korean"; data.nValue = 5949; FileList.Add(data);
			data.strEvent = "Language.Shop.Thailand"; data.nValue = 10602; FileList.Add(data);
			data.strEvent = "Language.Shop.Vietnam"; data.nValue = 3549; FileList.Add(data);
			data.strEvent = "Language.Skill.ChinaS"; data.nValue = 135281; FileList.Add(data);
			data.strEvent = "Language.Skill.ChinaT"; data.nValue = 135281; FileList.Add(data);
			data.strEvent = "Language.Skill.English"; data.nValue = 135360; FileList.Add(data);
			data.strEvent = "Language.Skill.Japan"; data.nValue = 151551; FileList.Add(data);
			data.strEvent = "Language.Skill.Korean"; data.nValue = 149367; FileList.Add(data);
			data.strEvent = "Language.Skill.Thailand"; data.nValue = 318517; FileList.Add(data);
			data.strEvent = "Language.Skill.Vietnam"; data.nValue = 201211; FileList.Add(data);
			data.strEvent = "Language.sMode.ChinaS"; data.nValue = 4723; FileList.Add(data);
			data.strEvent = "Language.sMode.ChinaT"; data.nValue = 4723; FileList.Add(data);
			data.strEvent = "Language.sMode.English"; data.nValue = 4282; FileList.Add(data);
			data.strEvent = "Language.sMode.Japan"; data.nValue = 4723; FileList.Add(data);
			data.strEvent = "Language.sMode.Korean"; data.nValue = 4723; FileList.Add(data);
			data.strEvent = "Language.sMode.Thailand"; data.nValue = 10057; FileList.Add(data);
			data.strEvent = "Language.sMode.Vietnam"; data.nValue = 4723; FileList.Add(data);
			data.strEvent = "Language.Stage.ChinaS"; data.nValue = 6241; FileList.Add(data);
			data.strEvent = "Language.Stage.ChinaT"; data.nValue = 6268; FileList.Add(data);
			data.strEvent = "Language.Stage.English"; data.nValue = 6268; FileList.Add(data);
			data.strEvent = "Language.Stage.Japan"; data.nValue = 7354; FileList.Add(data);
			data.strEvent = "Language.Stage.Korean"; data.nValue = 6985; FileList.Add(data);
			data.strEvent = "Language.Stage.Thailand"; data.nValue = 14818; FileList.Add(data);
			data.strEvent = "Language.Stage.Vietnam"; data.nValue = 8462; FileList.Add(data);
			data.strEvent = "Language.Term.ChinaS"; data.nValue = 14; FileList.Add(data);
			data.strEvent = "Language.Term.ChinaT"; data.nValue = 14; FileList.Add(data);
			data.strEvent = "Language.Term.English"; data.nValue = 14; FileList.Add(data);
			data.strEvent = "Language.Term.Japan"; data.nValue = 14; FileList.Add(data);
			data.strEvent = "Language.Term.Korean"; data.nValue = 123411; FileList.Add(data);
			data.strEvent = "Language.Term.Thailand"; data.nValue = 14; FileList.Add(data);
			data.strEvent = "Language.Term.Vietnam"; data.nValue = 14; FileList.Add(data);
			data.strEvent = "Language.Unit.ChinaS"; data.nValue = 20030; FileList.Add(data);
			data.strEvent = "Language.Unit.ChinaT"; data.nValue = 20030; FileList.Add(data);
			data.strEvent = "Language.Unit.English"; data.nValue = 20030; FileList.Add(data);
			data.strEvent = "Language.Unit.Japan"; data.nValue = 22233; FileList.Add(data);
			data.strEvent = "Language.Unit.Korean"; data.nValue = 21480; FileList.Add(data);
			data.strEvent = "Language.Unit.Thailand"; data.nValue = 55234; FileList.Add(data);
			data.strEvent = "Language.Unit.Vietnam"; data.nValue = 27680; FileList.Add(data);
		return FileList;
	}
}
