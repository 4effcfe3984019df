/*
 * Looks up translated strings by numeric ID from a singleton table of LocalizationData rows, each
 * holding one column per language, and turns every "[r]" marker into a newline. LocalizationText
 * picks the column from PlayerPrefsManager.NowLanguage, while each TextXX method always reads one
 * fixed column. The table also keeps a list of registered TextLocalization objects so that
 * SetAllTextLocalization can re-apply text to all of them at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class LocalizationTable : SingletonTable<LocalizationTable, LocalizationData>
{
    List<TextLocalization> ListTextLocalization = new List<TextLocalization>();

    public string LocalizationText(int id)
    {
        // An unknown ID yields an empty string in every lookup here instead of reaching the
        // dictionary indexer.
        if (!TableData.ContainsKey(id))
            return string.Empty;
        switch (PlayerPrefsManager.NowLanguage)
        {
            case Language.EN:
                return TableData[id].EN.Replace("[r]", "\n");
            case Language.ZH_TW:
                return TableData[id].ZH_TW.Replace("[r]", "\n");
            case Language.ZH_CH:
                return TableData[id].ZH_CH.Replace("[r]", "\n");
            case Language.JP:
                return TableData[id].JP.Replace("[r]", "\n");
            case Language.RU:
                return TableData[id].RU.Replace("[r]", "\n");
        }
        // Any Language value not matched above falls back to the English column.
        return TableData[id].EN.Replace("[r]", "\n");
    }

    public string TextEN(int id)
    {
        if (!TableData.ContainsKey(id))
            return string.Empty;
        return TableData[id].EN.Replace("[r]", "\n");
    }
    public string TextZH_TW(int id)
    {
        if (!TableData.ContainsKey(id))
            return string.Empty;
        return TableData[id].ZH_TW.Replace("[r]", "\n");
    }
    public string TextZH_CH(int id)
    {
        if (!TableData.ContainsKey(id))
            return string.Empty;
        return TableData[id].ZH_CH.Replace("[r]", "\n");
    }
    public string TextJP(int id)
    {
        if (!TableData.ContainsKey(id))
            return string.Empty;
        return TableData[id].JP.Replace("[r]", "\n");
    }
    public string TextRU(int id)
    {
        if (!TableData.ContainsKey(id))
            return string.Empty;
        return TableData[id].RU.Replace("[r]", "\n");
    }

    public void AddTextLocalization(TextLocalization textLocalization)
    {
        // Registrations are only ever added; a duplicate is kept and gets refreshed twice.
        ListTextLocalization.Add(textLocalization);
    }

    public void SetAllTextLocalization()
    {
        for (int i = 0; i < ListTextLocalization.Count; i++)
        {
            // Null entries are skipped rather than removed from the list.
            if (ListTextLocalization[i] != null)
                ListTextLocalization[i].SetLocalization();
        }
    }

}

public class LocalizationData
{
    public int ID;
    public string EN;
    public string ZH_TW;
    public string ZH_CH;
    public string JP;
    public string RU;
}
