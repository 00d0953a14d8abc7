/*
 * Reloads the string table and then the guide table, marks the intro scene as watched in save
 * data, then loads the play scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneDataAsync : MonoBehaviour {

    private IEnumerator Start()
    {
        yield return StartCoroutine(BlSingleton<StringDataTable>.Instance.Reload());
        yield return StartCoroutine(BlSingleton<GuideDataTable>.Instance.Reload());
        BlSingleton<GameSaveDataManager>.Instance.awaken.introSceneWatch = true;
        yield return SceneManager.LoadSceneAsync("ScenePlay");
    }
}
