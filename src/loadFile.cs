/*
 * Drives the combination screen for the level named by the static guan. safe_start reads the
 * owned-element file, whose lines are "element category". From it, it builds a deduplicated
 * category list padded with four "NONE" entries and shows it in two scrollable strips of four
 * icons. Picking a category fills that strip's ten element slots. Picking an element puts it in
 * one of two operand slots. clickUp and clickDown move a strip by one entry while keeping four
 * entries in view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class loadFile : MonoBehaviour {
	/// <summary>
	/// The level key that prefixes every file name and texture path; setLoading.Start assigns it.
	/// </summary>
	public static string guan;

    /// <summary>
    /// Distinct categories followed by four "NONE" pads, so a window of four entries never runs
    /// past the end of the list.
    /// </summary>
    public List<string> cata_list;
    public List<string> ele_list1;
    public List<string> ele_list2;
    /// <summary>
    /// pic_num_1 and pic_num_2 are the indexes of the first category shown in strips 1 and 2.
    /// </summary>
    public int pic_num_1;
    public int pic_num_2;
    public string cal_ele_1;
    public string cal_ele_2;

    /// <summary>
    /// Records whether the function panel was last opened, so openSetting alternates between the
    /// open and close triggers.
    /// </summary>
    private bool setting = false;

	public void openSetting(){
        if (!setting)
        {
            GameObject setting_panel = GameObject.Find("function_panel");
            setting_panel.GetComponent<Animator>().SetTrigger("open");
            
            setting = true;
        }
        else
        {
            GameObject setting_panel = GameObject.Find("function_panel");
            setting_panel.GetComponent<Animator>().SetTrigger("close");
            setting = false;
        }
        
	}

	

	public void reserve(){

        // Deletes this level's owned-element progress, then returns to the time-choose scene.
        string filename_now = guan + "ele_now.txt";
        
		FileManager.DeleteFile(Application.persistentDataPath, filename_now);

		SceneManager.LoadScene ("time-choose");
	}

    public void clickUp(int n)
    {
        if (n == 1)
        {
            // Scrolls only if the entry that would become the fourth visible one is not "NONE".
            // With 5 categories, pic_num stops at 1, showing indices 1 to 4, because index 5 is a
            // pad. With fewer than four categories it never moves.
            int begin_num = pic_num_1 + 1;
            if (cata_list[begin_num + 3] != "NONE")
            {
                pic_num_1 = begin_num;
                showCata();
            }
        }
        else
        {
            int begin_num = pic_num_2 + 1;
            if (cata_list[begin_num + 3] != "NONE")
            {
                pic_num_2 = begin_num;
                showCata();
            }
        }
    }

    public void clickDown(int n)
    {
        if (n == 1)
        {
            // Stops at index 0 and does not wrap around.
            int begin_num = pic_num_1 - 1;
            if (begin_num >= 0)
            {
                pic_num_1 = begin_num;
                showCata();
            } 
        }
        else
        {
            int begin_num = pic_num_2 - 1;
            if (begin_num >= 0)
            {
                pic_num_2 = begin_num;
                showCata();
            }
        }
    }

    /// <summary>
    /// stripAndSlot packs strip and slot: tens digit is the strip (1, or any other value for
    /// strip 2), units digit is the 1-based slot. For example, 23 gives strip 2, slot offset 2.
    /// </summary>
    public void getEle(int stripAndSlot)
    {
        // All three result images are reset to the NONE icon before a new category is shown.
        Image source_image = GameObject.Find("Cal_ele_res").GetComponent<Image>();
        source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + "NONE", typeof(Sprite)) as Sprite;

        source_image = GameObject.Find("Cal_ele_res2").GetComponent<Image>();
        source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + "NONE", typeof(Sprite)) as Sprite;

        source_image = GameObject.Find("Cal_ele_res3").GetComponent<Image>();
        source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + "NONE", typeof(Sprite)) as Sprite;

        int n = stripAndSlot % 10 - 1;
        int m = stripAndSlot / 10;
        int cat_num;
        if (m == 1)
        {
            cat_num = pic_num_1 + n;
        }
        else
        {
            cat_num = pic_num_2 + n;
        }
        // The strip offset plus the slot can land on a "NONE" pad. A pad matches no element, so
        // the strip's slots end up blank.
        string cat_name = cata_list[cat_num];

        ArrayList fileList = FileManager.LoadFile(Application.persistentDataPath, guan + "ele_now.txt");

        List<string> ele_now_list = new List<string>();

        foreach (string item in fileList)
        {
            // Splits at the first space: the element name comes before it and the category after
            // it. A line with no space makes IndexOf return -1, and Substring then throws.
            int index = item.IndexOf(" ");
            string ele_name = item.Substring(0, index);
            string cata_name = item.Substring(index + 1);
            if (cata_name == cat_name)
            {
                ele_now_list.Add(ele_name);
            }
        }


        if (m == 1)
        {
            // The full list is kept in the same order as the slots, so showEleOne's slot index
            // maps straight onto it.
            ele_list1 = ele_now_list;
            // All ten slots are cleared before filling. Elements beyond the tenth in a category
            // are not shown.
            for (int i = 1; i < 11; i++)
            {
                string n_t = i.ToString();
                Image c_source_image = GameObject.Find("ele_1_" + n_t).GetComponent<Image>();
                c_source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + "NONE", typeof(Sprite)) as Sprite;
            }
            for (int i = 1; i < ele_list1.Count + 1; i++)
            {
                if (i <= 10)
                {
                    string n_t = i.ToString();
                    Image c_source_image = GameObject.Find("ele_1_" + n_t).GetComponent<Image>();
                    c_source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + ele_list1[i-1], typeof(Sprite)) as Sprite;
                }
            }
        }
        else
        {
            ele_list2 = ele_now_list;
            for (int i = 1; i < 11; i++)
            {
                string n_t = i.ToString();
                Image c_source_image = GameObject.Find("ele_2_" + n_t).GetComponent<Image>();
                c_source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + "NONE", typeof(Sprite)) as Sprite;
            }
            for (int i = 1; i < ele_list2.Count + 1; i++)
            {
                if (i <= 10)
                {
                    string n_t = i.ToString();
                    Image c_source_image = GameObject.Find("ele_2_" + n_t).GetComponent<Image>();
                    c_source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + ele_list2[i-1], typeof(Sprite)) as Sprite;
                }
            }
        }
    }

    public void showEleOne(int st)
    {
        Image source_image = GameObject.Find("Cal_ele_res").GetComponent<Image>();
        source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + "NONE", typeof(Sprite)) as Sprite;
        // An index past the list, meaning an empty slot, leaves cal_ele_1 and its image unchanged.
        // showEleTwo does the same for strip 2.
        if (st < ele_list1.Count)
        {
            cal_ele_1 = ele_list1[st];
            Image ele_source_image = GameObject.Find("Cal_ele_1").GetComponent<Image>();
            ele_source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + cal_ele_1, typeof(Sprite)) as Sprite;
        }
    }

    public void showEleTwo(int st)
    {
        Image source_image = GameObject.Find("Cal_ele_res").GetComponent<Image>();
        source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + "NONE", typeof(Sprite)) as Sprite;

        if (st < ele_list2.Count)
        {
            cal_ele_2 = ele_list2[st];
            Image ele_source_image = GameObject.Find("Cal_ele_2").GetComponent<Image>();
            ele_source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + cal_ele_2, typeof(Sprite)) as Sprite;
        }
    }

    /// <summary>
    /// Each strip draws four consecutive entries from its own offset, and pads show the NONE icon.
    /// </summary>
    public void showCata()
    {
        for (int m = pic_num_1; m < pic_num_1 + 4; m++)
        {
            string n = (m - pic_num_1 + 1).ToString();
            Image source_image = GameObject.Find("cata_1_" + n).GetComponent<Image>();
            source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + cata_list[m], typeof(Sprite)) as Sprite;
        }

        for (int m = pic_num_2; m < pic_num_2 + 4; m++)
        {
            string n = (m - pic_num_2 + 1).ToString();
            Image source_image = GameObject.Find("cata_2_" + n).GetComponent<Image>();
            source_image.overrideSprite = Resources.Load("textures/" + guan + "/icon/" + cata_list[m], typeof(Sprite)) as Sprite;
        }
    }

    public void safe_start(string gq)
    {
        setting = false;

        pic_num_1 = 0;
        pic_num_2 = 0;
        string filename_now = guan + "ele_now.txt";
        // Resets both strips to the start and rebuilds the categories from the current file.
        ArrayList fileList = FileManager.LoadFile(Application.persistentDataPath, filename_now);

        cata_list = new List<string>();
        foreach (string item in fileList)
        {
            int index = item.IndexOf(" ");
            string list_obj = item.Substring(index + 1);
            cata_list.Add(list_obj);
        }
        // The HashSet removes duplicate categories. Its enumeration order is not guaranteed to
        // follow file order.
        HashSet<string> set_n = new HashSet<string>(cata_list);
        cata_list = new List<string>(set_n);
        cata_list.Add("NONE");
        cata_list.Add("NONE");
        cata_list.Add("NONE");
        cata_list.Add("NONE");

        showCata();

        // Then repaints the map and refreshes the hint button from the new state.
        LoadMap.paintmap();

        GameObject.Find("HintButton").GetComponent<getHint>().updateGet();

    }
    


	// Use this for initialization
	void Start () {
        
    }

	// Update is called once per frame
	void Update () {
	
	}
}
