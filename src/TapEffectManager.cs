/*
 * Keeps the pool of tap effects under the name TapEffectController.Name(). Initialize must supply
 * the prefab before the first IncreaseMemory, which registers one inactive instance as the pool's
 * original. Request then takes an effect from the pool and sets its type.
 */
using UnityEngine;

public class TapEffectManager : BlSingleton<TapEffectManager>
{
    private GameObject tapEffectPrefab;

    public void Initialize(GameObject tapEffectPrefab)
    {
        this.tapEffectPrefab = tapEffectPrefab;
    }

    /// <summary>
    /// Grows the pool by requesting and immediately returning count clones; a count of zero or less
    /// only ensures the original is registered.
    /// </summary>
    public void IncreaseMemory(int count)
    {
        GameObject originalObject = null;
        if (BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(TapEffectController.Name()) == false)
        {
            originalObject = Object.Instantiate(tapEffectPrefab);
            originalObject.name = TapEffectController.Name();

            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(originalObject, TapEffectController.Name(), true);

            originalObject.SetActive(false);
        }
        else
        {
            originalObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.GetOriginalObject(TapEffectController.Name());
        }

        for (; 0 < count; --count)
        {
            GameObject memoryObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TapEffectController.Name(), true);

            BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(memoryObject);
        }
    }

    public int CloneCount()
    {
        return BlSingleton<BlGameObjectMemoryPoolManager>.Instance.GetCloneCount(TapEffectController.Name());
    }

    public TapEffectController Request(TapEffectController.Type type)
    {
        TapEffectController tapEffectController = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(TapEffectController.Name()).GetComponent<TapEffectController>();
        tapEffectController.SetType(type);
        return tapEffectController;
    }

    public void Return(TapEffectController tapEffectController)
    {
        tapEffectController.ReturnMemory();
    }

    /// <summary>
    /// Hands every effect under this pool name back through the pool manager.
    /// </summary>
    public void Return()
    {
        BlSingleton<BlGameObjectMemoryPoolManager>.Instance.ReturnWithName(TapEffectController.Name());
    }

}
