/*
 * Drives the level-selection screen. guanqia_select records the chosen level, fills its totals
 * once through init_level_info and saves the level info. It then either lists the unlock
 * conditions with the four buttons disabled, or shows the play status and the task text.
 * click_button highlights one of three tab buttons and fills show_text with the level's
 * description, progress or task, localized through getLvListLang. Guanqia_name is the state these
 * methods share, and playSide reads it as well.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class timeChoose_setting : MonoBehaviour {

	public  string Guanqia_name;
    public Button btTask;public Button btIns;public Button btComp;
    public Button btSrart;
	
    /// <summary>
    /// Sets the element, achievement and formula totals for the level. formMax counts distinct
    /// quote values, so formulas with quotes q1, q1 and q2 form two groups and give 2.
    /// </summary>
    private void init_level_info()
    {
        GlobalLevelInfo.saveLIC[Guanqia_name].eleMax = XMLReader.readLevelEleXml(Guanqia_name).Count;
        GlobalLevelInfo.saveLIC[Guanqia_name].acheMax = XMLReader.readAcheXml(Guanqia_name).Count;
        List<List<FormulaClass>> countForm = new List<List<FormulaClass>>(); ;
        foreach (FormulaClass cur in XMLReader.readLevelFormXml(Guanqia_name))
        {
            bool hasCounted = false;
            foreach (List<FormulaClass> oldlist in countForm)
            {
                // Each group holds a single quote, so a formula joins at most one existing group.
                if (oldlist[0].quote == cur.quote)
                {
                    oldlist.Add(cur);
                    hasCounted = true;

                }
            }

            if (!hasCounted)
            {
                List<FormulaClass> newcur = new List<FormulaClass>();
                newcur.Add(cur);
                countForm.Add(newcur);
            }


        }

        GlobalLevelInfo.saveLIC[Guanqia_name].formMax = countForm.Count;
        GlobalLevelInfo.updateUnlock(Guanqia_name);

    }
    
	public void guanqia_select ( string name ) {

       // All four buttons start enabled and are disabled again below if the level is locked.
       btComp.interactable=true;
       btIns.interactable=true;
       btTask.interactable=true;
       btSrart.interactable=true;
       
		Guanqia_name=name;
		GlobleV.setLVname(name);
		Debug.Log(GlobleV.LevelName);
        gameObject.GetComponent<ActiveContral>().mpch(1);
        // An eleMax of 0 is taken to mean the totals are unset, so they are read from XML on first
        // selection; a level whose element list is empty reads them again on every selection.
        if (GlobalLevelInfo.saveLIC[name].eleMax == 0) { init_level_info(); };
        DataSavingManager.updateLevelInfo(GlobalLevelInfo.saveLIC[name]);
      
        GameObject.Find("GUAN_NAME").GetComponent<Text>().text =getLvListLang( GlobalLevelInfo.saveLIC[Guanqia_name].name);
        if (!GlobalLevelInfo.saveLIC[name].is_unlock)
        {
            GameObject.Find("IS_UNLOCK").GetComponent<Text>().text = GlobleV.getSystemLang("UNCLEAR");

            btComp.interactable=false;
            btIns.interactable=false;
            btTask.interactable=false;
            btSrart.interactable=false;
            
            string temp=string.Empty;
            // Adds one line per unlock condition: level name, achievement name, and a tick or
            // cross from reachCond[i]. ULlevel and reachCond need at least as many entries as
            // ULache.
            for (int i=0;i<GlobalLevelInfo.saveLIC[Guanqia_name].ULache.Count;i++)
			 {
			     temp+=GlobleV.getSystemLang("LEVEL_MH")+getLvListLang(GlobalLevelInfo.saveLIC[Guanqia_name].ULlevel[i])+" ";
			     temp+=GlobleV.getSystemLang("ACHE_MH")+getLvListLang("ACHE_"+GlobalLevelInfo.saveLIC[Guanqia_name].ULache[i]+"_IN_"+GlobalLevelInfo.saveLIC[Guanqia_name].ULlevel[i]);
			     if(GlobalLevelInfo.saveLIC[Guanqia_name].reachCond[i])
			     {
			         temp+="   √\r\n";
			     }
			     else
			     {
			          temp+="   ×\r\n";
			     }
			 }
			 GameObject.Find("show_text").GetComponent<Text>().text=GlobleV.getSystemLang("UNLOCK_CONDITION_MH")+"\r\n"
			 +temp+"\r\n\r\n"
			 +GlobleV.getSystemLang("UNLOCK_HINT");
            
        }
		else  if(GlobalLevelInfo.saveLIC[name].eleNum==0)
        {
           GameObject.Find("IS_UNLOCK").GetComponent<Text>().text=GlobleV.getSystemLang("NO_PLAY");
        }
        else 
        {
             GameObject.Find("IS_UNLOCK").GetComponent<Text>().text=GlobleV.getSystemLang("PLAYING");
        }
        // Locked levels keep the condition list in show_text; unlocked ones open on the task tab.
        if (GlobalLevelInfo.saveLIC[name].is_unlock) { click_button("task"); }
        

	}
   
    /// <summary>
    /// Same lookup as QuestionShow.getQuesLang, but over GlobalLevelInfo.levelListLang. It returns
    /// "CAN_NOT_FIND" when no tag matches or when the language is none of SimChi, TraChi, Nip or
    /// Eng.
    /// </summary>
    private string getLvListLang(string Lang)
		{
		    foreach(LanguageTagClass cur in GlobalLevelInfo.levelListLang)
		    {
		        if(cur.TagName==Lang)
		        {
		          if (GlobleV.Language == "SimChi")
                    {
                        return cur.SimChi;
                    }if (GlobleV.Language == "TraChi")
                    {
                        return cur.TraChi;
                    }if (GlobleV.Language == "Nip")
                    {
                        return cur.Nip;
                    }if (GlobleV.Language == "Eng")
                    {
                        return cur.Eng;
                    }
                 
		        
		        }
		    
		    
		    }
		   return "CAN_NOT_FIND";
		}
    public void click_button(string contend)
    {
        // All three tab buttons are reset to white with dark text first, so only the chosen one
        // stays highlighted; btSrart is not changed.
        btComp.GetComponent<Image>().color = new Color32(255, 255, 255, 255);//将每个按钮点击后效果去除
        btComp.transform.GetChild(0).GetComponent<Text>().color = new Color32(50, 50, 50, 255);
        btIns.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        btIns.transform.GetChild(0).GetComponent<Text>().color = new Color32(50, 50, 50, 255);
        btTask.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        btTask.transform.GetChild(0).GetComponent<Text>().color = new Color32(50, 50, 50, 255);
        
        Text show_text = GameObject.Find("show_text").GetComponent<Text>();//找到介绍文本框
        // "ins" shows the name + "_DESC_SHORT" tag, "comp" shows three progress lines such as
        // 3/10, and "task" shows the name + "_TASK" tag. Any other value leaves every tab
        // unhighlighted and show_text unchanged.
        switch (contend)
        {
            case "ins":
                show_text.text=getLvListLang( GlobalLevelInfo.saveLIC[Guanqia_name].name+"_DESC_SHORT");//将介绍文本展示在canvas里面的show_text文本框
                btIns.GetComponent<Image>().color = new Color32(238, 186, 49, 255);//设置按钮显示效果
                btIns.transform.GetChild(0).GetComponent<Text>().color = new Color32(178, 84, 50, 255);
                break;
            case "comp":
                btComp.GetComponent<Image>().color = new Color32(238, 186, 49, 255);//设置状态按钮显示效果
                btComp.transform.GetChild(0).GetComponent<Text>().color = new Color32(178, 84, 50, 255);
                string ele_c = GlobleV.getSystemLang("ELE_MH")+ GlobalLevelInfo.saveLIC[Guanqia_name].eleNum.ToString()+"/"+GlobalLevelInfo.saveLIC[Guanqia_name].eleMax.ToString();//展示元素完成度
                string form_c = GlobleV.getSystemLang("FORM_MH")+ GlobalLevelInfo.saveLIC[Guanqia_name].formNum.ToString()+"/"+GlobalLevelInfo.saveLIC[Guanqia_name].formMax.ToString();//显示公式完成度
                string ache_c = GlobleV.getSystemLang("ACHE_MH")+GlobalLevelInfo.saveLIC[Guanqia_name].acheNum.ToString()+"/"+GlobalLevelInfo.saveLIC[Guanqia_name].acheMax.ToString();//显示成就完成度
                show_text.text= ele_c + "\r\n" + form_c + "\r\n" + ache_c + "\r\n";
                break;
            case "task":
                btTask.GetComponent<Image>().color = new Color32(238, 186, 49, 255);//设置任务书完成按钮显示效果
                btTask.transform.GetChild(0).GetComponent<Text>().color = new Color32(178, 84, 50, 255);
                show_text.text = getLvListLang(GlobalLevelInfo.saveLIC[Guanqia_name].name+"_TASK");//显示任务书内容
                break;
            default:
                break;
        }
    }
     void Start ()
	{
		 GlobalLevelInfo.getLIC();
		   GlobleV.init();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
