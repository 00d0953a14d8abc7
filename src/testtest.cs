/*
 * Public methods pass false (dis) or true (en) to UpdateValid on the shared
 * BlMonoBehaviourObjectManager.
 */
using UnityEngine;

public class testtest : MonoBehaviour
{
    public void dis()
    {
        BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid(false);
    }
    public void en()
    {
        BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid(true);
    }
}
