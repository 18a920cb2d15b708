/*
 * Scales GUI skin styles and fonts from a 1024x768 reference layout to the current screen and
 * caches the results. The static constructor builds the table mapping each style name to a font
 * spec, and computes the height and width multipliers and two shared panel rectangles.
 * GenerateStyle copies a style once per name, scales its padding and margin, loads a sized font
 * from the spec, and returns the cached copy on later calls. ResetDictionaries empties both
 * caches. The multipliers are computed once, when the class is first used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public static class GUIManager {
    private static float originalHeight = 768;
    private static float originalWidth = 1024;
    /// <summary>
    /// Fonts loaded so far, keyed by the spec string, so styles with the same spec share one Font.
    /// </summary>
    private static Dictionary<string, Font> fonts;
    /// <summary>
    /// Scaled style copies, keyed by style name.
    /// </summary>
    private static Dictionary<string, GUIStyle> styles;
    /// <summary>
    /// Reference height used as the lower bound when fonts shrink on small screens.
    /// </summary>
    private const int minHeight = 320;
    /// <summary>
    /// Maps a style name to a font spec: family, then an optional b or i for bold or italic, then
    /// point size. An empty spec leaves the style's own font.
    /// </summary>
    private static Dictionary<string, string> fontsAndStyles;
    public static float currentAspectRatioMultipler;
    public static float widthMultipler;
    public static Rect InventoryRect;
    public static Rect HoneystonesRect;

    static GUIManager()
    {
        InitializeFontsDictionary();
        fonts = new Dictionary<string, Font>();
        styles = new Dictionary<string, GUIStyle>();
        // Height drives most scaling: a 600-pixel screen gives 600/768 = 0.78125.
        currentAspectRatioMultipler = Screen.height / originalHeight;
        // A 1280-pixel-wide screen gives 1280/1024 = 1.25.
        widthMultipler = Screen.width / originalWidth;

        // Inventory panel of 700x500 reference pixels, centred horizontally and placed 60 down.
        InventoryRect =
            new Rect((Screen.width - 700 * currentAspectRatioMultipler) / 2,
            60 * currentAspectRatioMultipler,
            700 * currentAspectRatioMultipler,
            500 * currentAspectRatioMultipler);

        // Honeystones panel position and size are all scaled by the height multiplier, so unlike
        // the inventory panel it is not recentred for the screen width.
        HoneystonesRect =
            new Rect(182 * currentAspectRatioMultipler,
            145 * currentAspectRatioMultipler,
            652 * currentAspectRatioMultipler,
            378 * currentAspectRatioMultipler);
    }

    public static GUIStyle GenerateStyle(GUIStyle style)
    {
        // The cache is keyed by name only, so a later style with the same name but different
        // settings gets the first copy. Every caller shares, and can modify, the returned
        // instance.
        if (!styles.ContainsKey(style.name))
        {
            // Works on a copy so the skin's own style keeps its values.
            GUIStyle returnStyle = new GUIStyle(style);
            returnStyle.padding = new RectOffset((int) (style.padding.left*currentAspectRatioMultipler),
                                                 (int) (style.padding.right*currentAspectRatioMultipler),
                                                 (int) (style.padding.top*currentAspectRatioMultipler),
                                                 (int) (style.padding.bottom*currentAspectRatioMultipler));
            returnStyle.margin = new RectOffset((int) (style.margin.left*currentAspectRatioMultipler),
                                                (int) (style.margin.right*currentAspectRatioMultipler),
                                                (int) (style.margin.top*currentAspectRatioMultipler),
                                                (int) (style.margin.bottom*currentAspectRatioMultipler));
                      
            // Styles missing from the table, or with an empty spec, keep the font copied from the
            // skin.
            if (fontsAndStyles.ContainsKey(style.name))
            {
                if (!string.IsNullOrEmpty(fontsAndStyles[style.name]))
                {
                    if (!fonts.ContainsKey(fontsAndStyles[style.name]))
                    {
                        // diff is the extra points added after scaling on small screens.
                        int diff = 0;
                        int fontSize = 0;

                        string fontFamily = String.Empty;
                        if (fontsAndStyles[style.name].Contains("calibri")) { fontFamily = "calibri"; }
                        else if (fontsAndStyles[style.name].Contains("oldengl")) { fontFamily = "oldengl";}

                        // On screens shorter than the reference, the size is scaled and raised by
                        // 2, then kept between the unscaled size and a floor computed for a
                        // 320-pixel height. On a 480-pixel screen, 18 becomes ceil(18*0.625+2) =
                        // 14, inside the range 10 to 18 (floor: 18*320/768 + 2 = 9.5, rounded up).
                        if (Screen.height < originalHeight)
                        {
                            diff = 2;
                            // Splitting on the family plus b, the family plus i, then the bare
                            // family leaves the size as element 1: "calibrib18" and "calibri18"
                            // both give "18".
                            fontSize = Mathf.CeilToInt(Convert.ToInt32(fontsAndStyles[style.name].Split(
                                        new[] {fontFamily + "b", fontFamily + "i", fontFamily }, 
                                        StringSplitOptions.None)[1]) * currentAspectRatioMultipler + diff);

                            //'floor down'
                            if (fontSize >
                                Mathf.CeilToInt(Convert.ToInt32(fontsAndStyles[style.name].Split(
                                        new[] {fontFamily + "b", fontFamily + "i", fontFamily }, 
                                        StringSplitOptions.None)[1]))
                                )
                            {
                                fontSize =
                                    Mathf.CeilToInt(Convert.ToInt32(fontsAndStyles[style.name].Split(
                                        new[] {fontFamily + "b", fontFamily + "i", fontFamily }, 
                                        StringSplitOptions.None)[1]));
                            }
                                // too small font, not good see it
                            else if (fontSize <
                                     Mathf.CeilToInt(Convert.ToInt32(fontsAndStyles[style.name].Split(
                                         new[] { fontFamily + "b", fontFamily + "i", fontFamily }, 
                                         StringSplitOptions.None)[1])*
                                                     minHeight/originalHeight + diff)
                                )
                            {
                                fontSize =
                                    Mathf.CeilToInt(Convert.ToInt32(fontsAndStyles[style.name].Split(
                                                                       new[] { fontFamily + "b", fontFamily + "i", fontFamily }, 
                                                                       StringSplitOptions.None)[1])*
                                                    minHeight/originalHeight + diff);
                            }
                        }
                        else if (Screen.height >= originalHeight)
                        {
                            // Screens at or above the reference height use the spec size unscaled.
                            diff = 0;
                            fontSize =
                                Mathf.CeilToInt(
                                    Convert.ToInt32(
                                        fontsAndStyles[style.name].Split(new[] { fontFamily + "b", fontFamily + "i", fontFamily }, 
                                                                         StringSplitOptions.None)[1]));
                        }

                        string mod = "Normal";
                        // The character right after the family picks the style: "calibrib18"
                        // yields 'b' and Bold, while "calibri18" yields a digit and stays Normal.
                        switch (fontsAndStyles[style.name].Split(new [] { fontFamily }, StringSplitOptions.None)[1][0])
                        {
                            case 'b':
                                mod = "Bold";
                                break;
                            case 'i':
                                mod = "Italic";
                                break;
                        }
                        // Each spec is loaded once, and the size computed here is kept until
                        // ResetDictionaries.
                        fonts.Add(fontsAndStyles[style.name], ResourceManager.LoadFont(fontFamily, fontSize, mod));                 
                    }
                    returnStyle.font = fonts[fontsAndStyles[style.name]];
                }
            }
            styles.Add(style.name, returnStyle);
        }
        return styles[style.name];
    }

    public static void ResetDictionaries()
    {
        // Clearing makes the next GenerateStyle calls rebuild styles and reload fonts; the
        // multipliers and panel rectangles are not recomputed here.
        styles.Clear();
        fonts.Clear();
    }

    private static void InitializeFontsDictionary()
    {
        fontsAndStyles = new Dictionary<string, string>();
        fontsAndStyles.Add("box", "calibri14");
        fontsAndStyles.Add("button", "calibri18");
        fontsAndStyles.Add("toggle", String.Empty);
        fontsAndStyles.Add("label", "calibri18");      
        fontsAndStyles.Add("textfield", String.Empty);
        fontsAndStyles.Add("textarea", String.Empty);
        fontsAndStyles.Add("window", String.Empty);
        fontsAndStyles.Add("horizontalslider", String.Empty);
        fontsAndStyles.Add("horizontalsliderthumb", String.Empty);
        fontsAndStyles.Add("verticalslider", String.Empty);
        fontsAndStyles.Add("verticalsliderthumb", String.Empty);
        fontsAndStyles.Add("horizontalscrollbar", String.Empty);
        fontsAndStyles.Add("horizontalscrollbarthumb", String.Empty);
        fontsAndStyles.Add("horizontalscrollbarleftbutton", String.Empty);
        fontsAndStyles.Add("horizontalscrollbarrightbutton", String.Empty);
        fontsAndStyles.Add("verticalscrollbar", String.Empty);
        fontsAndStyles.Add("verticalscrollbarthumb", String.Empty);
        fontsAndStyles.Add("verticalscrollbarupbutton", String.Empty);
        fontsAndStyles.Add("verticalscrollbardownbutton", String.Empty);
        fontsAndStyles.Add("scrollview", String.Empty);
        fontsAndStyles.Add("playButton", "calibrib42");
        fontsAndStyles.Add("menuButton", "calibrib30");
        fontsAndStyles.Add("transparentBox", String.Empty);
        fontsAndStyles.Add("normalText", "calibri18");
        fontsAndStyles.Add("dialogTitle", "calibrib24");
        fontsAndStyles.Add("italicText", "calibrii18");
        fontsAndStyles.Add("dialogWindow", "calibrib18");
        fontsAndStyles.Add("inventoryWindow", String.Empty);
        fontsAndStyles.Add("questList", "calibrib18");
        fontsAndStyles.Add("boldText", "calibrib18");
        fontsAndStyles.Add("tasksActive", "calibrib18");
        fontsAndStyles.Add("tasksDone", "calibrib18");
        fontsAndStyles.Add("selectedActive", "calibri18");
        fontsAndStyles.Add("selectedDone", "calibri18");
        fontsAndStyles.Add("taskIcon", "calibrib18");
        fontsAndStyles.Add("normalQTTitle", "calibri18");
        fontsAndStyles.Add("normalQReward", "calibri18");
        fontsAndStyles.Add("questButton", "calibri18");
        fontsAndStyles.Add("invetoryItem", "calibri18");
        fontsAndStyles.Add("innerText", "calibri18");
        fontsAndStyles.Add("popup", "calibri18");
        fontsAndStyles.Add("boldLabelText", "calibrib30");
        fontsAndStyles.Add("okButton", "calibrib30");
        fontsAndStyles.Add("deleteButton", "calibri18");
        fontsAndStyles.Add("disabledButton", "calibrib30");
        fontsAndStyles.Add("textField", "calibrib30");
        fontsAndStyles.Add("smallText", "calibri18");
        fontsAndStyles.Add("honeystoneText", "calibri18");
        fontsAndStyles.Add("questListSelected", "calibrib18");
        fontsAndStyles.Add("questListCompl", "calibrib18");
        fontsAndStyles.Add("questListComplSelected", "calibrib18");
        fontsAndStyles.Add("treasureBox", "calibrib18");
        fontsAndStyles.Add("veryBoldText", "calibrib48");
        fontsAndStyles.Add("match3score", "calibri24");
        fontsAndStyles.Add("creditsText", "calibri14");
        fontsAndStyles.Add("creditsBoldText", "calibrib14");
        fontsAndStyles.Add("boldBlackText", "calibrib42");
        fontsAndStyles.Add("glowBox", "calibrib18");
    }
}
