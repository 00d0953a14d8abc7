/*
 * Fades both logos in over one second, then loads the loading scene once the second fade
 * completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScene : MonoBehaviour
{
    public Image logo1;
    public Image logo2;

    private void Start()
    {
        logo1.DOFade(1f, 1f);
        logo2.DOFade(1f, 1f).OnComplete(() =>
        {
            SceneManager.LoadScene("SceneLoading");
        });
    }
}
