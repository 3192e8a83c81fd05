/*
 * Prepares the level save data when the scene starts. Start records whether a tutorial save
 * exists. It then writes Level_List_SAVE.xml from the fixed level list, or, if the file already
 * exists, adds any listed level that is missing from it. Finally it reloads GlobalLevelInfo,
 * recomputes every level's unlock state and writes each entry back through DataSavingManager.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelListEditor : MonoBehaviour
{

    /// <summary>
    /// Does nothing if the file already exists. Each level element gets zero counts with max 0, one
    /// UnlockCon per achievement together with its paired level, and false status flags.
    /// </summary>
    public void createSaveXML(List<LevelInfoClass> levelInfos)
    {

        string path = Application.persistentDataPath + "/" + "Level_List_SAVE.xml";
        Debug.Log(path);
        if (!File.Exists(path))
        {

            XmlDocument newDoc = new XmlDocument();
            XmlElement root = newDoc.CreateElement("WholeGame");

            // FIRST gets an empty ULache, so the inner loop below never reads its ULlevel, which
            // is left unset.
            LevelInfoClass tutorial = new LevelInfoClass();
            tutorial.name = "FIRST";
            tutorial.ULache = new List<string>();

            // The Insert adds "FIRST" to the list the caller holds too.
            levelInfos.Insert(0 , tutorial);
            
            foreach (LevelInfoClass LIC in levelInfos)
            {

                XmlElement level = newDoc.CreateElement("level");
                level.SetAttribute("name", LIC.name);

                XmlElement eleNum = newDoc.CreateElement("eleNum");
                eleNum.InnerText = "0";
                eleNum.SetAttribute("max", "0");
                level.AppendChild(eleNum);

                XmlElement formNum = newDoc.CreateElement("formNum");
                formNum.InnerText = "0";
                formNum.SetAttribute("max", "0");
                level.AppendChild(formNum);

                XmlElement acheNum = newDoc.CreateElement("acheNum");
                acheNum.InnerText = "0";
                acheNum.SetAttribute("max", "0");
                level.AppendChild(acheNum);

                XmlElement conds = newDoc.CreateElement("UnlockCons");
                foreach (string ache in LIC.ULache)
                {

                  
                    XmlElement cond = newDoc.CreateElement("UnlockCon");
                    cond.InnerText = "false";
                    // IndexOf returns the first match, so if one level lists the same achievement
                    // twice, both conditions take the level of the first occurrence.
                    cond.SetAttribute("level", LIC.ULlevel[LIC.ULache.IndexOf(ache)]);
                    cond.SetAttribute("ache", ache);
                    conds.AppendChild(cond);

                }
                level.AppendChild(conds);

                XmlElement is_unlock = newDoc.CreateElement("is_unlock");
                is_unlock.InnerText = "false";
                level.AppendChild(is_unlock);

                XmlElement cleared = newDoc.CreateElement("cleared");
                cleared.InnerText = "false";
                level.AppendChild(cleared);

                XmlElement questioned = newDoc.CreateElement("questioned");
                questioned.InnerText = "false";
                level.AppendChild(questioned);

                root.AppendChild(level);
            }

            newDoc.AppendChild(root);
            newDoc.Save(path);

            Debug.Log("createLevelXml OK!");
        }
    }

    void Start()
    {
        GlobleV.init();

        GameObject.Find("ContinueText").GetComponent<Text>().text = GlobleV.getSystemLang("CLICK_CONTINUE");

        string path = Application.persistentDataPath + "/" + "LEVEL_TUTORIAL_SAVE.xml";
        if (!File.Exists(path))
        {
			// tut is true only while no tutorial save file exists.
			GlobleV.tut = true;
		}
		else
		{
			GlobleV.tut = false;
		}
        

        List<LevelInfoClass> fixLevelInfo = XMLReader.ReadLevelListNameXml();
        path = Application.persistentDataPath + "/" + "Level_List_SAVE.xml";
        if (!File.Exists(path))
        {
            createSaveXML(fixLevelInfo);
        }
        else
        {

            GlobalLevelInfo.getLIC();

           
            List<string> saveLevelInfo = new List<string>();
            
            // Saved names are collected so that new levels in the fixed list can be found by name.
            // Levels dropped from the fixed list stay in the save.
            foreach(LevelInfoClass LIC in GlobalLevelInfo.saveLIC.Values)
            {
                saveLevelInfo.Add(LIC.name);
            }

            foreach (LevelInfoClass LIC in fixLevelInfo)
            {
                if (!saveLevelInfo.Contains(LIC.name))
                {

                    DataSavingManager.addNewLevelInfo(LIC);
                }
            }

            // Reloads so that saveLIC includes the levels just added.
            GlobalLevelInfo.getLIC();
            
        }
        // Runs after both branches, so after createSaveXML saveLIC is filled from the newly
        // written file.
        GlobalLevelInfo.getLIC();
        foreach (LevelInfoClass LIC in GlobalLevelInfo.saveLIC.Values)
        {
            Debug.Log(LIC.name);
            // Unlock state is recomputed before the entry is written back, so the save reflects
            // the achievements present now.
            GlobalLevelInfo.updateUnlock(LIC.name);
            DataSavingManager.updateLevelInfo(LIC);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
