/*
 * Singleton that drives the gold mine. Each frame it forwards to UIMineManager.OnUpdate, it passes
 * offline time to the same manager, and it holds the flag that the mine screen sets while open.
 * Each scene load enables it only when the active scene is "ScenePlay".
 */
using UnityEngine;
using VelmeTo;

public class UIMineFactoryManager : BlSingleton<UIMineFactoryManager>
{
    private bool m_bLayerOpened = false;
    private bool m_bEnable = true;

    public bool IsLayerOpened
    {
        get { return m_bLayerOpened; }
        set
        {
            m_bLayerOpened = value;
        }
    }

    void Start()
    {

    }

    void Update()
    {
        // When the factory is closed or the scene is not ScenePlay, the update still runs if
        // totalAwakenCount is nonzero; only a zero count makes it return.
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open == false || m_bEnable == false)
        {
            // 제네스트 어웨이크 수량이 있을때도 
            if (BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount == 0)
                return;
        }

        BlSingletonNoneObject<UIMineManager>.Instance.OnUpdate();

    }

    void OnLevelWasLoaded(int level)
    {

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ScenePlay"))
        {
            m_bEnable = true;
        }
        else
        {
            m_bEnable = false;
        }

    }

    public void OfflineTimeTerm(double deltaTime)
    {
        // Offline gold is calculated only once the factory is open; the elapsed time goes straight
        // to UIMineManager.
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open == false)
            return;

        BlSingletonNoneObject<UIMineManager>.Instance.CaculateGenerateGoldAboutOfflineTime(deltaTime);    
    }

    public void Initialize()
    {
        BlSingletonNoneObject<UIMineManager>.Instance.Initialize();
    }
}
