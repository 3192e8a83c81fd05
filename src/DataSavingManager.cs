using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class DataSavingManager : MonoBehaviour {

    static WWW getWWW(string source, string filename)
    {
        string uri;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (source == "DB")
            {
                uri = Application.streamingAssetsPath + "/" + filename;
            }
            else
            {
                uri = "file:///" + Application.persistentDataPath + "/" + filename;
            }
            Debug.Log(uri);
        }
        else
        {   
            if (source == "DB")
            {
                uri = "file://" + Application.streamingAssetsPath + "/" + filename;
            }
            else
            {
                uri = "file:///" + Application.persistentDataPath + "/" + filename;
            }
            Debug.Log(uri);
        }

        WWW www = new WWW(uri);
        // Busy-waits on the calling thread until the load finishes, so every caller gets a
        // complete result and can read text at once; this blocks the frame for the whole load.
        while (!www.isDone)
        {
        }
        return www;
    }

    /// <summary>
    /// Creates "&lt;level&gt;_SAVE.xml" only when it is absent, so an existing save is never
    /// overwritten. The starting SaveElment list is taken from NewCoreEngine.SavingEle on this same
    /// GameObject.
    /// </summary>
    public void createSaveXML(string levelName)
    {
        string filePath = Application.persistentDataPath + "/" + levelName + "_SAVE.xml";
        Debug.Log(filePath);
        // build Xml stream, no save info at the start
        if (!File.Exists(filePath)) // if not yet have save file,create one
        {
            XmlDocument xmlDoc = new XmlDocument(); // new an empty xml file
            XmlElement rootEle = xmlDoc.CreateElement("Level"); // create Root element

            List<string> SavingEle = this.gameObject.GetComponent<NewCoreEngine>().SavingEle; // read level name eles

            //give attribute to each ele
            foreach (string eleName in SavingEle)
            {
                // The tag is spelled "SaveElment"; readSaveXml matches this exact spelling, so
                // both must change together.
                XmlElement gameEle = xmlDoc.CreateElement("SaveElment");
                gameEle.SetAttribute("name", eleName);
                rootEle.AppendChild(gameEle);
            }

            xmlDoc.AppendChild(rootEle);
            xmlDoc.Save(filePath);

            Debug.Log("createLevelXml OK!");
        }

    }
    //save for new dish in the end of SAVE file

    public void saveNew(string levelName, string eleName)
    {
        //load save xml, use Www(another thread) in one method
        WWW oriXml = getWWW("HOST", levelName + "_SAVE.xml");

        //get and set ele and its attributes from url text
        XmlDocument ModXml = new XmlDocument();
        ModXml.LoadXml(oriXml.text); // load original xml

        
        XmlNode RootNode = ModXml.SelectSingleNode("Level");

        // append specify node to ori xml
        XmlElement newSaveEle = ModXml.CreateElement("SaveElment");
        newSaveEle.SetAttribute("name", eleName);
        RootNode.AppendChild(newSaveEle);

        //save new Xml out to same path
        ModXml.Save(Application.persistentDataPath + "/" + levelName + "_SAVE.xml");
    }


    /// <summary>
    /// Same as saveNew but writes a SaveFormula entry; readSaveXml matches its name against
    /// FormulaClass.hint, not the formula output.
    /// </summary>
    public void saveNewForm(string levelName, string eleName)
    {
        //load save xml, use Www(another thread) in one method
        WWW oriXml = getWWW("HOST", levelName + "_SAVE.xml");

        //get and set ele and its attributes from url text
        XmlDocument ModXml = new XmlDocument();
        ModXml.LoadXml(oriXml.text); // load original xml


        XmlNode RootNode = ModXml.SelectSingleNode("Level");

        // append specify node to ori xml
        XmlElement newSaveEle = ModXml.CreateElement("SaveFormula");
        newSaveEle.SetAttribute("name", eleName);
        RootNode.AppendChild(newSaveEle);

        //save new Xml out to same path
        ModXml.Save(Application.persistentDataPath + "/" + levelName + "_SAVE.xml");
    }

    /// <summary>
    /// Records a cleared achievement under the clear_Aches section, creating that section the first
    /// time. If several clear_Aches sections exist, the name is added to each. Duplicates are not
    /// checked.
    /// </summary>
    public void saveClearAche(string levelName, string acheName)
    {
        //load save xml, use Www(another thread) in one method
        WWW oriXml = getWWW("HOST", levelName + "_SAVE.xml");

        //get and set ele and its attributes from url text
        XmlDocument ModXml = new XmlDocument();
        ModXml.LoadXml(oriXml.text); // load original xml


        XmlNode RootNode = ModXml.SelectSingleNode("Level");

        bool found = false;
        // append specify node to ori xml
        foreach (XmlElement child in RootNode.ChildNodes)
        {
            if (child.Name == "clear_Aches")
            {
                //find
                found = true;
                //appdenn a specific ache under clear_Aches section
                XmlElement newSaveAche = ModXml.CreateElement("SaveAche");
                newSaveAche.InnerText = acheName; 
                child.AppendChild(newSaveAche);
            }
        }

        if (!found)
        {
            // clear_Aches section not exist, create a clear_Aches section
            XmlElement newClearAche = ModXml.CreateElement("clear_Aches"); // create clear_Aches element
            XmlElement newSaveAche = ModXml.CreateElement("SaveAche"); //  create new ache element
            newSaveAche.InnerText = acheName; // assign ache name to the inner text
            newClearAche.AppendChild(newSaveAche); // put into cleaer_Ache section
            RootNode.AppendChild(newClearAche); // put into Root

        }

        //save new Xml out to same path
        ModXml.Save(Application.persistentDataPath + "/" + levelName + "_SAVE.xml");
    }

    /// <summary>
    /// Returns true if any SaveAche under any clear_Aches section has exactly this inner text; the
    /// match is case-sensitive.
    /// </summary>
    public bool findClearAche(string levelName, string acheName)
    {
        //load save xml, use Www(another thread) in one method
        WWW oriXml = getWWW("HOST", levelName + "_SAVE.xml");

        //get and set ele and its attributes from url text
        XmlDocument ModXml = new XmlDocument();
        ModXml.LoadXml(oriXml.text); // load original xml


        XmlNode RootNode = ModXml.SelectSingleNode("Level");

        foreach (XmlElement child in RootNode.ChildNodes)
        {
            if (child.Name == "clear_Aches")
            {
                //find
                foreach (XmlElement ache in child.ChildNodes)
                {
                    if (ache.InnerText == acheName)
                    {
                        //there is that ache
                        return true;
                    }
                }
            }
        }
        //not find
        return false;
    }

    /// <summary>
    /// Collects the names of all cleared achievements in file order, including duplicates; gives an
    /// empty list when no clear_Aches section exists.
    /// </summary>
    public static List<string> readSaveAche(string LevelName)
    {
        //load save xml, use Www(another thread) in one method
        WWW oriXml = getWWW("HOST", LevelName + "_SAVE.xml");

        //get and set ele and its attributes from url text
        XmlDocument ModXml = new XmlDocument();
        ModXml.LoadXml(oriXml.text); // load original xml


        XmlNode RootNode = ModXml.SelectSingleNode("Level");
        XmlNodeList RootNodes = RootNode.ChildNodes;

        List<string> actEleList = new List<string>();

        foreach(XmlElement child in RootNodes)
        {
            if(child.Name == "clear_Aches")
            {
                foreach (XmlElement ache in child.ChildNodes)
                {
                    actEleList.Add(ache.InnerText);
                }
            }
        }

        return actEleList;
    }

    /// <summary>
    /// Returns the saved element names and, as a side effect, marks NewCoreEngine.Forms entries as
    /// gotten when their hint appears in a SaveFormula. It only ever sets is_gotten to true and
    /// never clears it.
    /// </summary>
    public ArrayList readSaveXml(string LevelName)
    {
        WWW oriXml = getWWW("HOST", LevelName + "_SAVE.xml");
        ArrayList list = new ArrayList();

        XmlDocument ModXml = new XmlDocument();
        ModXml.LoadXml(oriXml.text); // load original xml

        XmlNode RootNode = ModXml.SelectSingleNode("Level");
        XmlNodeList RootNodes = RootNode.ChildNodes;

        List<string> improGain = new List<string>();
        foreach (XmlElement child in RootNodes)
        {
            if(child.Name == "SaveElment")
            {
                string eleValue = child.GetAttribute("name"); // get attribute of element : Water
                list.Add(eleValue);
            }
            else if(child.Name == "SaveFormula")
            {
                improGain.Add(child.GetAttribute("name"));
            }
        }

        List<FormulaClass> getFormulas = this.gameObject.GetComponent<NewCoreEngine>().Forms;

        foreach(FormulaClass currFo in getFormulas)
        {
            if (improGain.Contains(currFo.hint))
            {
                currFo.is_gotten = true; // improve become gotten brfore initiate
            }
        }

        return list;
    }

    /// <summary>
    /// Writes the InputField text as an element into the fixed save "GAY".
    /// </summary>
    public void save_click()
    {
        // test save
        string inputName = GameObject.Find("InputField").GetComponent<InputField>().text;

        
        //get current scene name
        saveNew("GAY", inputName);
    }
    /// <summary>
    /// Fills the Dropdown with the element names read from the fixed save "GAY", replacing the
    /// options it had before.
    /// </summary>
    public void load_click()
    {
        ArrayList savedEles = readSaveXml("GAY");
        List<string> act = new List<string>();

        foreach(string str in savedEles)
        {
            act.Add(str);
        }

        GameObject.Find("Dropdown").GetComponent<Dropdown>().ClearOptions();
        GameObject.Find("Dropdown").GetComponent<Dropdown>().AddOptions(act);

    }


    //-----------------------
    //config xml part

    public static void createConfigXML()
    {
        // Creates config.xml once with defaults: language SimChi, 0 points, CurrLevel "0", and a
        // new GUID as the player ID. A later call never replaces that ID.
        string filePath = Application.persistentDataPath + "/" + "config.xml";
        Debug.Log(filePath);
        // build Xml stream, no save info at the start
        if (!File.Exists(filePath)) // if not yet have save file,create one
        {
            XmlDocument xmlDoc = new XmlDocument(); // new an empty xml file
            XmlElement rootEle = xmlDoc.CreateElement("Config"); // create Root element

            // language ele
            XmlElement langEle = xmlDoc.CreateElement("Language");
            langEle.SetAttribute("lang", "SimChi");
            rootEle.AppendChild(langEle);

            //point ele
            langEle = xmlDoc.CreateElement("Point");
            langEle.InnerText = "0";
            rootEle.AppendChild(langEle);

            //curr level
            langEle = xmlDoc.CreateElement("CurrLevel");
            langEle.InnerText = "0";
            rootEle.AppendChild(langEle);

            langEle = xmlDoc.CreateElement("IDcode");
            langEle.InnerText = System.Guid.NewGuid().ToString();
            rootEle.AppendChild(langEle);

            //set up done
            xmlDoc.AppendChild(rootEle);
            xmlDoc.Save(filePath);

            Debug.Log("createLevelXml OK!");
        }
    }

    /// <summary>
    /// Writes the given language together with the current GlobleV.point and GlobleV.LevelName, so
    /// those globals must be current before the call.
    /// </summary>
    public static void saveConfigXML(string lang)
    {
        //load config xml, use Www(another thread) in one method
        string path = Application.persistentDataPath + "/" + "config.xml";
        WWW oriXml = getWWW("HOST", "config.xml");

        //get and set ele and its attributes from url text
        XmlDocument ModXml = new XmlDocument();
        ModXml.LoadXml(oriXml.text); // load original xml


        XmlNode RootNode = ModXml.SelectSingleNode("Config");

        XmlNodeList RootNodes = RootNode.ChildNodes;
        foreach(XmlElement child in RootNodes)
        {
            if (child.Name == "Language")
            {
                child.SetAttribute("lang", lang);
            }
            if (child.Name == "Point")
            {
                child.InnerText = GlobleV.point.ToString();
            }
            if (child.Name == "CurrLevel")
            {
                child.InnerText = GlobleV.LevelName;
            }
        }

        //save new Xml out to same path
        ModXml.Save(path);
    }

    /// <summary>
    /// Updates only CurrLevel and leaves the language, points and ID as they are.
    /// </summary>
    public static void saveConfigXMLLevel(string levelName)
    {
        //load config xml, use Www(another thread) in one method
        string path = Application.persistentDataPath + "/" + "config.xml";
        WWW oriXml = getWWW("HOST", "config.xml");

        //get and set ele and its attributes from url text
        XmlDocument ModXml = new XmlDocument();
        ModXml.LoadXml(oriXml.text); // load original xml


        XmlNode RootNode = ModXml.SelectSingleNode("Config");
        XmlNodeList RootNodes = RootNode.ChildNodes;
        foreach (XmlElement child in RootNodes)
        {
            if (child.Name == "CurrLevel")
            {
                child.InnerText = levelName;
            }
        }


        //save new Xml out to same path
        ModXml.Save(path);
    }

    /// <summary>
    /// para takes "lang", "point", "levelName" or "IDcode". The first matching element wins. Any
    /// other key, or a missing element, returns "CAN_NOT_FIND", which callers must check for.
    /// </summary>
    public static  string readConfigXML(string para)
    {
        string path = Application.persistentDataPath + "/" + "config.xml";
        WWW oriXml = getWWW("HOST", "config.xml");

        //get and set ele and its attributes from url text
        XmlDocument ModXml = new XmlDocument();
        ModXml.LoadXml(oriXml.text); // load original xml


        XmlNode RootNode = ModXml.SelectSingleNode("Config");
        XmlNodeList RootNodes = RootNode.ChildNodes;
        foreach (XmlElement child in RootNodes)
        {
            if (para == "lang")
            {
                if (child.Name == "Language")
                {
                    return child.GetAttribute("lang");
                }
            }

            if (para == "point")
            {
                if(child.Name == "Point")
                {
                    return child.InnerText;
                }
            }

            if (para == "levelName")
            {
                if (child.Name == "CurrLevel")
                {
                    return child.InnerText;
                }
            }

            if (para == "IDcode")
            {
                if (child.Name == "IDcode")
                {
                    return child.InnerText;
                }
            }
        }
        return "CAN_NOT_FIND";
    }


    //-----------------------
    //Level list save xml part

    //save file, parse xml into level
    public static Dictionary<string, LevelInfoClass> readSaveLevellistXML() {
        // Parses every child of WholeGame into a LevelInfoClass keyed by its name attribute.
        // ToDictionary throws on a duplicate level name. int.Parse throws when a count or its max
        // attribute is missing or not numeric.
        string path = Application.persistentDataPath + "/" + "Level_List_SAVE.xml";
        WWW oriXml = getWWW("HOST", "Level_List_SAVE.xml");

        //get and set ele and its attributes from url text
        XmlDocument ModXml = new XmlDocument();
        ModXml.LoadXml(oriXml.text); // load original xml


        XmlNode RootNode = ModXml.SelectSingleNode("WholeGame");
        XmlNodeList RootNodeS = RootNode.ChildNodes;
        List<LevelInfoClass> infoArr = new List<LevelInfoClass>();
        foreach (XmlElement child in RootNodeS)
        {
            LevelInfoClass info = new LevelInfoClass();
            info.name = child.GetAttribute("name");
            info.ULache = new List<string>();
            info.ULlevel = new List<string>();
            info.reachCond = new List<bool>();

            foreach(XmlElement LvAttr in child.ChildNodes)
            {

                if (LvAttr.Name == "UnlockCons")
                {
                    // The ULlevel, ULache and reachCond lists are kept index-aligned, one entry
                    // per UnlockCon. reachCond always starts false, whatever text the file stores.
                    foreach (XmlElement UlCon in LvAttr.ChildNodes)
                    {
                        info.ULlevel.Add(UlCon.GetAttribute("level"));
                        info.ULache.Add(UlCon.GetAttribute("ache"));
                        info.reachCond.Add(false); // set initial false when level is set up in 1st time
                    }
                }
                else {
                    switch (LvAttr.Name)
                    {
                        case "eleNum":
                            info.eleNum = int.Parse(LvAttr.InnerText);
                            info.eleMax = int.Parse(LvAttr.GetAttribute("max"));
                            break;
                        case "formNum":
                            info.formNum = int.Parse(LvAttr.InnerText);
                            info.formMax = int.Parse(LvAttr.GetAttribute("max"));
                            break;
                        case "acheNum":
                            info.acheNum = int.Parse(LvAttr.InnerText);
                            info.acheMax = int.Parse(LvAttr.GetAttribute("max"));
                            break;
                        case "is_unlock":
                            // Only the exact lowercase "true" counts as true; "True" or an empty
                            // value reads as false.
                            if (LvAttr.InnerText == "true")
                            {
                                info.is_unlock = true;
                            }
                            else
                            {
                                info.is_unlock = false;
                            }
                            break;
                        case "cleared":
                            if (LvAttr.InnerText == "true")
                            {
                                info.cleared = true;
                            }
                            else
                            {
                                info.cleared = false;
                            }
                            break;
                        case "questioned":
                            if (LvAttr.InnerText == "true")
                            {
                                info.questioned = true;
                            }
                            else
                            {
                                info.questioned = false;
                            }
                            break;

                        default:
                            break;                    
                    }
                }
                
            }
            infoArr.Add(info);
        }
        // return a dictionary with name as key, class as index,
        // in original Xml stage, all stage's is_unlock is set to false
        return infoArr.ToDictionary(item => item.name, item => item);
    }

    /// <summary>
    /// Appends a new level with zero counts and all flags false. No check is made for an existing
    /// level of the same name, which would later break readSaveLevellistXML.
    /// </summary>
    public static void addNewLevelInfo(LevelInfoClass LvInfo)
    {
        //load Level list Save xml 
        string path = Application.persistentDataPath + "/" + "Level_List_SAVE.xml";
        WWW LevelListXml = getWWW("HOST", "Level_List_SAVE.xml");

        //get and set ele and its attributes from url text
        XmlDocument ModXml = new XmlDocument();
        ModXml.LoadXml(LevelListXml.text); // load original xml


        XmlNode RootNode = ModXml.SelectSingleNode("WholeGame");
        XmlElement newLevel = ModXml.CreateElement("level");
        newLevel.SetAttribute("name", LvInfo.name);

        XmlElement eleNum = ModXml.CreateElement("eleNum");
        eleNum.InnerText = "0";
        eleNum.SetAttribute("max", "0");
        newLevel.AppendChild(eleNum);

        XmlElement formNum = ModXml.CreateElement("formNum");
        formNum.InnerText = "0";
        formNum.SetAttribute("max", "0");
        newLevel.AppendChild(formNum);

        XmlElement acheNum = ModXml.CreateElement("acheNum");
        acheNum.InnerText = "0";
        acheNum.SetAttribute("max", "0");
        newLevel.AppendChild(acheNum);

        XmlElement ULCons = ModXml.CreateElement("UnlockCons");

        foreach (string aches in LvInfo.ULache)
        {
            XmlElement UlCon = ModXml.CreateElement("UnlockCon");
            UlCon.InnerText = "false";
            // IndexOf gives the first match, so if two conditions share an ache name, both get the
            // first one's level. ULlevel must be at least as long as ULache.
            UlCon.SetAttribute("level", LvInfo.ULlevel[LvInfo.ULache.IndexOf(aches)]);
            UlCon.SetAttribute("ache", aches);
            ULCons.AppendChild(UlCon);
        }

        newLevel.AppendChild(ULCons);

        XmlElement is_unlock = ModXml.CreateElement("is_unlock");
        is_unlock.InnerText = "false";
        newLevel.AppendChild(is_unlock);

        XmlElement cleared = ModXml.CreateElement("cleared");
        cleared.InnerText = "false";
        newLevel.AppendChild(cleared);

        XmlElement questioned = ModXml.CreateElement("questioned");
        questioned.InnerText = "false";
        newLevel.AppendChild(questioned);

        RootNode.AppendChild(newLevel);

        //save new Xml out to same path
        ModXml.Save(path);
    }

    /// <summary>
    /// Overwrites the counts, maxes and flags of every level whose name matches. UnlockCons is left
    /// untouched, and a name that isn't found makes the file unchanged.
    /// </summary>
    public static void updateLevelInfo(LevelInfoClass LvInfo)
    {
        //load Level list Save xml 
        string path = Application.persistentDataPath + "/" + "Level_List_SAVE.xml";
        WWW LevelListXml = getWWW("HOST", "Level_List_SAVE.xml");

        //get and set ele and its attributes from url text
        XmlDocument ModXml = new XmlDocument();
        ModXml.LoadXml(LevelListXml.text); // load original xml


        XmlNode RootNode = ModXml.SelectSingleNode("WholeGame");
        XmlNodeList RootNodeS = RootNode.ChildNodes;
        

        foreach(XmlElement child in RootNodeS)
        {
            // update correct level stat
            if (child.GetAttribute("name") == LvInfo.name)
            {
                foreach (XmlElement LvAttr in child.ChildNodes)
                {
                    switch (LvAttr.Name)
                    {
                        case "eleNum":
                            LvAttr.InnerText = LvInfo.eleNum.ToString();
                            LvAttr.SetAttribute("max", LvInfo.eleMax.ToString());
                            break;
                        case "formNum":
                            LvAttr.InnerText = LvInfo.formNum.ToString();
                            LvAttr.SetAttribute("max", LvInfo.formMax.ToString());
                            break;
                        case "acheNum":
                            LvAttr.InnerText = LvInfo.acheNum.ToString();
                            LvAttr.SetAttribute("max", LvInfo.acheMax.ToString());
                            break;
                        case "is_unlock":
                            if (LvInfo.is_unlock)
                            {
                                LvAttr.InnerText = "true";
                            }
                            else
                            {
                                LvAttr.InnerText = "false";
                            }
                            break;
                        case "cleared":
                            if (LvInfo.cleared)
                            {
                                LvAttr.InnerText = "true";
                            }
                            else
                            {
                                LvAttr.InnerText = "false";
                            }
                            break;
                        case "questioned":
                            if (LvInfo.questioned)
                            {
                                LvAttr.InnerText = "true";
                            }
                            else
                            {
                                LvAttr.InnerText = "false";
                            }
                            break;

                        default:
                            break;
                    }

                }
            }
        }
        //save new Xml out to same path
        ModXml.Save(path);
    }


    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
        
	}
}
