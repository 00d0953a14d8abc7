/*
 * Puts a UI Image on its own GameObject under the scene object named Canvas and lets callers tint
 * it, fade it, place it in screen pixels, mirror it and toggle its input through
 * BlUnityUIObjectHelper. Create has to be used first, because it is the only place the image
 * property is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlCanvasImageController : MonoBehaviour {
    private Image _image;
    public Image image { 
        get {
            return _image;
        }
        private set {
            _image = value;
        }
    }

    /// <summary>
    /// GameObject.Find returns null when no active object is named Canvas, and the SetParent call
    /// then throws.
    /// </summary>
    public static BlCanvasImageController Create() {
        BlCanvasImageController controller = new GameObject().AddComponent<BlCanvasImageController>();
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
    /// Keeps the current RGB and replaces only the alpha.
    /// </summary>
    public void SetOpacity(float opacity) {
        image.color = BlColorHelper.Create (image.color, opacity);
    }

    public float GetOpacity() {
        return image.color.a;
    }

    /// <summary>
    /// Centers the image at full-screen size; on a 1920x1080 screen the center is (960, 540) and
    /// the size is 1920 by 1080.
    /// </summary>
    public void SetRectScreen() {
        SetRect (BlVector2Helper.Create (Screen.width / 2f, Screen.height / 2f), BlVector2Helper.Create (Screen.width, Screen.height));
    }

    public void SetRect(Vector2 center, Vector2 size) {  
        image.rectTransform.position = center;
        image.rectTransform.sizeDelta = size;
    }

    /// <summary>
    /// Negating the x scale mirrors the image, and a second call restores it.
    /// </summary>
    public void FlipHorizontal() {
        image.transform.localScale = BlVector2Helper.Create(image.transform.localScale.x * -1, image.transform.localScale.y);
    }

    public void FlipVertical() {
        image.transform.localScale = BlVector2Helper.Create (image.transform.localScale.x, image.transform.localScale.y * -1);
    }

    public void InteractUserInput(bool interactable) {
        BlUnityUIObjectHelper.InteractUserInput (gameObject, interactable);
    }

    public void BlockUserInput(bool blockUserInput) {
        BlUnityUIObjectHelper.BlockUserInput (gameObject, blockUserInput);
    }

    /// <summary>
    /// Detaches from the canvas right away; Destroy itself takes effect at the end of the frame.
    /// </summary>
    public void Release() {
        this.gameObject.transform.SetParent (null);
        Destroy (gameObject);
    }
}
