/*
 * Converts between language display names and integer codes 1 to 3, with mirrored switches so each
 * known name round-trips through its code.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageUtility {
    private static Dictionary<string, int> languages;

    public static int ConvertLanguageToValue(string value) {
        switch (value) {
            case "日本語":
                return 1;
            case "English":
                return 2;
            case "中文简体字":
                return 3;
            default:
                // Any unrecognized name, including null, maps to 0.
                return 0;
        }
    }

    public static string ConvertValueToLanguage(int number) {
        switch (number) {
            case 1:
                return "日本語";
            case 2:
                return "English";
            case 3:
                return "中文简体字";
            default:
                // 0 and other unmatched numbers yield a prompt string, which
                // ConvertLanguageToValue maps back to 0.
                return "選択して下さい";
        }
    }
}
