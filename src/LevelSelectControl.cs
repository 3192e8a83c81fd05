/*
 * Cycles through an array of panel prefabs, replacing the instance under PanelContainer on each
 * step and updating the area title and an optional page counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectControl : MonoBehaviour {

    public GameObject[] panels;
    /// <summary>
    /// Indexed by nowIndex alongside panels, so it needs at least as many entries. Each entry is a
    /// tag for getLvListLang.
    /// </summary>
    public string[] PanelNames;
    public Transform PanelContainer;

    public int nowIndex = 0;
    public string TextObj = string.Empty;

    private void setText()
    {
        transform.FindChild("AreaText").GetComponent<Text>().text = GlobalLevelInfo.getLvListLang(PanelNames[nowIndex]);
        if(TextObj != string.Empty)
        {
            // For example, nowIndex 0 with 3 panels shows "1/3".
            GameObject.Find(TextObj).GetComponent<Text>().text = (nowIndex + 1).ToString() + "/" + panels.Length.ToString();
        }
    }

    /// <summary>
    /// Wraps from the last panel to 0; getLast wraps the other way, from 0 to panels.Length - 1.
    /// </summary>
    public void getNext()
    {
        nowIndex++;
        if (nowIndex >= panels.Length)
        {
            nowIndex = 0;
        }
        Destroy(PanelContainer.GetChild(0).gameObject);
        GameObject p = Instantiate(panels[nowIndex]);
        p.transform.SetParent(PanelContainer, false);
        setText();
    }

    public void getLast()
    {
        nowIndex--;
        if (nowIndex < 0)
        {
            nowIndex = panels.Length - 1;
        }
        Destroy(PanelContainer.GetChild(0).gameObject);
        GameObject p = Instantiate(panels[nowIndex]);
        p.transform.SetParent(PanelContainer, false);
        setText();
    }

    void Start () {
        nowIndex = 0;
        // Only the object named ContentPanel starts at GlobleV.AreaNum; others start at 0.
        if(gameObject.name == "ContentPanel")
        {
            nowIndex = GlobleV.AreaNum;
        }
        GameObject p = Instantiate(panels[nowIndex]);
        p.transform.SetParent(PanelContainer, false);
        setText();
    }
}
