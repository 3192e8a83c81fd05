/*
 * Keeps each level's saved progress and the localized level-list labels in static fields that are
 * shared across scenes. getLIC fills both fields, and it must run first because both start as
 * null. updateUnlock decides whether a level is unlocked by looking for required achievements in
 * other levels' save files. getLvListLang returns a tag's label in the current GlobleV.Language.
 */
using UnityEngine;

using System.Collections.Generic;
using System.IO;

public static class GlobalLevelInfo
{

    public static Dictionary<string, LevelInfoClass> saveLIC = null;
    public static List<LanguageTagClass> levelListLang = null;

    /// <summary>
    /// The index i pairs ULlevel[i], ULache[i] and reachCond[i], so all three lists must have the
    /// same length. A condition found to be met is set to true, and unmet ones are left as they
    /// are.
    /// </summary>
    public static bool updateUnlock(string name)
    {
        bool unlocked = true;
        for (int i = 0; i < saveLIC[name].reachCond.Count; i++)
        {
            string path = Application.persistentDataPath + "/" + saveLIC[name].ULlevel[i] + "_SAVE.xml";
            if (!File.Exists(path))
            {
                // If any required level has no save file yet, the method returns false at once and
                // leaves is_unlock unchanged.
                return false;
            }
            List<string> ret = DataSavingManager.readSaveAche(saveLIC[name].ULlevel[i]);
            if (ret.Contains(saveLIC[name].ULache[i]))
            {
                saveLIC[name].reachCond[i] = true;
            }
            else
            {
                unlocked = false;
            }
        }
        saveLIC[name].is_unlock = unlocked;
        Debug.Log(name + " " + unlocked);
        return unlocked;
    }

    public static string getLvListLang(string Lang)
    {
        foreach(LanguageTagClass cl in levelListLang)
        {
            if(cl.TagName == Lang)
            {
                if (GlobleV.Language == "SimChi")
                {
                    return cl.SimChi;
                }
                else if (GlobleV.Language == "TraChi")
                {
                    return cl.TraChi;
                }
                else if (GlobleV.Language == "Nip")
                {
                    return cl.Nip;
                }
                else if (GlobleV.Language == "Eng")
                {
                    return cl.Eng;
                }
            }
        }
        // Returned when no tag matches, or when the language is none of the four handled.
        return "CAN_NOT_FIND";
    }

    public static void getLIC()
    {
        saveLIC = DataSavingManager.readSaveLevellistXML();
        levelListLang = XMLReader.readLangTagXml("LEVEL_LIST");
    }
}
