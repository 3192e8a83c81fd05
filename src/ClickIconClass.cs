/*
 * Handles clicks on category icons, element icons and calculator slots, all driven by the
 * NewCoreEngine on "Main Camera". Clicking a category (getEle) rebuilds that side's element list
 * with owned elements of the category, giving each new icon a ClickIconClass carrying the element
 * name and side; clicking one of those (selectELE) copies its image and name into the left or
 * right calculator slot, and showFormIns then reads the two slots' names to list matching formula
 * hints. Several handlers advance the tutorial when it is on a particular step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;
using System;

public class ClickIconClass :MonoBehaviour{
    /// <summary>
    /// For a category icon this is the category compared in getEle; for element icons and
    /// calculator slots it is the element name.
    /// </summary>
    public string Name = string.Empty;
    public bool is_cata;
    /// <summary>
    /// Picks the left or right element list and calculator slot.
    /// </summary>
    public bool is_left;
    public void showFormIns(GameObject self) {
        NewCoreEngine cor = GameObject.Find("Main Camera").GetComponent<NewCoreEngine>();
        // Order matters: the first slot must equal input_one and the second input_two, so a
        // swapped pair finds no formula.
        string in_left = self.transform.FindChild("EleInput1").GetComponent<ClickIconClass>().Name;
        string in_right = self.transform.FindChild("EleInput2").GetComponent<ClickIconClass>().Name;
        string ins1 = string.Empty;
        string quo = string.Empty;
        foreach (FormulaClass f in cor.Forms) {
            if (f.input_one == in_left && f.input_two == in_right) {
                quo = cor.getLang(f.quote);
                // Every matching formula adds its hint on its own line, while the heading keeps
                // the quote of the last match.
                ins1 = ins1 + cor.getLang(f.hint) + "\r\n";
            }
        }
        // With no match the panel text is just the two line breaks.
        ins1 = quo + "\r\n\r\n" + ins1;
        cor.GetComponent<ActiveContral>().GO4.transform.FindChild("formShowPanel").FindChild("FormInsText").GetComponent <Text>().text=ins1;
    }
    /// <summary>
    /// Resets all three result images to the engine's empty icon.
    /// </summary>
    public void clearOutput() {
        NewCoreEngine cor = GameObject.Find("Main Camera").GetComponent<NewCoreEngine>();
        GameObject.Find("Cal_ele_res").GetComponent<Image>().overrideSprite = cor.noneIcon;
        GameObject.Find("Cal_ele_res_2").GetComponent<Image>().overrideSprite = cor.noneIcon;
        GameObject.Find("Cal_ele_res_3").GetComponent<Image>().overrideSprite = cor.noneIcon;
    }
    public void nextTut() {
        if (GameObject.Find("TutCanvas"))
        {
            NewTut tut = GameObject.Find("TutCanvas").GetComponent<NewTut>();
            if (tut.order == 14) {
                tut.next();
            }            
        }
    }
    public void clickAche() {
        if (GameObject.Find("TutCanvas"))
        {
            NewTut tut = GameObject.Find("TutCanvas").GetComponent<NewTut>();
            if (tut.order == 15)
            {
                tut.next();
            }
        }
        NewCoreEngine cor = GameObject.Find("Main Camera").GetComponent<NewCoreEngine>();
        cor.showAcheIns(gameObject);
    }
	public void getEle(){
        gameObject.GetComponent<Animator>().SetTrigger("overshining");
		AudioSource audio = GameObject.Find("tap").GetComponent<AudioSource>() ;
		audio.Play ();
        NewCoreEngine cor =GameObject.Find("Main Camera").GetComponent <NewCoreEngine>();
        GameObject ele_panel = GameObject.Find(is_left ? "EleScrollViewLeft" : "EleScrollViewRight");
        // Children are copied to a list first so destroying them does not disturb the enumeration.
        ele_panel.transform.FindChild("Viewport").FindChild("Content").Cast<Transform>().ToList().ForEach(x => { Destroy(x.gameObject); });
        ele_panel.transform.FindChild("Viewport").FindChild("Content").GetComponent<RectTransform>().offsetMin = new Vector2(0.0f, 5.0f);
        ele_panel.transform.FindChild("Viewport").FindChild("Content").GetComponent<RectTransform>().offsetMax = new Vector2(0.0f, 0.0f);
        

        List<string> show = new List<string>();
        foreach (ElementClass e in cor.AllEle) {
            if ((e.have_it) && e.cata == Name) { show.Add(e.name); }
        }
        // Each entry gets 205 units of height, so four elements stretch the content down to -820.
        ele_panel.transform.FindChild("Viewport").FindChild("Content").GetComponent<RectTransform>().offsetMin = new Vector2(0.0f, -205*show.Count);
        ele_panel.transform.FindChild("Viewport").FindChild("Content").GetComponent<RectTransform>().offsetMax = new Vector2(0.0f, 0.0f);
        foreach (string s in show)
        {
            GameObject ele_icon = GameObject.Instantiate(cor.ElePre);
            // Passing false keeps the prefab's local layout instead of its world position.
            ele_icon.transform.SetParent(ele_panel.transform.FindChild("Viewport").FindChild("Content"), false);
            int ele_index = cor.getEleIndex(s);
            // Looks up the element by name through getEleIndex to show its image and localized
            // label.
            ele_icon.transform.FindChild("Image").GetComponent<Image>().overrideSprite = cor.AllEle[ele_index].EleImg;
            ele_icon.transform.FindChild("Text").GetComponent<Text>().text = cor.getLang(s);
            ClickIconClass cic = ele_icon.GetComponent<ClickIconClass>();
            cic.is_cata = false;
            cic.is_left = is_left;
            cic.Name = s;
        }
        // Advances the tutorial only while tutorial content 6 or 9 is on screen.
        if (cor.is_tut) {
            if (GameObject.Find("TutContent6")|| GameObject.Find("TutContent9")) {
                GameObject.Find("TutCanvas").GetComponent<NewTut>().next();
            }
        }
    }
    public void showMicro(GameObject ele) {
        NewCoreEngine cor = GameObject.Find("Main Camera").GetComponent<NewCoreEngine>();
        Text m = GameObject.Find("MicroscopeText").GetComponent<Text>();
        string target = ele.GetComponent<ClickIconClass>().Name;
        // The breakdown stays locked until the COMPLETE_ALL achievement is gotten; that key must
        // exist in Aches.
        if (cor.Aches["COMPLETE_ALL"].isGotten)
        {
            string text = GlobleV.getSystemLang("ELE_MH") + cor.getLang(target);
            int get = 0;
            int need = 0;
            // If three formulas output the element and one of them is gotten, the text reports 3
            // and 1.
            foreach (FormulaClass f in cor.Forms) {
                if (f.output == target) {
                    need++;
                    if (f.is_gotten) { get++; }
                }
            }
            text = text + "    " + GlobleV.getSystemLang("ALL_FORM_CAN_GET_IT") + need.ToString();
            text = text + "    " + GlobleV.getSystemLang("YOUR_FORM_CAN_GET_IT") + get.ToString();
            m.text = text;
        }
        else {
            m.text = GlobleV.getSystemLang("NO_MICRO");
        }
    }
	public void selectELE(){
		AudioSource audio = GameObject.Find("tap").GetComponent<AudioSource>() ;
        audio.Play ();
        NewCoreEngine cor= GameObject.Find("Main Camera").GetComponent <NewCoreEngine>();
        GameObject cal;
        if (is_left)
        {
            cal = GameObject.Find("Cal_ele_1");
        }
        else {
            cal = GameObject.Find("Cal_ele_2");
        }
        int idx=cor.getEleIndex(Name);
        cal.GetComponent<Image>().overrideSprite = cor.AllEle[idx].EleImg;
        // The slot takes this icon's element name, which showFormIns reads later.
        ClickIconClass cic=cal.GetComponent<ClickIconClass>();
        cic.is_cata = false;
        cic.is_left = false;
        cic.Name = Name;
        if (cor.is_tut) {
            // Same tutorial hook as getEle, for contents 7 and 10.
            if (GameObject.Find("TutContent7")||GameObject.Find("TutContent10")) {
                GameObject.Find("TutCanvas").GetComponent<NewTut>().next();
            }
        }
    }
}
