/*
 * Shows the four language buttons with the saved language highlighted. On selection it stores the
 * chosen language globally and in the config file, then loads the option scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class setLanguage : MonoBehaviour
{
    //语言按钮
    public GameObject SimChi;
    public GameObject TraChi;
    public GameObject Eng;
    public GameObject Nip;

    public void LangSelected(GameObject Lang)
    {
        // The button's ClickIconClass Name is the value stored here and later compared against in
        // Start.
        GlobleV.setLang(Lang.GetComponent<ClickIconClass>().Name);
        DataSavingManager.saveConfigXML(Lang.GetComponent<ClickIconClass>().Name);
        // Loading the scene last lets the new scene start with the language already set and saved.
        SceneManager.LoadScene("option");
    }

    void Start()
    {
        GlobleV.init();

        // Every button is first reset to white with dark gray text, so only the saved language
        // ends up highlighted.
        SimChi.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        SimChi.transform.GetChild(0).GetComponent<Text>().color = new Color32(50, 50, 50, 255);
        TraChi.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        TraChi.transform.GetChild(0).GetComponent<Text>().color = new Color32(50, 50, 50,255);
        Eng.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        Eng.transform.GetChild(0).GetComponent<Text>().color = new Color32(50, 50, 50, 255);
        Nip.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        Nip.transform.GetChild(0).GetComponent<Text>().color = new Color32(50, 50, 50, 255);
        // A saved value other than SimChi, TraChi, Eng or Nip leaves all four buttons
        // unhighlighted.
        string lang = DataSavingManager.readConfigXML("lang");
        if (lang == "SimChi")
        {
            // The selected look is an orange-yellow background with brown text.
            SimChi.GetComponent<Image>().color = new Color32(238,186,49,255);
            SimChi.transform.GetChild(0).GetComponent<Text>().color = new Color32(178, 84, 50,255);
        }
        if (lang == "TraChi")
        {
            TraChi.GetComponent<Image>().color = new Color32(238, 186, 49, 255);
            TraChi.transform.GetChild(0).GetComponent<Text>().color = new Color32(178, 84, 50,255);
        }
        if (lang == "Eng")
        {
            Eng.GetComponent<Image>().color = new Color32(238, 186, 49, 255);
            Eng.transform.GetChild(0).GetComponent<Text>().color = new Color32(178, 84, 50, 255);
        }
        if (lang == "Nip")
        {
            Nip.GetComponent<Image>().color = new Color32(238, 186, 49, 255);
            Nip.transform.GetChild(0).GetComponent<Text>().color = new Color32(178, 84, 50, 255);
        }
    }

}
