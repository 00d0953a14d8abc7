/*
 * Puts a UI Image on a new GameObject, which Create parents under the scene object named Canvas.
 * The other members tint the image, fade it, place it in screen pixels and destroy it. Create must
 * run first, because it is the only place the image property is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlCanvasPainterController : MonoBehaviour {
    private Image _image;
    public Image image { 
        get {
            return _image;
        }
        private set {
            _image = value;
        }
    }

    public static BlCanvasPainterController Create() {
        BlCanvasPainterController controller = new GameObject().AddComponent<BlCanvasPainterController>();
        controller.image = controller.gameObject.AddComponent<Image> ();
        controller.gameObject.transform.SetParent (GameObject.Find ("Canvas").transform);

        return controller;
    }

    public void SetColor(Color color) {
        image.color = color;
    }

    public void SetColor(float r, float g, float b, float a) {
        image.color = BlColorHelper.Create (r, g, b, a);
    }

    /// <summary>
    /// Only the alpha changes; the RGB stays as it was.
    /// </summary>
    public void SetOpacity(float opacity) {
        image.color = BlColorHelper.Create (image.color, opacity);
    }

    /// <summary>
    /// Fills the screen; a 1280x720 screen gives center (640, 360) and size 1280 by 720.
    /// </summary>
    public void SetRectScreen() {
        SetRect (BlVector2Helper.Create (Screen.width / 2f, Screen.height / 2f), BlVector2Helper.Create (Screen.width, Screen.height));
    }

    public void SetRect(Vector2 center, Vector2 size) {  
        image.rectTransform.position = center;
        image.rectTransform.sizeDelta = size;
    }

    /// <summary>
    /// Detaching first takes the object out of the canvas at once, before Destroy completes at the
    /// end of the frame.
    /// </summary>
    public void Release() {
        this.gameObject.transform.SetParent (null);
        Destroy (gameObject);
    }
}
