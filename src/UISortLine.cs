/*
 * Spreads a set of RectTransforms evenly over a text block's height and places this object just
 * below the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISortLine : MonoBehaviour
{
    [SerializeField]
    private Text m_targetText = null;

    private float sortHeight = 0f;

    public RectTransform[] objectList;


    public void SortLine()
    {
        int objectCount = objectList.Length;

        if (objectCount > 0)
        {
            // With n objects the preferred height splits into n + 1 steps; 300 high with 2 objects
            // gives 100. Objects after the first sit one step apart below it.
            sortHeight = m_targetText.preferredHeight / (objectCount + 1);

            transform.localPosition = new Vector3(0, m_targetText.rectTransform.localPosition.y - sortHeight / 2 - 7, 0f);

            Vector3 tempPos = objectList[0].localPosition;

            for (int i = 1; i < objectCount; ++i)
            {
                tempPos.y -= sortHeight;

                objectList[i].localPosition = tempPos;
            }
        }
    }
}
