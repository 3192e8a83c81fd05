/*
 * Snaps a scrollbar back to zero on controlScroll, and Update repeats the snap once if the value
 * later moves away from zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewCataAnime : MonoBehaviour {

    public Scrollbar bar;
    public bool need_change = false;
    public void controlScroll()
    {
        need_change = true;
        Debug.Log(bar.value);
        if(bar.value != 0)
        {
            bar.value = 0;
        }
        Debug.Log("scrolling~");
        Debug.Log(bar.value);
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (need_change && bar.value !=0)
        {
            controlScroll();
            // Must follow controlScroll, which sets the flag again, so the repeat happens only
            // once.
            need_change = false;
            Debug.Log("gay");
        }
	}
}
