using UnityEngine;
using System.Collections.Generic;
using System.Linq;


// Global var go here
public static class GlobleV {

    
    /// <summary>
    /// Holds the defaults used until init() loads config.xml.
    /// </summary>
    public static string LevelName = "LEVEL_HAPPARA_IND";
    public static int point;
    public static int AreaNum;
    public static string Language = "SimChi"; // Nip, SimChi, TraChi, Eng

    public static bool tut = false;

    public static bool replay = false;
    public static bool goto_ques = false;

    public static string IDcode; // used for submit reply used only

    // System Lang
    public static List<LanguageTagClass> sysLang;

    
    
    /// <summary>
    /// Puts a space between every character and trims the end. Example: "abc" becomes "a b c". An
    /// empty string gives an empty string.
    /// </summary>
    public static string Steamwave(string text)
    {
        return text.ToCharArray().ToList().
          // add whitespace
          Select(ch => ch + " ").
          //merge each ele into single string, if this is empty, starts from string empty
          Aggregate(string.Empty, (prev, next) => prev + next).
          //trim each END with whitespace
          TrimEnd();
    }

    public static void quit()
    {
        Application.Quit();
    }

    public static void setLVname(string LN)
    {
        LevelName = LN;
    }

    public static void setLang(string Lang)
    {
        GlobleV.Language = Lang;
    }

    /// <summary>
    /// Looks up the tag in sysLang and returns its text in the current Language. An unknown tag or
    /// language returns "CAN_NOT_FIND". sysLang must be loaded by init() first, or the loop throws.
    /// </summary>
    public static string getSystemLang(string Lang)
    {
        // tagName SimChi TraChi Nip Eng

        foreach(LanguageTagClass LTC in sysLang)
        {
            if(LTC.TagName == Lang)
            {
                if (Language == "SimChi")
                {
                    return LTC.SimChi;
                }
                else if(Language == "TraChi")
                {
                    return LTC.TraChi;
                }
                else if (Language == "Nip")
                {
                    return LTC.Nip;
                }
                else if (Language == "Eng")
                {
                    return LTC.Eng;
                }

            }
        }
        return "CAN_NOT_FIND";
    }

    /// <summary>
    /// Order matters here: the config must exist before it is read, and Language is set before the
    /// language tags load. int.Parse throws if Point was never a number.
    /// </summary>
    public static void init()
    {
        goto_ques = false;
        DataSavingManager.createConfigXML(); // if config is not existed
        Language = DataSavingManager.readConfigXML("lang"); // get scene language
        sysLang = XMLReader.readLangTagXml("System");
        point = int.Parse(DataSavingManager.readConfigXML("point")); // get player Point
        LevelName = DataSavingManager.readConfigXML("levelName");
        IDcode = DataSavingManager.readConfigXML("IDcode"); //for submitting/gen Id Code
    }
}
