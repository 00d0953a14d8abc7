using UnityEngine;

public class TZSceneHelper
{
    private static ScenePlayManager m_scenePlayManager = null; // 전투씬 매니져.

    /**
     * 메서드 : Scene 인스턴스 반환.
     * 반환 : ScenePlayManager.
     */
    public static ScenePlayManager Scene()
    {
        // The manager is cached on first success; outside "ScenePlay" this returns null and a
        // later call retries the lookup.
        if (null == m_scenePlayManager) {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ScenePlay")) {
                // Assumes the object tagged "Scene" exists and carries a ScenePlayManager.
                m_scenePlayManager = GameObject.FindGameObjectWithTag("Scene").GetComponent<ScenePlayManager>();
            }
        }
        return m_scenePlayManager;
    }
    /**
     * Scene 객체 찾아 반환.
     * @return Scene 객체
     */
    public static GameObject SceneObject()
    {
        return SceneObject("Scene");
    }

    /**
     * SceneTag에 해당하는 Scene 객체 찾아 반환.
     * @param sceneTag 태그
     * @return Scene 객체
     */
    public static GameObject SceneObject(string sceneTag)
    {
        return GameObject.FindGameObjectWithTag(sceneTag);
    }

}
