/*
 * Manages a UI Text on its own GameObject under the scene object named Canvas. Callers can set its
 * font, size, string, position and color, and add outlines. SetOpacity fades the text together
 * with any Outline components on the same object, so outlines stay in step with the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlCanvasTextController : MonoBehaviour {
    public Text text;

    /// <summary>
    /// Create sets the text field. Every other member reads it and fails while it is null.
    /// </summary>
    public static BlCanvasTextController Create() {
        BlCanvasTextController controller = new GameObject().AddComponent<BlCanvasTextController>();
        controller.text = controller.gameObject.AddComponent<Text> ();
        controller.gameObject.transform.SetParent (GameObject.Find ("Canvas").transform);

        return controller;
    }

    public void SetFont(Font font) {
        text.font = font;
    }

    public void SetFontSize(int fontSize) {
        text.fontSize = fontSize;
    }

    public void SetRect(Vector2 center, Vector2 size) {  
        SetPosition (center);
        SetSize (size);
    }

    public float GetOpacity() {
        return text.color.a;
    }

    /// <summary>
    /// Each Outline effect color keeps its RGB and gets the same alpha as the text. For example,
    /// opacity 0.5 halves neither color and simply sets both alphas to 0.5.
    /// </summary>
    public void SetOpacity(float opacity) {
        text.color = BlColorHelper.Create (text.color, opacity);
        Outline[] shadowList = base.gameObject.GetComponents<Outline>();
        foreach (Outline shadow in shadowList){
            shadow.effectColor = BlColorHelper.Create (shadow.effectColor, opacity);
        }
    }

    public void SetColor(float r, float g, float b, float a) {
        text.color = BlColorHelper.Create (r, g, b, a);
    }

    public void SetText(string text) {
        this.text.text = text;
    }

    public void SetPosition(Vector2 center) {
        text.rectTransform.position = center;
    }

    public Vector2 GetPosition() {
        return text.rectTransform.position;
    }

    public void SetSize(Vector2 size) {
        text.rectTransform.sizeDelta = size;
    }

    /// <summary>
    /// Each call adds another Outline component rather than replacing one, so outlines stack.
    /// </summary>
    public void AddOutline(Color outlineColr) {
        Outline outline = base.gameObject.AddComponent<Outline> ();
        outline.effectColor = outlineColr;
    }

    /// <summary>
    /// effectDistance offsets the outline from the glyphs by this vector.
    /// </summary>
    public void AddOutline(Color outlineColr, Vector2 relativePosition) {
        Outline outline = base.gameObject.AddComponent<Outline> ();
        outline.effectColor = outlineColr;
        outline.effectDistance = relativePosition;
    }

    /// <summary>
    /// Unparenting first removes the text from the canvas immediately; Destroy only finishes at the
    /// end of the frame.
    /// </summary>
    public void Release() {
        this.gameObject.transform.SetParent (null);
        Destroy (gameObject);
    }
}
