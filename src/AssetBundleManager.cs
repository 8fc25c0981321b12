/*
 * Loads prefabs, textures, audio and scenes from AssetBundle files under the app's persistent data
 * folder and keeps a shared reference count for each bundle so it and its dependencies can be
 * released together. Initialize creates a single persistent component and starts an asynchronous
 * load of the platform manifest, which every later load reads for dependency names and hashes.
 * Callback-based loaders run as coroutines on that component, while the Sync loaders read bundle
 * files straight from disk and return at once. Both paths go through CalculateAssetBundleName and
 * record each bundle in one shared dictionary, which UnloadAssetBundles later walks with the
 * recorded dependency lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

/// <summary>
/// Loaded assetBundle contains the references count which can be used to unload dependent assetBundles automatically.
/// </summary>
public sealed class AssetBundleManager : MonoBehaviour
{
	/// <summary>
	/// Folder under Application.persistentDataPath that LoadManifest uses to build
	/// BaseAssetBundleURL.
	/// </summary>
	public const string AssetBundlesOutputPath = "AssetBundles";
	public const string AssetBundlesDownloadPath = "Download";

	/// <summary>
	/// Assigned in Awake and cleared in OnDisable; the static members read it directly, so
	/// Initialize must run before any of them.
	/// </summary>
	static private AssetBundleManager Instance = null;

	/// <summary>
	/// Stays null until the manifest coroutine finishes; the loaders call GetAllDependencies on it,
	/// so they need Initialized to be true first.
	/// </summary>
	AssetBundleManifest assetBundleManifest = null;
	bool loadingManifest = false;

	/// <summary>
	/// Keyed by bundle file name, for example "character/hero.unity3d". An entry is added with
	/// downloading set before its load starts, so a second coroutine asking for the same bundle
	/// waits on that flag instead of starting its own load.
	/// </summary>
	readonly Dictionary<string, AssetBundleInfo> assetBundlesDict = new Dictionary<string, AssetBundleInfo>();
	/// <summary>
	/// Maps a bundle name to the dependency list the manifest gave on its first load;
	/// UnloadDependencies reads it to release the same bundles.
	/// </summary>
	readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();

	public static bool SimulateAssetBundleInEditor
	{
		get
		{
			// The default of 1 makes this true when the key was never written.
			return PlayerPrefs.GetInt("SimulateAssetBundles", 1) != 0;
		}
		set
		{
			int newValue = value ? 1 : 0;
			PlayerPrefs.SetInt("SimulateAssetBundles", newValue);
		}
	}

	public static string BaseAssetBundleURL
	{
		get; set;
	}

	/// <summary>
	/// Gives the folder name that is also the name of the platform's manifest bundle. Other
	/// platforms, the editor among them, get null; StringBuilder appends nothing for null, so the
	/// manifest URL then ends at the base folder.
	/// </summary>
	public static string GetPlatformFolderAssetBundles()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				return "Android";
			case RuntimePlatform.IPhonePlayer:
				return "iOS";
			case RuntimePlatform.OSXPlayer:
				return "OSX";
			case RuntimePlatform.WindowsPlayer:
				return "Windows";
			default:
				return null;
		}
	}

	public static bool Initialized
	{
		// Reads Instance, so it can only be checked after Initialize has created the component.
		get { return Instance.assetBundleManifest != null; }
	}

	/// <summary>
	/// Initialize assetBundle manager. This must be done before assetBundles are used.
	/// </summary>
	public static void Initialize()
	{
		// AddComponent runs Awake at once, which already sets Instance. Later calls reuse the
		// component, and LoadManifest ignores them while the manifest is loading or loaded. The
		// manifest arrives over later frames, so callers must wait for Initialized before loading
		// anything.
		if (Instance == null)
		{
			GameObject manager = new GameObject("AssetBundleManager");
			Instance = manager.AddComponent<AssetBundleManager>();
		}

		Instance.LoadManifest();
	}

	public static AssetBundleManifest AssetBundleManifest
	{
		get { return Instance.assetBundleManifest; }
	}

	public static AssetBundleInfo GetAssetBundleInfo(string assetBundleName)
	{
		if (Instance.assetBundlesDict.ContainsKey(assetBundleName))
		{
			return Instance.assetBundlesDict[assetBundleName];
		}
		// Returns null when the bundle has no entry, either because it was never loaded or because
		// it was removed on unload or failure.
		return null;
	}

	void Awake()
	{
		Instance = this;

		assetBundleManifest = null;
		loadingManifest = false;

		// Keeps the manager and its bundle dictionary alive across scenes loaded with
		// LoadSceneMode.Single.
		DontDestroyOnLoad(this);
	}

	void OnDisable()
	{
		Instance = null;
	}

	void LoadManifest()
	{
		// Prevents a second manifest coroutine while one is already running or after the manifest
		// is loaded.
		if (loadingManifest || assetBundleManifest != null) return;
		loadingManifest = true;

		string fileName = string.Empty;

		BaseAssetBundleURL = "file://" + Path.Combine(Application.persistentDataPath, AssetBundlesOutputPath) + "/";

		fileName = GetPlatformFolderAssetBundles();

		StartCoroutine(LoadManifest(BaseAssetBundleURL, fileName));
	}

	IEnumerator LoadManifest(string url, string fileName)
	{
		// Waits until the engine's bundle cache can be used before starting the request.
		while (!Caching.ready)
			yield return null;

		var builder = new System.Text.StringBuilder();
		builder.Append(url);
		builder.Append(fileName);

		using (WWW www = new WWW(builder.ToString()))
		{
			while (!www.isDone)
				yield return null;

			if (www.error == null)
			{
				// The manifest bundle holds a single object named "AssetBundleManifest".
				AssetBundleRequest request = www.assetBundle.LoadAssetAsync<AssetBundleManifest>("AssetBundleManifest");
				yield return request;
				assetBundleManifest = request.asset as AssetBundleManifest;

				// Unload(false) frees the manifest bundle itself but keeps the manifest object
				// that was just loaded from it.
				www.assetBundle.Unload(false);
			}
			else
			{
				// On error the manifest stays null, so Initialized stays false.
				Debug.LogError(www.error);
			}
			www.Dispose();
		}
	}

	void LoadSceneAsync(string assetBundleName,
		string sceneName,
		bool additive,
		UnityAction<AsyncOperation> callback)
	{
		// Forwards the AsyncOperation, or null on failure, from LoadSceneBundle to the caller.
		StartCoroutine(LoadSceneBundle(assetBundleName,
			sceneName,
			additive,
			(operation) =>
			{
				callback(operation);
			})
		);
	}
	void LoadSceneAsync(string sceneName,
		bool additive,
		UnityAction<AsyncOperation> callback)
	{

	}

	/// <summary>
	/// The existing-bundle path behind this entry point loads with the synchronous LoadAsset and
	/// reuses a cached asset; LoadAssetAsync always does an asynchronous load.
	/// </summary>
	void LoadAsset(string assetBundleName, string assetName, Type type, UnityAction<UnityEngine.Object> callback)
	{
		StartCoroutine(LoadAssetBundle(assetBundleName,
			assetName,
			type,
			(asset) =>
			{
				callback(asset);
			})
		);
	}

	void LoadAssetAsync(string assetBundleName, string assetName, Type type, UnityAction<UnityEngine.Object> callback)
	{
		StartCoroutine(LoadAssetBundle_Async(assetBundleName,
			assetName,
			type,
			(asset) =>
			{
				callback(asset);
			})
		);
	}
	IEnumerator LoadSceneBundle(string assetBundleName,
		string sceneName,
		bool additive,
		UnityAction<AsyncOperation> callback)
	{
		// Dependencies load first so the scene's references into other bundles resolve when it
		// opens.
		yield return StartCoroutine(LoadDependencies(assetBundleName));

		var mode = additive ? LoadSceneMode.Additive : LoadSceneMode.Single;

		AssetBundleInfo assetBundleInfo;
		if (assetBundlesDict.TryGetValue(assetBundleName, out assetBundleInfo))
		{
			// Another coroutine may still be fetching this bundle; its flag is cleared once that
			// fetch ends.
			while (assetBundleInfo.downloading)
				yield return null;

			if (assetBundleInfo.assetBundle != null)
			{
				// A reused bundle gets one more reference; a new entry already starts at 1.
				++assetBundleInfo.referencedCount;
				callback(SceneManager.LoadSceneAsync(sceneName, mode));
			}
			else
			{
				callback(null);
			}
		}
		else
		{
			assetBundleInfo = new AssetBundleInfo();
			assetBundleInfo.assetBundle = null;
			assetBundleInfo.downloading = true;
			assetBundleInfo.referencedCount = 1;
			assetBundlesDict.Add(assetBundleName, assetBundleInfo);

			var builder = new System.Text.StringBuilder();
			builder.Append(BaseAssetBundleURL);
			builder.Append(assetBundleName);

			UnityWebRequest webReq = UnityWebRequest.GetAssetBundle(builder.ToString());
			DownloadHandlerAssetBundle handler = webReq.downloadHandler as DownloadHandlerAssetBundle;
			yield return webReq.SendWebRequest();

			// The bundle from the web request is unloaded before the cached load below, because
			// Unity cannot hold two copies of the same bundle at once.
			AssetBundle bundle = handler.assetBundle;
			if (bundle != null)
				bundle.Unload(false);
			// The manifest hash is the cache version, so a bundle whose hash changed is fetched
			// again instead of being read from the cache.
			using (WWW www = WWW.LoadFromCacheOrDownload(builder.ToString(), assetBundleManifest.GetAssetBundleHash(assetBundleName)))
			{
				while (!www.isDone)
					yield return null;

				if (www.error == null)
				{
					if (www.assetBundle != null)
					{
						assetBundleInfo.assetBundle = www.assetBundle;
						assetBundleInfo.downloading = false;
						// Scene loading starts only after the bundle is held in the entry, so the
						// scene name can be found in it.
						callback(SceneManager.LoadSceneAsync(sceneName, mode));
					}
					else
					{
						Debug.LogWarning("AssetBundle null ==> " + sceneName);
						assetBundleInfo.downloading = false;
						callback(null);
					}
				}
				else
				{
					Debug.LogError(www.error);
					assetBundleInfo.downloading = false;
					callback(null);
				}

				www.Dispose();
			}
		}
	}

	/// <summary>
	/// Splits the path at '/': "ui/Button" gives folder "ui/" and asset "Button". Segments after
	/// the second are ignored, and a path with no '/' throws IndexOutOfRangeException at path[1].
	/// </summary>
	public static GameObject LoadGameObjectSync(string strPath)
	{
		GameObject gameObject = null;

		string[] path = strPath.Split('/');
		string url = path[0] + "/";
		string asset = path[1];

		string assetBundleName = CalculateAssetBundleName(url, asset);

		string BasePath = BaseAssetBundleURL;
		BasePath = BasePath.Replace("file://", string.Empty);
		string destPath = Path.Combine(BasePath, assetBundleName);

		// Dependencies are loaded from disk before this bundle, so references into them resolve
		// when the asset is loaded.
		LoadDependenciesSync(assetBundleName);

		AssetBundleInfo info;
		if (Instance.assetBundlesDict.TryGetValue(assetBundleName, out info))
		{
			// An existing entry is used as already loaded; the sync path does not wait on its
			// downloading flag.
			++info.referencedCount;
			gameObject = info.assetBundle.LoadAsset<GameObject>(asset);
		}
		else
		{
			info = new AssetBundleInfo();
			info.assetBundle = null;
			info.downloading = true;
			info.referencedCount = 1;
			Instance.assetBundlesDict.Add(assetBundleName, info);

			AssetBundle bundle = AssetBundle.LoadFromFile(destPath);

			if (bundle != null)
			{
				AssetBundle old;
				info.assetBundle = old = bundle;
				info.downloading = false;
				gameObject = bundle.LoadAsset<GameObject>(asset);
			}
			else
			{
				// On a failed file load the entry is removed, so a later call tries again; the
				// method then returns null.
				Instance.assetBundlesDict.Remove(assetBundleName);
			}
		}

		return gameObject;
	}

	/// <summary>
	/// Same steps as the GameObject overload but for any asset type; LoadSoundBGM and LoadTexture
	/// use it.
	/// </summary>
	public static T LoadGameObjectSync<T>(string strPath) where T : UnityEngine.Object
	{
		T gameObject = null;

		string[] path = strPath.Split('/');
		string url = path[0] + "/";
		string asset = path[1];

		string assetBundleName = CalculateAssetBundleName(url, asset);

		string BasePath = BaseAssetBundleURL;
		BasePath = BasePath.Replace("file://", string.Empty);
		string destPath = Path.Combine(BasePath, assetBundleName);

		LoadDependenciesSync(assetBundleName);

		AssetBundleInfo info;
		if (Instance.assetBundlesDict.TryGetValue(assetBundleName, out info))
		{
			++info.referencedCount;
			gameObject = info.assetBundle.LoadAsset<T>(asset);
		}
		else
		{
			info = new AssetBundleInfo();
			info.assetBundle = null;
			info.downloading = true;
			info.referencedCount = 1;
			Instance.assetBundlesDict.Add(assetBundleName, info);

			AssetBundle bundle = AssetBundle.LoadFromFile(destPath);

			if (bundle != null)
			{
				AssetBundle old;
				info.assetBundle = old = bundle;
				info.downloading = false;
				gameObject = bundle.LoadAsset<T>(asset);
			}
			else
			{
				Instance.assetBundlesDict.Remove(assetBundleName);
			}
		}

		return gameObject;
	}



	/// <summary>
	/// Takes folder and asset name separately with no splitting; the folder should end in '/' as
	/// CalculateAssetBundleName expects.
	/// </summary>
	public static GameObject LoadGameObjectSync(string strPath, string filename)
	{
		GameObject gameObject = null;

		string url = strPath;
		string asset = filename;

		string assetBundleName = CalculateAssetBundleName(url, asset);

		string BasePath = BaseAssetBundleURL;
		BasePath = BasePath.Replace("file://", string.Empty);

		LoadDependenciesSync(assetBundleName);

		AssetBundleInfo info;
		if (Instance.assetBundlesDict.TryGetValue(assetBundleName, out info))
		{
			++info.referencedCount;
			gameObject = info.assetBundle.LoadAsset<GameObject>(asset);
		}
		else
		{
			info = new AssetBundleInfo();
			info.assetBundle = null;
			info.downloading = true;
			info.referencedCount = 1;
			Instance.assetBundlesDict.Add(assetBundleName, info);

			AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(BasePath, assetBundleName));

			if (bundle != null)
			{
				AssetBundle old;
				info.assetBundle = old = bundle;
				info.downloading = false;
				gameObject = bundle.LoadAsset<GameObject>(asset);
			}
			else
			{
				Instance.assetBundlesDict.Remove(assetBundleName);
			}
		}

		return gameObject;
	}

	/// <summary>
	/// Texture2D copy of the two-argument overload above.
	/// </summary>
	public static Texture2D LoadGameObjectSyncTex(string strPath, string filename)
	{
		Texture2D gameObject = null;

		string url = strPath;
		string asset = filename;

		string assetBundleName = CalculateAssetBundleName(url, asset);

		string BasePath = BaseAssetBundleURL;
		BasePath = BasePath.Replace("file://", string.Empty);

		LoadDependenciesSync(assetBundleName);

		AssetBundleInfo info;
		if (Instance.assetBundlesDict.TryGetValue(assetBundleName, out info))
		{
			++info.referencedCount;
			gameObject = info.assetBundle.LoadAsset<Texture2D>(asset);
		}
		else
		{
			info = new AssetBundleInfo();
			info.assetBundle = null;
			info.downloading = true;
			info.referencedCount = 1;
			Instance.assetBundlesDict.Add(assetBundleName, info);

			AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(BasePath, assetBundleName));

			if (bundle != null)
			{
				AssetBundle old;
				info.assetBundle = old = bundle;
				info.downloading = false;
				gameObject = bundle.LoadAsset<Texture2D>(asset);
			}
			else
			{
				Instance.assetBundlesDict.Remove(assetBundleName);
			}
		}

		return gameObject;
	}

	/// <summary>
	/// Receives a bundle name from the manifest and only lowercases it, without
	/// CalculateAssetBundleName. It loads or adds a reference to the bundle but no asset from it.
	/// </summary>
	static void LoadGameObjectDependencySync(string strPath)
	{
		string[] path = strPath.Split('/');
		string name = path[path.Length - 1];
		string assetBundleName = strPath.ToLower();

		string BasePath = BaseAssetBundleURL;
		BasePath = BasePath.Replace("file://", string.Empty);

		// The recursion here loads this dependency's own dependencies first.
		LoadDependenciesSync(assetBundleName);

		AssetBundleInfo info;
		if (Instance.assetBundlesDict.TryGetValue(assetBundleName, out info))
		{
			++info.referencedCount;
		}
		else
		{
			info = new AssetBundleInfo();
			info.assetBundle = null;
			info.downloading = true;
			info.referencedCount = 1;
			Instance.assetBundlesDict.Add(assetBundleName, info);

			AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(BasePath, assetBundleName));

			if (bundle != null)
			{
				AssetBundle old;
				info.assetBundle = old = bundle;
				info.downloading = false;
			}
			else
			{
				Instance.assetBundlesDict.Remove(assetBundleName);
			}
		}


	}

	static void LoadDependenciesSync(string assetBundleName)
	{
		if (Instance != null)
		{
			// GetAllDependencies lists direct and indirect dependencies, and each is loaded
			// recursively as well. If A depends on B and B on C, loading A gets {B, C}; loading B
			// loads C again, so C gains two references.
			string[] dependencies = Instance.assetBundleManifest.GetAllDependencies(assetBundleName);
			if (dependencies.Length > 0)
			{
				// Only the first list is stored; later loads of the same bundle do not overwrite
				// it.
				if (!Instance.dependencies.ContainsKey(assetBundleName))
				{
					Instance.dependencies.Add(assetBundleName, dependencies);
				}

				for (int i = 0; i < dependencies.Length; ++i)
				{
					LoadGameObjectDependencySync(dependencies[i]);
				}
			}
		}
	}

	/// <summary>
	/// Loads each dependency in turn and waits for each one before the next, so all are finished
	/// when the caller continues.
	/// </summary>
	IEnumerator LoadDependencies(string assetBundleName)
	{
		string[] dependencies = assetBundleManifest.GetAllDependencies(assetBundleName);
		if (dependencies.Length > 0)
		{
			if (!this.dependencies.ContainsKey(assetBundleName))
				this.dependencies.Add(assetBundleName, dependencies);

			for (int i = 0; i < dependencies.Length; ++i)
				yield return StartCoroutine(LoadAssetBundle(dependencies[i]));
		}
	}

	IEnumerator LoadAssetBundle(string assetBundleName)
	{
		AssetBundleInfo assetBundleInfo;
		if (assetBundlesDict.TryGetValue(assetBundleName, out assetBundleInfo))
		{
			// The count goes up before the wait, so a reference is added even if the fetch in
			// progress fails.
			++assetBundleInfo.referencedCount;
			while (assetBundleInfo.downloading)
				yield return null;
		}
		else
		{
			assetBundleInfo = new AssetBundleInfo();
			assetBundleInfo.assetBundle = null;
			assetBundleInfo.downloading = true;
			assetBundleInfo.referencedCount = 1;
			assetBundlesDict.Add(assetBundleName, assetBundleInfo);

			var builder = new System.Text.StringBuilder();
			builder.Append(BaseAssetBundleURL);
			builder.Append(assetBundleName);

			UnityWebRequest webReq = UnityWebRequest.GetAssetBundle(builder.ToString());
			DownloadHandlerAssetBundle handler = webReq.downloadHandler as DownloadHandlerAssetBundle;
			yield return webReq.SendWebRequest();

			AssetBundle bundle = handler.assetBundle;
			// The entry is kept even when the bundle is null; later callers then see a null bundle
			// and get a null callback.
			assetBundleInfo.assetBundle = bundle;
			assetBundleInfo.downloading = false;
		}
	}

	IEnumerator LoadAssetBundle(string assetBundleName, string assetName, Type type, UnityAction<UnityEngine.Object> callback)
	{
		// The asset's own bundle is looked up only after its dependencies are in place.
		yield return StartCoroutine(LoadDependencies(assetBundleName));

		AssetBundleInfo assetBundleInfo;
		if (assetBundlesDict.TryGetValue(assetBundleName, out assetBundleInfo))
		{
			while (assetBundleInfo.downloading)
				yield return null;

			if (assetBundleInfo.assetBundle != null)
			{
				++assetBundleInfo.referencedCount;

				// Only one asset is kept per bundle entry. A later call for the same assetName gets
				// that object back; another name, as in a folder packed into one bundle, loads anew.
				if (assetBundleInfo.asset != null && string.Equals(assetBundleInfo.asset.name, assetName, StringComparison.OrdinalIgnoreCase))
				{
					if (callback != null)
						callback(assetBundleInfo.asset);
				}
				else
				{
					// LoadAsset is synchronous and returns the object itself; the yield only waits
					// one frame.
					var request = assetBundleInfo.assetBundle.LoadAsset(assetName, type);
					yield return request;

					// Texture2D and Texture map to Texture, AudioClip to Audio, and every other
					// type, ScriptableObjects included, to GameObject.
					if (type == typeof(Texture2D) || type == typeof(Texture))
						assetBundleInfo.assetType = AssetType.Texture;
					else if (type == typeof(AudioClip))
						assetBundleInfo.assetType = AssetType.Audio;
					else
						assetBundleInfo.assetType = AssetType.GameObject;

					var asset = request;
					assetBundleInfo.asset = asset;
					assetBundleInfo.downloading = false;

					if (callback != null)
						callback(asset);
				}
			}
			else
			{
				// A bundle whose fetch failed stays in the dictionary, so each later request for
				// it gets null here.
				callback(null);
			}
		}
		else
		{
			assetBundleInfo = new AssetBundleInfo();
			assetBundleInfo.assetBundle = null;
			assetBundleInfo.downloading = true;
			assetBundleInfo.referencedCount = 1;
			assetBundlesDict.Add(assetBundleName, assetBundleInfo);

			var builder = new System.Text.StringBuilder();
			builder.Append(BaseAssetBundleURL);
			builder.Append(assetBundleName);

			UnityWebRequest webReq = UnityWebRequest.GetAssetBundle(builder.ToString());
			DownloadHandlerAssetBundle handler = webReq.downloadHandler as DownloadHandlerAssetBundle;
			yield return webReq.SendWebRequest();

			// The entry holds a null bundle until the request finishes, while other callers wait
			// on downloading.
			AssetBundle bundle = handler.assetBundle;
			{
				if (bundle != null)
				{
					var request = bundle.LoadAssetAsync(assetName, type);
					yield return request;

					if (type == typeof(Texture2D) || type == typeof(Texture))
						assetBundleInfo.assetType = AssetType.Texture;
					else if (type == typeof(AudioClip))
						assetBundleInfo.assetType = AssetType.Audio;
					else
						assetBundleInfo.assetType = AssetType.GameObject;

					var asset = request.asset;

					assetBundleInfo.assetBundle = bundle;
					assetBundleInfo.asset = asset;
					assetBundleInfo.downloading = false;

					callback(asset);
				}
				else
				{
					assetBundleInfo.downloading = false;
					callback(null);
				}
			}
		}
	}

	/// <summary>
	/// Unlike LoadAssetBundle, this path never reuses a cached asset: each call loads the named
	/// asset again and overwrites the one stored on the entry.
	/// </summary>
	IEnumerator LoadAssetBundle_Async(string assetBundleName, string assetName, Type type, UnityAction<UnityEngine.Object> callback)
	{
		yield return StartCoroutine(LoadDependencies(assetBundleName));
		AssetBundleInfo assetBundleInfo;
		if (assetBundlesDict.TryGetValue(assetBundleName, out assetBundleInfo))
		{
			while (assetBundleInfo.downloading)
				yield return null;

			if (assetBundleInfo.assetBundle != null)
			{
				++assetBundleInfo.referencedCount;

				var request = assetBundleInfo.assetBundle.LoadAssetAsync(assetName, type);
				yield return request;

				if (type == typeof(Texture2D) || type == typeof(Texture))
					assetBundleInfo.assetType = AssetType.Texture;
				else if (type == typeof(AudioClip))
					assetBundleInfo.assetType = AssetType.Audio;
				else
					assetBundleInfo.assetType = AssetType.GameObject;

				var asset = request.asset;
				assetBundleInfo.asset = asset;
				assetBundleInfo.downloading = false;

				if (callback != null)
					callback(asset);
			}
			else
			{
				callback(null);
			}
		}
		else
		{
			assetBundleInfo = new AssetBundleInfo();
			assetBundleInfo.assetBundle = null;
			assetBundleInfo.downloading = true;
			assetBundleInfo.referencedCount = 1;
			assetBundlesDict.Add(assetBundleName, assetBundleInfo);

			var builder = new System.Text.StringBuilder();
			builder.Append(BaseAssetBundleURL);
			builder.Append(assetBundleName);

			UnityWebRequest webReq = UnityWebRequest.GetAssetBundle(builder.ToString());
			DownloadHandlerAssetBundle handler = webReq.downloadHandler as DownloadHandlerAssetBundle;
			yield return webReq.SendWebRequest();

			AssetBundle bundle = handler.assetBundle;
			{
				if (bundle != null)
				{
					var request = bundle.LoadAssetAsync(assetName, type);
					yield return request;

					var asset = request.asset;

					if (type == typeof(Texture2D) || type == typeof(Texture))
						assetBundleInfo.assetType = AssetType.Texture;
					else if (type == typeof(AudioClip))
						assetBundleInfo.assetType = AssetType.Audio;
					else
						assetBundleInfo.assetType = AssetType.GameObject;

					assetBundleInfo.assetBundle = bundle;
					assetBundleInfo.asset = asset;
					assetBundleInfo.downloading = false;

					callback(asset);
				}
				else
				{
					assetBundleInfo.downloading = false;
					callback(null);
				}
			}
		}
	}

	/// <summary>
	/// Takes the same folder and asset names as the load calls and converts them the same way, so
	/// "character/" and "Hero" release "character/hero.unity3d".
	/// </summary>
	public static void UnloadAssetBundles(string assetBundleName, string assetName, bool force = false, bool unloadAllLoadedObjects = false)
	{
		assetBundleName = CalculateAssetBundleName(assetBundleName, assetName);

		UnloadAssetBundleInternal(assetBundleName, force, unloadAllLoadedObjects);

		UnloadDependencies(assetBundleName, force, unloadAllLoadedObjects);
	}

	static void UnloadAssetBundleInternal(string assetBundleName, bool force, bool unloadAllLoadedObjects)
	{
		AssetBundleInfo info;
		if (Instance.assetBundlesDict.TryGetValue(assetBundleName, out info))
		{
			// When Unload returns false the entry is removed, so the next load reads the bundle
			// again.
			if (!info.Unload(force, unloadAllLoadedObjects))
				Instance.assetBundlesDict.Remove(assetBundleName);
		}
	}

	static void UnloadDependencies(string assetBundleName, bool force, bool unloadAllLoadedObjects)
	{
		string[] dependencies = null;
		// A bundle with no recorded dependency list has nothing further to release.
		if (!Instance.dependencies.TryGetValue(assetBundleName, out dependencies))
			return;

		for (int i = 0; i < dependencies.Length; ++i)
			UnloadAssetBundleInternal(dependencies[i], force, unloadAllLoadedObjects);

		AssetBundleInfo info;
		// The list is kept while the bundle entry still exists, so a later unload of it can
		// release the same dependencies again.
		if (Instance.assetBundlesDict.TryGetValue(assetBundleName, out info) == false)
			Instance.dependencies.Remove(assetBundleName);
	}

	/// <summary>
	/// Free unused asset data.
	/// </summary>
	public static void UnloadUnusedAssets()
	{
		// Frees loaded assets that nothing references any more; the returned operation is
		// discarded, so the work finishes over later frames.
		Resources.UnloadUnusedAssets();
	}

	public static void LoadAllAssetsAsync<T>(string assetBundleName, UnityAction<T[]> callback) where T : UnityEngine.Object
	{

	}

	/// <summary>
	/// A folder whose name contains any packing folder name, ignoring case, becomes one bundle for
	/// all its assets: "sound/" becomes "sound.unity3d". Other folders get one bundle per asset:
	/// "character/" with "Hero" becomes "character/hero.unity3d".
	/// </summary>
	public static string CalculateAssetBundleName(string assetBundleName, string assetName)
	{
		bool isNotLocal = false;
		foreach (var cName in packingFolderNames)
		{
			if (assetBundleName.ToLower().Contains(cName.ToLower()))
			{
				isNotLocal = true;
				break;
			}
		}
		// "soundBGM" contains "Sound", so it is switched back here to one bundle per asset:
		// "soundbgm/theme.unity3d".
		if (assetBundleName.ToLower().Contains("soundbgm")) isNotLocal = false;
		var builder = new System.Text.StringBuilder();
		if (isNotLocal)
		{
			// Drops the last character, which must be the trailing '/', so "effect/" turns into
			// "effect".
			assetBundleName = assetBundleName.Remove(assetBundleName.Length - 1);
			builder.Append(assetBundleName.ToLower());
		}
		else
		{
			builder.Append(assetBundleName.ToLower());
			builder.Append(assetName.ToLower());
		}

		builder.Append(".unity3d");
		return builder.ToString();
	}

	public static void LoadAsset<T>(string assetBundleName, string assetName, UnityAction<T> callback) where T : UnityEngine.Object
	{
		assetBundleName = CalculateAssetBundleName(assetBundleName, assetName);

		// When Instance is null nothing is loaded and the callback never runs.
		if (Instance != null)
			Instance.LoadAsset(assetBundleName, assetName, typeof(T),
				(asset) =>
				{
					// The as-cast gives null when the loaded object is not a T.
					callback(asset as T);
				}
			);
	}

	public static void LoadAssetAsync<T>(string assetBundleName, string assetName, UnityAction<T> callback) where T : UnityEngine.Object
	{
		assetBundleName = CalculateAssetBundleName(assetBundleName, assetName);

		if (Instance != null)
			Instance.LoadAssetAsync(assetBundleName, assetName, typeof(T),
					   (asset) =>
					   {
						   callback(asset as T);
					   }
			);
	}

	public static void LoadObject(string fromFile, string assetName, UnityAction<UnityEngine.Object> callback)
	{
		LoadAssetAsync<UnityEngine.Object>(fromFile, assetName, callback);
	}

	public static void LoadGameObject(string fromFile, string assetName, UnityAction<GameObject> callback)
	{
		LoadAssetAsync<GameObject>(fromFile, assetName, callback);
	}

	public static void LoadSoundBGM(string assetName, UnityAction<AudioClip> callback)
	{
		// Loads synchronously from disk, unlike LoadSound; the callback runs only when an asset
		// was found, so after a failure it is never called.
		AudioClip obj = LoadGameObjectSync<AudioClip>("soundBGM" + "/" + assetName);
		if (callback != null && obj != null)
			callback(obj);
	}

	public static void LoadSound(string assetName, UnityAction<AudioClip> callback)
	{
		// "sound/" matches a packing folder, so every clip comes from the one "sound.unity3d"
		// bundle.
		LoadAssetAsync("sound/", assetName, callback);
	}

	public static void LoadCharacter(string assetName, UnityAction<GameObject> callback)
	{
		// "character/" matches no packing folder, so each character has its own bundle.
		LoadAssetAsync("character/", assetName, callback);
	}

	public static void LoadUI(string assetName, UnityAction<GameObject> callback)
	{
		LoadAssetAsync("ui/", assetName, callback);
	}

	public static void LoadEffect(string assetName, UnityAction<GameObject> callback)
	{
		LoadAssetAsync("effect/", assetName, callback);
	}

	public static void LoadTexture(string assetName, UnityAction<Texture> callback)
	{
		// "texture/" matches a packing folder, so this reads the single "texture.unity3d" bundle
		// from disk; the callback is skipped when nothing was loaded.
		Texture obj = LoadGameObjectSync<Texture>("texture" + "/" + assetName);
		if (callback != null && obj != null)
			callback(obj);
	}

	public static void LoadTexture(string fromFile, string assetName, UnityAction<Texture> callback)
	{
		LoadAssetAsync(fromFile, assetName, callback);
	}

	public static void UnloadCharacter(string assetName, bool force)
	{
		// Objects already loaded from the bundle stay in memory because unloadAllLoadedObjects
		// keeps its default of false.
		UnloadAssetBundles("character/", assetName, force);
	}

	public static void ReAssignShader(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}

		var renders = obj.GetComponentsInChildren<Renderer>();
		foreach (var render in renders)
		{
			var mats = render.sharedMaterials;

			foreach (var mat in mats)
			{
				if (mat != null)
				{
					// Looks each shader up again by name among the shaders in the running player.
					// Changing sharedMaterials affects every renderer that shares the material.
					mat.shader = Shader.Find(mat.shader.name);
				}
			}
		}
	}

	/// <summary>
	/// Matched as lowercase substrings in CalculateAssetBundleName, and the first match ends the
	/// search, so "Map/LightMap" and "Effect_Animation" give the same result as "Map" and "Effect".
	/// </summary>
	private static string[] packingFolderNames = new string[]
	{
		"Animation",
		"Effect",
		"Effect_Animation",
		"Font",
		"Map",
		"Map/LightMap",
		"MapObject",
		"Scene",
		"Sound",
		"Texture"
	};
}

/// <summary>
/// Serializable lets Unity save these two flags and show them in the inspector when the class is
/// used as a field of a serialized object.
/// </summary>
[Serializable]
public class FadeSetting
{
	public bool _fadeIn;
	public bool _fadeOut;
}
