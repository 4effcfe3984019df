/*
 * On start, initialises analytics, loads player data, sets the loading flag and then switches to
 * the scene at build index 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSystem : MonoBehaviour
{
    private void Start()
    {
        AnalyticsManager.InitAnalytics();
        Singleton<PlayerDataSystem>.Instance.LoadData();
        PlayerPrefsManager.IsLoading = true;
        SceneManager.LoadScene(2);
    }
}
