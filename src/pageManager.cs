/*
 * Switches between up to eleven page objects set in the inspector, with curr kept within min to
 * max. After each move it shows the page number in page_num and repaints the map. clickMAP reacts
 * to a map element according to its LoadMap.state. State 0 opens a panel with the element's map
 * image and a message that it cannot be combined yet. State 1 opens the hint panel for a recipe
 * that makes the element from owned elements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class pageManager : MonoBehaviour
{

    public GameObject p1;
    public GameObject p2;
    public GameObject p3;
    public GameObject p4;
    public GameObject p5;
    public GameObject p6;
    public GameObject p7;
    public GameObject p8;
    public GameObject p9;
    public GameObject p10;
    public GameObject p11;
    /// <summary>
    /// curr is read from the page_num text in Start, so that text must parse as an integer.
    /// </summary>
    public int min;
    public int max;
    public int curr;

    /// <summary>
    /// Every assigned page is hidden first. Then p1 or p2 is shown when curr is 1 or 2, and any
    /// other value leaves all pages hidden.
    /// </summary>
    public void showPage()
    {
        if (p1)
        {
            p1.SetActive(false);
        }

        if (p2)
        {
            p2.SetActive(false);
        }

        if (p3)
        {
            p3.SetActive(false);
        }

        if (p4)
        {
            p4.SetActive(false);
        }

        if (p5)
        {
            p5.SetActive(false);
        }

        if (p6)
        {
            p6.SetActive(false);
        }

        if (p7)
        {
            p7.SetActive(false);
        }

        if (p8)
        {
            p8.SetActive(false);
        }

        if (p9)
        {
            p9.SetActive(false);
        }

        if (p10)
        {
            p10.SetActive(false);
        }

        if (p11)
        {
            p11.SetActive(false);
        }
        if (curr == 1)
        {
            p1.SetActive(true);
        }
        if(curr == 2)
        {
            p2.SetActive(true);
        }
    }

    public void up()
    {
        // Stops at max without wrapping, and down stops at min. The label and the map refresh even
        // when curr does not change.
        if (curr + 1 <= max)
        {
            curr++;
        }
        GameObject.Find("page_num").GetComponent<Text>().text = curr.ToString();
        showPage();
        LoadMap.paintmap();
    }

    public void down()
    {
        if (curr - 1 >= min)
        {
            curr--;
        }
        GameObject.Find("page_num").GetComponent<Text>().text = curr.ToString();
        showPage();
        LoadMap.paintmap();
    }

    /// <summary>
    /// A linear membership test with string equality that returns true if any entry matches.
    /// </summary>
    public static bool is_in(string ele, List<string> list)
    {
        bool ret = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == ele)
            {
                ret = true;
            }
        }
        return ret;
    }

    public void clickMAP(string name)
    {
        GameObject click_one = GameObject.Find("element" + name);
        // States other than 0 and 1 do nothing.
        int state = click_one.GetComponent<LoadMap>().state;
        List<string> ele_nows = GameObject.Find("Canvas").GetComponent<setLoading>().ele_nows;
        if (state == 0)
        {
            GameObject.Find("ButtonEqu").GetComponent<composeCal>().AP.SetActive(true);
            Image source_image = GameObject.Find("anime_res_1_over").GetComponent<Image>();
            source_image.overrideSprite = Resources.Load("textures/" + loadFile.guan + "map/" + name + state, typeof(Sprite)) as Sprite;
            source_image.color = new Color(255, 255, 255, 255);
            GameObject.Find("JIESHAO").GetComponent<Text>().color = new Color32(50, 50, 50, 255);
            
            GameObject.Find("JIESHAO").GetComponent<Text>().text = "你目前还无法合成这个元素：" + name;
            GameObject.Find("animePanel").GetComponent<COM_Back>().clicks = true;
        }
        if (state == 1)
        {
            GameObject.Find("HintButton").GetComponent<getHint>().hint.SetActive(true);
            int num = -1;
            composeCal CAL = GameObject.Find("ButtonEqu").GetComponent<composeCal>();
            ArrayList fileList = FileManager.LoadFile(Application.streamingAssetsPath, loadFile.guan + "hint.txt");
            List<string> ele_nows_temp = GameObject.Find("Canvas").GetComponent<setLoading>().ele_nows;
            // Scans every recipe. The last one whose two inputs are both owned and whose result is
            // name wins, and its index picks the matching line of hint.txt. If none matches, num
            // stays -1 and fileList[num] throws.
            for (int i = 0; i < CAL.form_ele1.Count; i++)
            {
                if (is_in(CAL.form_ele1[i], ele_nows_temp) && is_in(CAL.form_ele2[i], ele_nows_temp) && CAL.form_res[i] == name)
                {
                    num = i;
                }
            }
            string hintLine = fileList[num].ToString();

            int index = hintLine.LastIndexOf(" ");
            string data = hintLine.Substring(index + 1);
            // shownum tells getHint which recipe index the hint refers to.
            GameObject.Find("HintButton").GetComponent<getHint>().shownum = num;

            Image source_image_temp = GameObject.Find("Hint_res").GetComponent<Image>();
            source_image_temp.overrideSprite = Resources.Load("textures/" + loadFile.guan + "/icon/" + name, typeof(Sprite)) as Sprite;


            Text txt = GameObject.Find("HintText").GetComponent<Text>();
            txt.text = "想一想怎么样可以得到" + name;
        }
    }
    // Use this for initialization
    void Start()
    {
        curr = int.Parse(GameObject.Find("page_num").GetComponent<Text>().text);
        showPage();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
