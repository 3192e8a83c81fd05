/*
 * Fills the hint panel with one randomly chosen formula, showing its output and hiding its two
 * inputs behind question-mark icons, then sells those hidden parts for points. AcheHint and
 * simpleHint put the chosen formula into currForm and reset both purchase flags. reqestHint then
 * computes price and hint_type from the number of entries in NewCoreEngine.SavingEle and opens a
 * confirmation box. clickHint charges GlobleV.point, saves the config and calls getEleHint or
 * getMoreHint, which read currForm. All data comes from the NewCoreEngine on the same GameObject,
 * and all UI objects are found by name in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NewHint : MonoBehaviour {
    public Sprite ASKIcon;//问号
    public GameObject hintPanel;//窗口
    public FormulaClass currForm;//当前展示的配方
    /// <summary>
    /// Set by reqestHint and charged by clickHint; it keeps its last value between requests.
    /// </summary>
    private int price;//价格
    /// <summary>
    /// Both flags are cleared whenever AcheHint or simpleHint shows a new formula, so each reveal
    /// can be bought once per shown hint, not once per game.
    /// </summary>
    private bool pay_ele;//是否请求配方提示,若为否则不显示是配方图片
    private bool pay_desc;//是否请求详细文本
    public GameObject reduceWarning;//消耗提示框
    public GameObject notReduceWarning;//不消耗金钱提示
    /// <summary>
    /// Holds "ele" or "more" from the last accepted reqestHint; clickHint treats anything other
    /// than "ele" as the text hint.
    /// </summary>
    private string hint_type;//提示类型
    /// <summary>
    /// Picks a formula that produces the element named in the achievement's first request and that
    /// the player can already make, because both inputs are owned; whether the output is already
    /// owned does not matter. Only Requests[0] is looked at, so the achievement's other requests
    /// never affect the choice.
    /// </summary>
    public void AcheHint(AcheClass ache) {
        pay_desc = false; pay_ele = false;
        hintPanel.SetActive(true);
        List<FormulaClass> goodform = new List<FormulaClass>();
        foreach (FormulaClass form in this.gameObject.GetComponent<NewCoreEngine>().Forms) {
            // Formulas store element names, and getEleIndex turns each name into an index into
            // AllEle so that the have_it flag can be read.
            ElementClass inp_one = this.gameObject.GetComponent<NewCoreEngine>().AllEle[this.gameObject.GetComponent<NewCoreEngine>().getEleIndex(form.input_one)];
            ElementClass inp_two = this.gameObject.GetComponent<NewCoreEngine>().AllEle[this.gameObject.GetComponent<NewCoreEngine>().getEleIndex(form.input_two)];
            ElementClass output = this.gameObject.GetComponent<NewCoreEngine>().AllEle[this.gameObject.GetComponent<NewCoreEngine>().getEleIndex(form.output)];
            if (output.name == ache.Requests[0].EleorCata && inp_one.have_it && inp_two.have_it) {
                goodform.Add(form);
            }
        }
        // With no usable formula, the panel shows the empty icon in all three slots, blanks the +
        // and = signs and disables both hint buttons. currForm keeps whatever an earlier hint set
        // it to.
        if (goodform.Count == 0) {
            GameObject.Find("Hint_1").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().noneIcon;
            GameObject.Find("Hint_2").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().noneIcon;
            GameObject.Find("Hint_res").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().noneIcon;
            GameObject.Find("hintPlus").GetComponent<Text>().text = string.Empty;
            GameObject.Find("hintequ").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HintText").GetComponent<Text>().text = GlobleV.getSystemLang("HINT_CAN_NOT_GET_YET");
            GameObject.Find("MoreHintButton").GetComponent<Button>().interactable = false;
            GameObject.Find("EleHintButton").GetComponent<Button>().interactable = false;
        } else {
            GameObject.Find("Hint_1").GetComponent<Image>().overrideSprite = ASKIcon;
            GameObject.Find("Hint_2").GetComponent<Image>().overrideSprite = ASKIcon;
            GameObject.Find("hintPlus").GetComponent<Text>().text = "+";
            GameObject.Find("hintequ").GetComponent<Text>().text = "=";
            GameObject.Find("MoreHintButton").GetComponent<Button>().interactable = true;
            GameObject.Find("EleHintButton").GetComponent<Button>().interactable = true;
            // Random.Range with int arguments excludes the upper bound, so with 3 candidates the
            // index is 0, 1 or 2.
            currForm = goodform[Random.Range(0, goodform.Count)];
            GameObject.Find("Hint_res").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().AllEle[this.gameObject.GetComponent<NewCoreEngine>().getEleIndex(currForm.output)].EleImg;
            GameObject.Find("HintText").GetComponent<Text>().text = GlobleV.getSystemLang("HINT_THINK_HOW_TO") + this.gameObject.GetComponent<NewCoreEngine>().getLang(currForm.output);
        }
    }
    public void simpleHint() {
        pay_desc = false; pay_ele = false;
        hintPanel.SetActive(true);
        // The hint pool depends on progress. First it offers formulas that make a new element from
        // owned ones, then any formula not yet discovered, and finally a completion message once
        // both achievements are gotten.
        if (!this.gameObject.GetComponent<NewCoreEngine>().Aches["COMPLETE_ALL"].isGotten) {//若未达成元素全获成就，给寻找配方图
            List<FormulaClass> goodform = new List<FormulaClass>();
            foreach (FormulaClass form in this.gameObject.GetComponent<NewCoreEngine>().Forms) {
                ElementClass inp_one = this.gameObject.GetComponent<NewCoreEngine>().AllEle[this.gameObject.GetComponent<NewCoreEngine>().getEleIndex(form.input_one)];
                ElementClass inp_two = this.gameObject.GetComponent<NewCoreEngine>().AllEle[this.gameObject.GetComponent<NewCoreEngine>().getEleIndex(form.input_two)];
                ElementClass output = this.gameObject.GetComponent<NewCoreEngine>().AllEle[this.gameObject.GetComponent<NewCoreEngine>().getEleIndex(form.output)];
                // A candidate must be makeable right now and must give an element the player
                // lacks.
                if (inp_one.have_it && inp_two.have_it && !output.have_it) {
                    goodform.Add(form);
                }
            }
            if (goodform.Count == 0) {
                GameObject.Find("Hint_1").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().noneIcon;
                GameObject.Find("Hint_2").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().noneIcon;
                GameObject.Find("Hint_res").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().noneIcon;
                GameObject.Find("hintPlus").GetComponent<Text>().text = string.Empty;
                GameObject.Find("hintequ").GetComponent<Text>().text = string.Empty;
                GameObject.Find("HintText").GetComponent<Text>().text = GlobleV.getSystemLang("HINT_CAN_NOT_FIND_AVA_ELE");
                GameObject.Find("MoreHintButton").GetComponent<Button>().interactable = false;
                GameObject.Find("EleHintButton").GetComponent<Button>().interactable = false;
            } else {
                GameObject.Find("Hint_1").GetComponent<Image>().overrideSprite = ASKIcon;
                GameObject.Find("Hint_2").GetComponent<Image>().overrideSprite = ASKIcon;
                GameObject.Find("hintPlus").GetComponent<Text>().text = "+";
                GameObject.Find("hintequ").GetComponent<Text>().text = "=";
                GameObject.Find("MoreHintButton").GetComponent<Button>().interactable = true;
                GameObject.Find("EleHintButton").GetComponent<Button>().interactable = true;
                currForm = goodform[Random.Range(0, goodform.Count)];
                GameObject.Find("Hint_res").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().AllEle[this.gameObject.GetComponent<NewCoreEngine>().getEleIndex(currForm.output)].EleImg;
                GameObject.Find("HintText").GetComponent<Text>().text = GlobleV.getSystemLang("HINT_THINK_HOW_TO") + this.gameObject.GetComponent<NewCoreEngine>().getLang(currForm.output);
            }
        } else if (!this.gameObject.GetComponent<NewCoreEngine>().Aches["GET_ALL_FORM"].isGotten) {//若未全获全部配方
            List<FormulaClass> goodform = new List<FormulaClass>();
            foreach (FormulaClass form in this.gameObject.GetComponent<NewCoreEngine>().Forms) {
                // Inputs are not checked here, so the chosen formula may need elements the player
                // does not own.
                if (!form.is_gotten) {
                    goodform.Add(form);
                }
            }
            // This branch has no else, so if every formula is already gotten, the panel keeps the
            // images, text, button states and currForm it had before.
            if (goodform.Count > 0) {
                GameObject.Find("Hint_1").GetComponent<Image>().overrideSprite = ASKIcon;
                GameObject.Find("Hint_2").GetComponent<Image>().overrideSprite = ASKIcon;
                GameObject.Find("hintPlus").GetComponent<Text>().text = "+";
                GameObject.Find("hintequ").GetComponent<Text>().text = "=";
                GameObject.Find("MoreHintButton").GetComponent<Button>().interactable = true;
                GameObject.Find("EleHintButton").GetComponent<Button>().interactable = true;
                currForm = goodform[Random.Range(0, goodform.Count)];
                GameObject.Find("Hint_res").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().AllEle[this.gameObject.GetComponent<NewCoreEngine>().getEleIndex(currForm.output)].EleImg;
                GameObject.Find("HintText").GetComponent<Text>().text = GlobleV.getSystemLang("HINT_THINK_HOW_TO") + this.gameObject.GetComponent<NewCoreEngine>().getLang(currForm.output);
            }
        } else {
            GameObject.Find("Hint_1").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().noneIcon;
            GameObject.Find("Hint_2").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().noneIcon;
            GameObject.Find("Hint_res").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().noneIcon;
            GameObject.Find("hintPlus").GetComponent<Text>().text = string.Empty;
            GameObject.Find("hintequ").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HintText").GetComponent<Text>().text = GlobleV.getSystemLang("COMPLETE_HINT");
            GameObject.Find("MoreHintButton").GetComponent<Button>().interactable = false;
            GameObject.Find("EleHintButton").GetComponent<Button>().interactable = false;
        }
    }
    public void closePanel() {
        hintPanel.SetActive(false);
    }
    /// <summary>
    /// Only "ele" or "more" can lead to a charge. Any other type, or a reveal already bought for
    /// the current hint, opens notReduceWarning instead and leaves price and hint_type unchanged.
    /// </summary>
    public void reqestHint(string type) {
        if ((type == "ele" && !pay_ele)||(type =="more" && !pay_desc)) {//一样东西只能付费一次
            hint_type = type;
            price = 0;
            // The price grows with the number of entries in SavingEle, so hints get dearer as the
            // collection grows.
            int available_ele = this.gameObject.GetComponent<NewCoreEngine>().SavingEle.Count;
            if (hint_type == "ele") {
                price = available_ele * 20;
            }
            else {
                // This is 8 times n to the power 1.75, truncated to int. With n = 16 it is 16 * 4
                // * 8 * 2 = 1024, while the element reveal for the same n costs 16 * 20 = 320.
                price = (int)(available_ele * System.Math.Sqrt(available_ele) * 8 * System.Math.Sqrt(System.Math.Sqrt(available_ele)));
            }
            reduceWarning.SetActive(true);
            // The box shows the price but does not charge it; charging waits for clickHint.
            reduceWarning.transform.FindChild("ReduceHintText").GetComponent<Text>().text = GlobleV.getSystemLang("REDUCE_HINT") + price.ToString();
        }
        else {
            notReduceWarning.SetActive(true);
        }
    }
    /// <summary>
    /// Charges the price set by the last reqestHint, so reqestHint must run before this.
    /// </summary>
    public void clickHint() {
        if (GlobleV.point >= price) {
            // Points are deducted and saved before the reveal, so the saved config already holds
            // the new total.
            GlobleV.point -= price;
            DataSavingManager.saveConfigXML(GlobleV.Language);
            if (hint_type == "ele") {
                getEleHint();
            }
            else {
                getMoreHint();
            }
            reduceWarning.SetActive(false);
            GameObject.Find("PointText").GetComponent<Text>().text = GlobleV.point.ToString();
        }
        else {
            // With too few points nothing is deducted and the box stays open with its text
            // replaced. The purchase flag stays unset, so the hint can be requested again.
            reduceWarning.transform.FindChild ("ReduceHintText").GetComponent<Text> ().text = GlobleV.getSystemLang ("POINT_NOT_ENOUGH");
        }
    }
    public void getMoreHint() {
        // Setting the flag stops reqestHint from charging for the text again until a new hint is
        // shown. The formula's own hint key replaces the "think how to" text.
        pay_desc = true;
        GameObject.Find("HintText").GetComponent<Text>().text = this.gameObject.GetComponent<NewCoreEngine>().getLang(currForm.hint);
    }
    public void getEleHint() {
        // Only the first input is revealed; Hint_2 keeps ASKIcon.
        pay_ele = true;
        GameObject.Find("Hint_1").GetComponent<Image>().overrideSprite = this.gameObject.GetComponent<NewCoreEngine>().AllEle[this.gameObject.GetComponent<NewCoreEngine>().getEleIndex(currForm.input_one)].EleImg;
    }
}
