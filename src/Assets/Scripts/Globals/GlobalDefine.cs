/*
 * Derives, once per run, the screen scale against a 480x800 reference layout and flags the device
 * as small by screen size and good by phone model; both getters call init lazily.
 */
using UnityEngine;
using System;

public class GlobalDefine
{
    public const float STANDARD_SCREEN_WIDTH = 480f;
    public const float STANDARD_SCREEN_HEIGHT = 800f;
    /// <summary>
    /// Zero until init runs; a 960x1600 screen gives (2, 2).
    /// </summary>
    public static Vector2 screenScale;

    static bool goodPhone = false;
    static bool smallPhone = false;
    public static bool IsSmallPhone()
    {
        if (!isInit)
        {
            init();
        }
        return smallPhone;
    }

    public static bool IsGoodPhone()
    {
        if (!isInit)
        {
            init();
        }
        return goodPhone;
    }

    static bool isInit = false;
    public static void init()
    {
        if (isInit)
            return;
        Input.multiTouchEnabled = false;
        isInit = true;
        screenScale.x = Screen.width / STANDARD_SCREEN_WIDTH;
        screenScale.y = Screen.height / STANDARD_SCREEN_HEIGHT;

        // Either side below its bound marks the phone small, so 320x480 is small.
        if (Screen.height < 500 || Screen.width < 330)
        {
            smallPhone = true;
        }
        else
        {
            smallPhone = false;
        }

        string model = Platform.GetPhoneModel();
        Debug.Log("============ model" + model);
        // Every model other than these two counts as good.
        if (model.Equals("SCH-I535") || model.Equals("MT25i"))
        {
            goodPhone = false;
        }
        else
        {
            goodPhone = true;
        }

    }

}
