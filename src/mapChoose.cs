using UnityEngine;

using UnityEngine.UI;

public class mapChoose : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GlobleV.init();
        GameObject.Find("PointText").GetComponent<Text>().text = GlobleV.point.ToString();
        // Once the tutorial fire achievement is cleared, this object removes itself.
        if(gameObject.GetComponent<DataSavingManager>().findClearAche("LEVEL_TUTORIAL", "GET_ELE_FIRE"))
        {
            Destroy(gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
