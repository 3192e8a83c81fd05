/*
 * Computes an achievement's progress against the running level held by the NewCoreEngine on "Main
 * Camera". get_comple either checks one required element or totals Get/Need counts over every
 * request, marks isGotten when the goal is met, and returns a localized status or a "Get/Need"
 * string. Along the way it writes the current element and formula counts into
 * GlobalLevelInfo.saveLIC for the current level.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class AcheClass {
    #region 成就数据
    public AcheClass() { }
    //1.SingleEle，包含一个单元素要求和一个图片要求；或包含两个单元素要求
    //2.SpecialEle，需要特殊几个元素（可单个或以列表的形式）
    //3.NumEle，需要几个元素
    //4.SpeCataNum，需要几个特选分类元素
    public string name;
    /// <summary>
    /// Checked by get_comple; in single mode only the first entry is used, and its ReqType is not
    /// looked at.
    /// </summary>
    public List<RequestClass> Requests;
    public bool isSingle;//2.SpecialEle为false
    public bool isClear;
    public bool isPic;//是否需要图片
    public string award;
    public string awardTpye;
    public Sprite AchImg;//解锁后显示图片1
    public Sprite AchImg_0;//解锁前显示图片0
    /// <summary>
    /// Set true by get_comple once the goal is met; nothing here sets it back to false.
    /// </summary>
    public bool isGotten;
    #endregion
    
    #region 成就函数

    #region 获取成就达成进度
    /// <summary>
    /// In single mode an empty Requests list throws on Requests[0]; any Num other than "ALL" must
    /// parse as an int or int.Parse throws.
    /// </summary>
    public string get_comple() {
        string res;
        NewCoreEngine cor = GameObject.Find("Main Camera").GetComponent<NewCoreEngine>();
        if (isSingle)
        {
            RequestClass rc = Requests[0];
            foreach (string e in cor.SavingEle)
            {
                if (e == rc.EleorCata)
                {
                    isGotten = true;
                    return GlobleV.getSystemLang("YI_HUO_DE");
                }
            }
            return GlobleV.getSystemLang("WEI_HUO_DE");
        }
        else
        {
            // Every request adds to this one pair, so a NumEle needing "10" with 7 saved elements
            // plus one met SpeEle yields 8/11.
            int Get = 0;
            int Need = 0;
            foreach (RequestClass rc in Requests)
            {
                if (rc.ReqType == "SpeEle")
                {
                    Need++;
                    if (cor.SavingEle.Contains(rc.EleorCata)) { Get++; }
                }
                if (rc.ReqType == "NumEle")
                {
                    if (rc.Num != "ALL")
                    {
                        Need += int.Parse(rc.Num);
                    }
                    else
                    {
                        Need += cor.AllEle.Count;
                    }
                    // Adds the full saved-element count each time, whichever elements they are.
                    Get += cor.SavingEle.Count;
                    GlobalLevelInfo.saveLIC[cor.LevelName].eleNum = cor.SavingEle.Count;
                }
                if (rc.ReqType == "SpeCataNum")
                {
                    //是否指定类型
                    if (rc.Num != "ALL")
                    {
                        Need += int.Parse(rc.Num);
                        // Counts saved elements whose category matches, found through their index
                        // in AllEle.
                        foreach (string e in cor.SavingEle)
                        {
                            if (cor.AllEle[cor.getEleIndex(e)].cata == rc.EleorCata) { Get++; }
                        }
                    }
                    else {
                        // With "ALL" the target is every element of that category in AllEle.
                        foreach (ElementClass e in cor.AllEle) {
                            if (e.cata == rc.EleorCata) {
                                Need++;
                                if (cor.SavingEle.Contains(e.name)) { Get++; }
                            }
                        }
                    }
                }
                if (rc.ReqType == "FormNum")
                {
                    if (rc.Num != "ALL")
                    {
                        Need += int.Parse(rc.Num);
                    }
                    else
                    {
                        Need += cor.get_show_form("find_out").Count;
                    }
                    // Progress counts "find_gotten" entries, while the "ALL" target counts
                    // "find_out" entries.
                    int t = cor.get_show_form("find_gotten").Count;
                    Get += t;
                    GlobalLevelInfo.saveLIC[cor.LevelName].formNum = t;
                }

                //目标类型得到的公式数
                if (rc.ReqType == "FormOutputNum") {
                    //需求是否指定
                    if (rc.Num != "ALL")
                    {
                        Need += int.Parse(rc.Num);
                        // Each inner list counts once if any formula in it outputs the target.
                        List<List<FormulaClass>> list_t = cor.get_show_form("find_gotten");
                        foreach(List<FormulaClass> fs in list_t) {
                            bool hasType=false;
                            foreach (FormulaClass f in fs) {
                                if (f.output == rc.EleorCata) { hasType = true; }
                            }
                            if (hasType) { Get++; }
                        }
                    }
                    else {
                        List<List<FormulaClass>> list_t = cor.get_show_form("find_out");
                        foreach (List<FormulaClass> fs in list_t)
                        {
                            bool hasType = false;
                            foreach (FormulaClass f in fs)
                            {
                                if (f.output == rc.EleorCata) { hasType = true; }
                            }
                            if (hasType) { Need++;
                                // Gotten state is read from the first formula of the list only.
                                if (fs[0].is_gotten) { Get++; } }
                        }
                    }
                }
            }            
            // With no requests both counts stay 0, so the achievement counts as gotten and shows
            // 0/0.
            if (Get >= Need) { isGotten = true; }
            res = Get.ToString() + "/" + Need.ToString();
            return res;
        }                
    }

    #endregion

    #endregion
}
