/*
 * Loads the sprite for the current language when the component is enabled and assigns it to the
 * Image, resized to native size, and to any SpriteRenderer on the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocalizeImage : MonoBehaviour
{
    public string imgPath;

    static Dictionary<string, string> langMap = null;
    public static Dictionary<string, string> LanguageMap
    {
        get
        {
            if (null == langMap) {
                langMap = new Dictionary<string, string>();
                langMap.Add("English", "en");
                langMap.Add("ChineseSimplified", "cn_s");
                langMap.Add("ChineseTraditional", "cn_t");
            }
            return langMap;
        }
    }

    public static string GetCurLanguage()
    {
        // An empty preference defers to the device language; unmapped names resolve to English.
        string curLang = PlayerPrefs.GetString("language");
        if (curLang.Length == 0) {
            curLang = BlDeviceInfo.GetSystemLanguage();
        }
        if (false == LanguageMap.ContainsKey(curLang)) {
            curLang = "English";
        }
        return curLang;
    }

    public void Awake()
    {

    }
    public void OnEnable()
    {
        Image img = this.GetComponent<Image>();
        SpriteRenderer rd = this.GetComponent<SpriteRenderer>();
        if (img != null || rd!=null) {
            
            string curLang = GetCurLanguage();
            // Example: imgPath "title" with ChineseTraditional loads Scene/LocalizeImg/title_cn_t;
            // if no such sprite exists the current sprite is kept.
            string imgPath2 = "Scene/LocalizeImg/" + imgPath + "_" + LanguageMap[curLang];
            var spr = Resources.Load<Sprite>(imgPath2);
            if (spr != null) {
                if (img != null) {
                    img.sprite = spr;
                    img.SetNativeSize();
                }
                if (rd != null) {
                    rd.sprite = spr;
                }
            }
        }
    }
}
