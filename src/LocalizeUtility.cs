/*
 * Treats a named field's value on every list item as a message ID and overwrites that field with
 * the text the parameter manager returns for it.
 */
using System.Collections.Generic;
using System.Reflection;

public class LocalizeUtility {
    /// <summary>
    /// パラメータが文本ID場合、文本を取得して、テーブルは置き換える。
    /// </summary>
    public static void LocalizationByParam<T>(ref List<T> list, string name)
        where T : class, new() {
        ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
        System.Type type = typeof(T);
        // GetField by name alone finds only public fields, and the field must accept a string.
        FieldInfo fieldInfo = type.GetField(name);

        foreach (var parm in list) {
            object value = fieldInfo.GetValue(parm);
            string localizeText = parameterManager.GetMessage(value.ToString(), new object[0]);
            fieldInfo.SetValue(parm, localizeText);
        }
    }
}
