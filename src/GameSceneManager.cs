/*
 * Routes every scene change through a scene named SceneLoading. LoadScene records the active and
 * target scene names, adds the current scene to m_ListScene and loads SceneLoading, while
 * LoadAfterScene exposes the target name. UnloadResources clears cached audio, waits for
 * Resources.UnloadUnusedAssets, forces a garbage collection and then makes the same switch.
 * Instance is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GameSceneManager : MonoBehaviour
{
    public static GameSceneManager Instance = null;

    string nextSceneName = string.Empty;
    public List<Scene> m_ListScene = new List<Scene>();
    public string preSceneName { get; private set; }

    void Awake()
    {
        Instance = this;

        preSceneName = string.Empty;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public void LoadScene(string SceneName)
    {
        preSceneName = SceneManager.GetActiveScene().name;
        nextSceneName = SceneName;

        NextScene();
    }

    void NextScene()
    {
        Scene scene = SceneManager.GetActiveScene();

        // Scenes are only appended here, so the list grows by one with each transition.
        m_ListScene.Add(scene);

        SceneManager.LoadScene("SceneLoading");
    }

    public void EndScene()
    {
        UI.TerminateScene();
    }

    public string LoadAfterScene { get { return nextSceneName; } }

    public void UnloadResources()
    {
        StartCoroutine(UnloadUnusedAssets());
    }

    IEnumerator UnloadUnusedAssets()
    {
        SoundManager.Get().ClearCachedAudioClips();

        AsyncOperation op = Resources.UnloadUnusedAssets();
        while (!op.isDone)
        {
            yield return 0;
        }
        System.GC.Collect();

        // The target is still the nextSceneName stored by the last LoadScene call.
        NextScene();
    }
}
