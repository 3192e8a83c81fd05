/*
 * Runs a 21-step tutorial in which each step is one GameObject from TC1 to TC21, shown one at a
 * time, with order counting the current step. initTut must run first: it builds the TC array,
 * finds NewCoreEngine on the Main Camera and locks vertical scrolling on BeLocked. Each call to
 * next hides the current step, shows the following one and sets the dialog text, color, picture
 * and continue prompt for it. After the last step, scrolling is unlocked and this object is
 * deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewTut : MonoBehaviour {
    public GameObject TC1;
    public GameObject TC2;
    public GameObject TC3;
    public GameObject TC4;
    public GameObject TC5;
    public GameObject TC6;
    public GameObject TC7;
    public GameObject TC8;
    public GameObject TC9;
    public GameObject TC10;
    public GameObject TC11;
    public GameObject TC12;
    public GameObject TC13;
    public GameObject TC14;
    public GameObject TC15;
    public GameObject TC16;
    public GameObject TC17;
    public GameObject TC18;
    public GameObject TC19;
    public GameObject TC20;
    public GameObject TC21;
    public GameObject[] TC;
    private string txtName = "TUTORIAL_TEXT_";
    public GameObject DLPanel;
    public Sprite RN;
    public Sprite you;
    private NewCoreEngine NCE;
    public int order;
    public ScrollRect BeLocked;
    public void DLPANELNext() {//点击对话框继续
        // A click on the dialog only advances steps whose prompt is the click-anywhere text. Hand
        // and panel steps show a different prompt, so those steps must be advanced by a call to
        // next from elsewhere.
        if (DLPanel.transform.FindChild("ClickAnyWhereText").GetComponent<Text>().text == GlobleV.getSystemLang("CLICK_ANY_CONTINUE")) {
            next();
        }
    }
    public void next() {
        TC[order].SetActive(false);
        order++;
        // TC holds indices 0 to 20, so reaching 21 means the last step has just been hidden.
        if (order == 21) {
            BeLocked.vertical = true;
            this.gameObject.SetActive(false);
        }
        else {
            TC[order].SetActive(true);

            if (order == 1 || order == 11) {
                DLPanel.SetActive(true);
            }
            // Step n reads the key TUTORIAL_TEXT_n; TUTORIAL_TEXT_0 is shown on the first step's
            // own panel by initTut.
            DLPanel.transform.FindChild("DLText").GetComponent<Text>().text = NCE.getLang(txtName + order.ToString());
            if (order == 7 || order == 19) {
                DLPanel.transform.FindChild("DLText").GetComponent<Text>().color = new Color32(255, 0, 0, 255);
            }
            else {
                DLPanel.transform.FindChild("DLText").GetComponent<Text>().color = new Color32(0, 0, 0, 255);
            }
            if (order == 2){
                DLPanel.transform.FindChild("InterfaceImage").gameObject.SetActive(false);
            }
            if (order == 3)
            {
                DLPanel.transform.FindChild("InterfaceImage").gameObject.SetActive(true);
                DLPanel.transform.FindChild("InterfaceImage").GetComponent<Image>().overrideSprite = you;
            }
            if (order == 4) {
                DLPanel.transform.FindChild("InterfaceImage").GetComponent<Image>().overrideSprite = RN;
            }
            // The prompt defaults to click-anywhere. Steps 5, 6, 8, 9, 10, 13, 15 and 16 ask for
            // the hand, and steps 11 and 12 ask for the panel, which also decides whether
            // DLPANELNext will accept a click.
            bool isAnyWhere = true;
            if (!DLPanel) {
                isAnyWhere = false;
            }
            if (order == 5 || order == 6 || order == 8 || order == 9 
				|| order == 10 || order == 15 || order == 16||order == 13) {
                isAnyWhere = false;
                DLPanel.transform.FindChild("ClickAnyWhereText").GetComponent<Text>().text = GlobleV.getSystemLang("CLICK_HAND_CONTINUE");
            }
            if (order == 11 || order == 12) {
                isAnyWhere = false;
                DLPanel.transform.FindChild("ClickAnyWhereText").GetComponent<Text>().text = GlobleV.getSystemLang("CLICK_PANEL_CONTINUE");
            }
            if (isAnyWhere) {
                DLPanel.transform.FindChild("ClickAnyWhereText").GetComponent<Text>().text = GlobleV.getSystemLang("CLICK_ANY_CONTINUE");
            }
        }
    }
    public void initTut() {
		TC = new GameObject[] { TC1, TC2, TC3, TC4, TC5, TC6, TC7, TC8, TC9, TC10,
            TC11, TC12, TC13, TC14, TC15, TC16, TC17, TC18, TC19, TC20, TC21 };
        // Turning TC1 off and on again makes Unity run its disable and enable callbacks even when
        // it was already active.
        TC1.SetActive(false);
        TC1.SetActive(true);
        BeLocked.vertical = false;
        NCE = GameObject.Find("Main Camera").GetComponent<NewCoreEngine>();
        if(GlobleV.Language != "Eng")
        {
			TC1.transform.FindChild ("TutInsText").GetComponent<Text>().text = GlobleV.Steamwave(NCE.getLang("TUTORIAL_TEXT_0"));
        }
        else
        {
			TC1.transform.FindChild ("TutInsText").GetComponent<Text>().text = NCE.getLang("TUTORIAL_TEXT_0");
        }
        
        TC1.transform.FindChild ("ContinueText").GetComponent<Text>().text = GlobleV.getSystemLang("CLICK_CONTINUE");
    }
	// Update is called once per frame
	void Update () {
	
	}
}
