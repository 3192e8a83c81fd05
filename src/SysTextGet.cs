using UnityEngine;
using UnityEngine.UI;
# pragma warning disable CS0618
/// <summary>
/// Fills the sibling Text with the system string for TagName at start and whenever getSysLang is
/// called again.
/// </summary>
public class SysTextGet : MonoBehaviour {
    public string TagName;

	// Use this for initialization
	void Start () {
        getSysLang();
	}
	
	// Update is called once per frame
	void Update () {
	}
    public void getSysLang()
    {
        GetComponent<Text>().text = GlobleV.getSystemLang(TagName);
    }
}
