using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 获取不同语言包下的本关可选文本
/// tagName 文本标签
/// </summary>
public class GetLevelLang : MonoBehaviour {
    public string TagName;
    public void getLvListLang()
    {
        // The text is looked up by TagName in the current level's language data.
        this.gameObject.GetComponent<Text>().text = GlobalLevelInfo.getLvListLang(this.TagName);
    }
    // Use this for initialization
    void Start () {
        getLvListLang();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
