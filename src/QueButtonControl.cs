/*
 * Sets a questionnaire button's mark sprite and clickability from the saved level state for its
 * name, using the sprites held by the QuestionShow component on the Canvas object.
 */
using UnityEngine;
using UnityEngine.UI;
public class QueButtonControl : MonoBehaviour {
    public string ancheteName;
    public void updataButtonState()
    {
        LevelInfoClass lic = GlobalLevelInfo.saveLIC[ancheteName];
        // A level counts as unlocked when it is cleared or named FIRST. An unlocked, already
        // answered one shows done and is disabled; an unanswered one shows OK and stays clickable.
        if (lic.cleared||lic.name=="FIRST")
        {
            if (lic.questioned)
            {
                this.transform.FindChild("MarkImage").GetComponent<Image>().overrideSprite = GameObject.Find("Canvas").GetComponent<QuestionShow>().done;
                this.gameObject.GetComponent<Button>().interactable = false;
            }
            else
            {
                this.gameObject.GetComponent<Button>().interactable = true;
                this.transform.FindChild("MarkImage").GetComponent<Image>().overrideSprite = GameObject.Find("Canvas").GetComponent<QuestionShow>().OK;
            }
        }
        else{
            this.transform.FindChild("MarkImage").GetComponent<Image>().overrideSprite = GameObject.Find("Canvas").GetComponent<QuestionShow>().Lock;
            this.gameObject.GetComponent<Button>().interactable = false;
        }
    }
	// Use this for initialization
	void Start () {
        updataButtonState();
	}
}
