/*
 * Plays the tap sound, then passes the chosen level name to guanqia_select on the Canvas.
 */
using UnityEngine;

public class levelSelectForPrefab : MonoBehaviour {

    public void guanqia_select_for_prefab(string LevelName)
    {
        GameObject.Find("tap").GetComponent<AudioSource>().Play();
        GameObject.Find("Canvas").GetComponent<timeChoose_setting>().guanqia_select(LevelName);
    }
}
