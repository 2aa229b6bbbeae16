using UnityEngine;
using ExtensionMethod;

/// <summary>
/// What the levels share: the saved level string, the model's sprites carried to a later level,
/// and the automatic layout of panel 3's prop buttons.
/// </summary>
public static class CommonManager
{
    public static Sprite[] dress = new Sprite[10];
    public static GameObject[] Btns;
    public static float parentStartY;
    public static GameObject panel3, resize;
    const float gap = 0.2f;

    /// <summary>
    /// Opens level n: char n of the string saved under levelMode becomes '1'. A level can finish
    /// before the level select has saved anything, so an empty string starts as its first seed.
    /// </summary>
    public static void UpdateLevels(string levelMode, int n)
    {
        string levels = PlayerPrefs.GetString(levelMode);
        if (levels == string.Empty)
        {
            levels = "100000";
        }
        char[] chars = levels.PadRight(n + 1, '0').ToCharArray();
        chars[n] = '1';
        PlayerPrefs.SetString(levelMode, new string(chars));
    }

    public static void SetSpriteG(GameObject btn, Sprite spr, GameObject panel, GameObject parent, GameObject[] btns)
    {
        btn.SetSprite(spr, 100, true);
        Btns = btns;
    }

    public static void SetSprite(GameObject btn, Sprite spr, int size)
    {
        btn.SetSprite(spr, size, true);
    }

    /// <summary>Stacks the shown buttons in a column centred on the parent, gap apart.</summary>
    public static void checkHeight()
    {
        float height = -gap;
        foreach (GameObject btn in Btns)
        {
            if (btn.activeSelf)
                height += btn.GetComponent<RectTransform>().sizeDelta.y + gap;
        }
        float top = height / 2;
        foreach (GameObject btn in Btns)
        {
            if (!btn.activeSelf)
                continue;
            RectTransform rt = btn.GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(0, top - rt.sizeDelta.y / 2);
            top -= rt.sizeDelta.y + gap;
        }
        resize.SetLocalPosition(0, parentStartY, 0);
    }
}
