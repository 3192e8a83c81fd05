/*
 * On start, chooses the CanvasScaler match mode by comparing the screen's aspect ratio with 16:9.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionChange : MonoBehaviour {

	// Use this for initialization
	void Start () {
        float setWidth = 1920;
        float setHeight = 1080;
        float currWidth = 0;
        float currHeight = 0;
        float change = 0;

        currWidth = Screen.width;
        currHeight = Screen.height;

        float setRatio = setWidth / setHeight;
        float currRatio = currWidth / currHeight;

        // A screen narrower than 16:9 (for example 4:3, 1.33 < 1.78) sets change above zero and
        // matches width. Equal or wider screens match height.
        if (currRatio < setRatio)
        {
            change = setRatio / currRatio;
        }

        CanvasScaler ca = transform.GetComponent<CanvasScaler>();
        if (change == 0)
        {
            ca.matchWidthOrHeight = 1;
        }
        else
        {
            ca.matchWidthOrHeight = 0;
        }

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
