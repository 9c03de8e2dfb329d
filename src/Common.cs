/*
 * Holds a lazily created shared object whose private constructor runs the store setup once. It
 * also answers whether the device's default language is Chinese.
 */
using System;
using UnityEngine;

public class Common
{
    private static Common commonInstance;
    private Common()
    {
        Init_Store();
    }
    public static Common instance
    {
        get
        {
            if (commonInstance == null)
            {
                commonInstance = new Common();
            }
            return commonInstance;
        }
    }
    public int isChineseLanguge()
    {
        string DisplayLanguage;
        // Reads the default locale's language name rendered in US English, so the comparison with
        // the English word works whatever language the device shows. These Java calls work only on
        // the Android player.
        AndroidJavaClass jc = new AndroidJavaClass("java/util/Locale");
        AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getDefault");
        AndroidJavaObject aje = jc.GetStatic<AndroidJavaObject>("US");
        DisplayLanguage = jo.Call<String>("getDisplayLanguage", aje);
        if (DisplayLanguage.Equals("Chinese"))
        {
            return 1;

        }
        return 0;
    }
    void Init_Store()
    {
      
    }
}
