/*
 * Makes one inactive copy of a warning-animation prefab that survives scene loads, and hands that
 * shared copy to callers through Animation(), which returns null until Initialize has run.
 */
using UnityEngine;

public class BossWarningAnimationManager : BlSingleton<BossWarningAnimationManager>
{
    bool bIntialize;

    private GameObject animatinPrefab;

    GameObject warningAnimation;

    public void Initialize(GameObject animationPrefab)
    {
        // Later calls are ignored, so the prefab from the first call is the one kept.
        if (bIntialize)
            return;

        animatinPrefab = animationPrefab;
        warningAnimation = GameObject.Instantiate(animatinPrefab);
        warningAnimation.AddComponent<BlMonoBehaviourObject>();

        DontDestroyOnLoad(warningAnimation);

        warningAnimation.SetActive(false);

        bIntialize = true;
    }

    public GameObject Animation()
    {
        return warningAnimation;
    }
}
