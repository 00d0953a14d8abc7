/*
 * An animated finger sprite that guides the player. Create builds a canvas image sized to the
 * screen, rotated and placed in sibling order. Each Update slides the sprite along its pointing
 * direction and fades it over a one-second loop. UpdatePosition moves the loop's starting point,
 * and Release frees the image and destroys the object.
 */
using UnityEngine;

public class TutorialExtensionGuideFingerController : MonoBehaviour
{
    private BlCanvasImageController imageController;
    private Vector2 originalPosition;
    private float rotationAngle;
    private float playTime;
    private bool released;

    public static Vector2 SpriteSize ()
    {
        float targetWidth = 640.0f;
        // Scales the sprite's pixel size by 0.6 and by screen width over 640. On a 1280-pixel-wide
        // screen that is 1.2 times the pixel size.
        return BlSingleton<TutorialManager>.Instance.resources.spriteFinger.SizePixel () * 0.6f * Screen.width / targetWidth;
    }

    public static TutorialExtensionGuideFingerController Create (Vector2 center, float rotationAngle, int siblingOrderInCanvas)
    {
        TutorialExtensionGuideFingerController p = new GameObject().AddComponent<TutorialExtensionGuideFingerController>();

        p.imageController = BlCanvasImageController.Create ();
        p.imageController.image.sprite = BlSingleton<TutorialManager>.Instance.resources.spriteFinger;
        p.imageController.SetRect (center, SpriteSize());
        p.imageController.image.transform.Rotate (BlVector3Helper.Create (0.0f, 0.0f, rotationAngle));
        p.imageController.image.transform.SetSiblingIndex (siblingOrderInCanvas);

        p.originalPosition = center;
        p.rotationAngle = rotationAngle;
        p.playTime = 0.0f;
        p.imageController.BlockUserInput (false);
        p.imageController.InteractUserInput (false);

        return p;
    }

    void Start ()
    {
    }

    void Update()
    {
        if (this.released)
        {
            return;
        }

        // Moves 30 units per second of loop time along the rotated direction. After 0.5 s the
        // finger is 15 units from its start.
        Vector2 direction = BlMath.DirectionVector (this.rotationAngle - 90.0f);
        imageController.image.transform.position = originalPosition + direction * 30.0f * this.playTime;
        // The value passed rises from 0.5 toward 1.5 during each loop.
        this.imageController.SetOpacity (0.5f + this.playTime);
        
        playTime += BlMonoBehaviourObjectManager.deltaTime;
        if (playTime > 1.0f)
        {
            playTime = 0.0f;
        }
    }

    public void Release ()
    {
        imageController.Release ();
        imageController = null;
        Destroy (this.gameObject);
        // Makes Update return early if it runs again before the deferred Destroy finishes, since
        // imageController is already null.
        this.released = true;
    }
    
    public void UpdatePosition (Vector2 center)
    {
        this.originalPosition = center;
    }
}
