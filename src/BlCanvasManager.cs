/*
 * Singleton that caches the first Canvas found in the scene. The cache is dropped when a level
 * loads, so the next GetCanvas searches again.
 */
using UnityEngine;

public class BlCanvasManager : BlSingleton<BlCanvasManager> {
    private Canvas m_canvas = null;

    public BlCanvasManager() {
    }

    void Start() {
        this.name = "BlCanvasManager";
    }

    void OnLevelWasLoaded(int level) {
        m_canvas = null;
    }

    public Canvas GetCanvas() {
        if (m_canvas == null) {
            m_canvas = GameObject.FindObjectOfType<Canvas> ();
        }
        return m_canvas;
    }
}
