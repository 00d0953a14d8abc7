/*
 * Drives one rising guide text. Create makes a new GameObject carrying a canvas text placed at the
 * guide's start point. Each Update moves it up at the guide's moveSpeed + accel, sets its opacity
 * from its height, raises nextTextGenetationAuthorized at 70 percent of screen height and finished
 * at the top. The guide then calls Release, which frees the canvas text and destroys the object.
 */
using UnityEngine;

public class TutorialExtensionGuideBattleTextObjectController : MonoBehaviour
{
    public BlCanvasTextController textController;
    public bool finished;
    public bool nextTextGenetationAuthorized;
    private bool released;

    public Color textColor;
    public Color outlineColor;
    public int fontSize;

    /// <summary>
    /// released stops Update during the rest of the frame, since Unity destroys the object only
    /// after the current frame.
    /// </summary>
    public void Release()
    {
        textController.Release();
        textController = null;

        Destroy(gameObject);
        released = true;
    }

    public static TutorialExtensionGuideBattleTextObjectController Create(string data)
    {
        return new GameObject().AddComponent<TutorialExtensionGuideBattleTextObjectController>().Initialize(data, BlSingleton<TutorialExtensionGuideBattle>.Instance.textMoveBeginPosition);
    }

    /// <summary>
    /// centerPosition is overwritten with the guide's start point. The font scales with screen
    /// width: at 1080 pixels it is 1080 / 26 * 2.4 = 99.7, truncated to 99, and the text box is 80
    /// percent of the screen width by four font sizes tall.
    /// </summary>
    private TutorialExtensionGuideBattleTextObjectController Initialize(string data, Vector2 centerPosition)
    {
        textController = BlCanvasTextController.Create();
        textController.SetFont(BlSingleton<TutorialManager>.Instance.resources.fontForTutorial);
        textController.text.alignment = TextAnchor.MiddleCenter;
        fontSize = (int)(Screen.width / 26f * 2.4f);

        TutorialExtensionGuideBattle tutorialExtensionGuideBattle = BlSingleton<TutorialExtensionGuideBattle>.Instance;
        textColor = tutorialExtensionGuideBattle.textColor;
        outlineColor = tutorialExtensionGuideBattle.outlineColor;
        centerPosition = tutorialExtensionGuideBattle.textMoveBeginPosition;

        textController.SetText(data);
        textController.SetFontSize(fontSize);
        textController.SetRect(centerPosition, BlVector2Helper.Create(Screen.width * 0.8f, fontSize * 4f));
        textController.SetColor(textColor.r, textColor.g, textColor.b, textColor.a);
        textController.AddOutline(outlineColor, BlVector2Helper.Create(0f, 0f));

        return this;
    }

    /// <summary>
    /// Opacity ramps up over the first 30 percent of the path from the start point to 80 percent of
    /// screen height and ramps down past the 60 percent mark. With a start at 300 on a 1000-pixel
    /// screen, the path ends at 800 and length is 500, so alpha reaches 1 at 450 and falls from
    /// 600; at 375 it is 1 - 75 / 150 = 0.5.
    /// </summary>
    private void Update()
    {
        if (released == true)
        {
            return;
        }

        if (finished == true)
        {
            return;
        }

        textController.SetFontSize(fontSize);
        textController.SetPosition(textController.GetPosition().MoveY((BlSingleton<TutorialExtensionGuideBattle>.Instance.moveSpeed + BlSingleton<TutorialExtensionGuideBattle>.Instance.accel) * BlMonoBehaviourObjectManager.deltaTime));

        float beginPositionY = BlSingleton<TutorialExtensionGuideBattle>.Instance.textMoveBeginPosition.y;
        float endPositionY = Screen.height * 0.8f;
        float length = endPositionY - beginPositionY;

        float currentPositionY = textController.GetPosition().y;
        float textAlpha = 1f;

        float beginIncreaseAlphaPositionY = beginPositionY + length * BlSingleton<TutorialExtensionGuideBattle>.Instance.startIncreaseAlpha;
        float beginDecreaseAlphaPositionY = beginPositionY + length * BlSingleton<TutorialExtensionGuideBattle>.Instance.startDecreaseAlpha;

        if(currentPositionY <= beginIncreaseAlphaPositionY)
        {
            textAlpha = 1f - (beginIncreaseAlphaPositionY - currentPositionY) / (beginIncreaseAlphaPositionY - beginPositionY);
        }

        if (currentPositionY >= beginDecreaseAlphaPositionY)
        {
            textAlpha = (endPositionY - currentPositionY) / (endPositionY - beginDecreaseAlphaPositionY);
        }

        textController.SetOpacity(textAlpha);

        if (textController.GetPosition().y >= Screen.height * 0.7f)
        {
            nextTextGenetationAuthorized = true;
        }
        if (textController.GetPosition().y >= Screen.height)
        {
            finished = true;
        }
    }
}
