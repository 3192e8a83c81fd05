/*
 * Runs an intro dialogue and then a step-by-step tutorial. pic_goto, called on each tap of the
 * intro, changes the picture and calls s_goon, which shows the next serihu line. After the last
 * line, s_goon sets jiang, which turns on the tutorial. From then on, each tap handler calls
 * jiang_goon only when jiang_s equals the step that handler owns; jiang_goon shows one ZS panel
 * with its jiangse line. After the last step, first_tap hides this object.
 */
using UnityEngine;
using UnityEngine.UI;
public class XS : MonoBehaviour {

	public GameObject Dialog;
	public GameObject face;
	public  GameObject ZS1;
	public GameObject ZS2;
	public GameObject ZS3;
	public GameObject ZS4;
	public GameObject ZS5;
	public GameObject ZS6;
	public GameObject ZS7;
	public GameObject ZS8;
	public GameObject ZS9;
	public GameObject ZS10;
	public GameObject ZS11;
    public GameObject ZS12;
    public GameObject ZS13;
    private bool jiang;
	private int n_p;
	private int n_s;
	private int jiang_s;
	/// <summary>
	/// Sprite resource names; pic_goto loads entries 1 to 5 and never entry 0, because it
	/// increments n_p before loading.
	/// </summary>
	private string[] pic = new string[]{"XS1","XS2","XS2","XS3","XS4","XS3"};
	private string[] serihu = new string[]{"這裡是哪裡?我是誰?","玩家……玩家……","夏洛特:你的名字是玩家，你因為時光機的回溯，失去了記憶，但成功的回到了史前時代。","玩家: 你又是誰?","夏洛特: 我是當初與你隨行的人形機器人，負責幫助你回到現代，先告訴你回去的方法吧!!"};
	private string[] jiangse = new string[]{"夏洛特:左右兩排是一樣的，顯示出元素的分類。","夏洛特:我們先點擊左邊的其中一個，在點擊右邊的其中一個。","夏洛特:我們先點擊左邊的其中一個，在點擊右邊的其中一個。","夏洛特:我們就會看到顯示出可以使用的元素，點擊兩邊的元素來進行合成。","夏洛特:我們就會看到顯示出可以使用的元素，點擊兩邊的元素來進行合成。","夏洛特:我們就會看到顯示出可以使用的元素，點擊兩邊的元素來進行合成。","夏洛特:我們就會看到顯示出可以使用的元素，點擊兩邊的元素來進行合成。","夏洛特:哇!好厲害!就是這樣!你合成出了石器!","夏洛特:當合成出了地圖上框框內的元素，框框内的元素就会消失，注意到背景中的人手里出现了石器吗？。","夏洛特:若要破關，需要完全關卡裡面的所有目標元素，若你始終想不出答案，灰色的元素可以透過點擊框框來查閱提示。","夏洛特:這就是提示的頁面， 現在反回關卡~","夏洛特:出了本关以外一般關卡都不只有1頁，因此要確認每頁的目標元素都解出來才能破關呦~","夏洛特:現在就來破解關卡吧~~~"};
	/// <summary>
	/// Hides every tutorial panel, so only the panel for the current step is shown.
	/// </summary>
	void close_all(){
			ZS1.SetActive(false);
		    ZS2.SetActive(false);
	 		ZS3.SetActive(false);
			ZS4.SetActive(false);
			ZS5.SetActive(false);
			ZS6.SetActive(false);
			ZS7.SetActive(false);
			ZS8.SetActive(false);
			ZS9.SetActive(false);
			ZS10.SetActive(false);
			ZS11.SetActive(false);
            ZS12.SetActive (false);
            ZS13.SetActive(false);
	}


    public void first_tap() {
        // first_tap owns steps 0, 1, 4, 7, 8, 9 and 12; the other steps wait for their own
        // handlers. At step 13, after all panels have been shown, it hides the tutorial.
        if ((jiang_s == 0 || jiang_s == 1 || jiang_s == 4 || jiang_s == 7 || jiang_s==8||jiang_s==9||jiang_s==12) && jiang)
        {

            jiang_goon();
        }
        else if( jiang_s==13)
		{
            this.gameObject.SetActive(false);

		}
    }
    public void ren_tap()
    {
        if (jiang_s == 2 && jiang)
            jiang_goon();
    }

    public void shi_tap()
    {
        if (jiang_s == 3 && jiang)
            jiang_goon();
    
    }

    public void shangren()
    {
        if (jiang_s == 5 && jiang)
            jiang_goon();
    
    }
    public void shangshi()
    {
        if (jiang_s == 6 && jiang)
            jiang_goon();
    
    }
    public void hit_tap()
    {
        if (jiang_s == 10 && jiang)
            jiang_goon();
    }
	 public void back_tap(){
			if(jiang_s==11 && jiang)
		          jiang_goon();
	}
    public void jiang_goon()
    {
		// Plays the tap sound, shows panel ZS(jiang_s+1) with its jiangse line, then moves to the
		// next step. Example: at jiang_s 2 it shows ZS3 and jiangse[2], and leaves jiang_s at 3.
		if(jiang){
        GameObject.Find("tap").GetComponent<AudioSource>().Play();
        close_all();
		if(jiang_s == 0){ZS1.SetActive(true);}
		if(jiang_s == 1){ZS2.SetActive(true);}
		if(jiang_s == 2){ZS3.SetActive(true);}
		if(jiang_s == 3){ZS4.SetActive(true);}
		if(jiang_s == 4){ZS5.SetActive(true);}
		if(jiang_s == 5){ZS6.SetActive(true);}
		if(jiang_s == 6){ZS7.SetActive(true);}
		if(jiang_s == 7){ZS8.SetActive(true);}
		if(jiang_s == 8){ZS9.SetActive(true);}
		if(jiang_s == 9){ZS10.SetActive(true);}
		if(jiang_s == 10){ZS11.SetActive(true);}
		if(jiang_s == 11){ZS12.SetActive(true);}
		if(jiang_s == 12){ZS13.SetActive(true);}
		Text txt = GameObject.Find("DLText").GetComponent<Text>(); 
		txt.text = jiangse[jiang_s];
		jiang_s++;}
    }
    public void s_goon()
    {
        
		if (n_s < serihu.Length){
		        Text txt = GameObject.Find("DLText").GetComponent<Text>(); 
				txt.text = serihu[n_s];
				n_s++;
			}
		else if (!jiang)
		{
		    // Reached on the tap after the fifth line. Example: the sixth pic_goto call hides xs1
		    // (n_p is now 6) and then lands here.
		    jiang = true;
			face.SetActive(true);
			Text txt = GameObject.Find("DLText").GetComponent<Text>(); 
		    txt.text = "夏洛特:你現在所在的時間為史前時代";
		}
        
    }
    public void pic_goto()
    {
        // The first tap opens the dialogue box and hides xs1T.
        if (n_p == 0)
        {
            Dialog.SetActive(true);
            GameObject.Find("xs1T").SetActive(false);
        }
        n_p++;
        if (n_p < pic.Length)
        {
            Image img = GameObject.Find("xs1").GetComponent<Image>();
            img.overrideSprite = Resources.Load(pic[n_p], typeof(Sprite)) as Sprite;
        }
        else if (!jiang)
        {
            GameObject.Find("xs1").SetActive(false);
        }
        s_goon();
    }
	void Start () {
		jiang = false;
		n_p = 0;
		n_s=0;
		jiang_s=0;
		
	}
	
	// Update is called once per frame
	void Update () {

	}
}
