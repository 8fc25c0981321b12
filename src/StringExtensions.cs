/*
 * Adds a string extension that looks the string up as a localization key.
 */
using UnityEngine;
using SmartLocalization;

public static class StringExtensions
{
    public static string Localize(this string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }
}
