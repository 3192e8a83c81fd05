/*
 * Starts a level scene. It publishes lvname to loadFile.guan and loads the recipes through
 * composeCal. It makes sure the level's owned-element file exists and collects the element names
 * into ele_nows. Then it hands off to loadFile.safe_start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class setLoading : MonoBehaviour {
    private static string guanqia;
    public List<string> ele_nows;
    public string lvname;

    void Start()
    {
        guanqia = lvname;
        loadFile.guan = guanqia;
        GameObject.Find("ButtonEqu").GetComponent<composeCal>().init_form();
        ele_nows = new List<string>();
        ArrayList fileList = FileManager.LoadFile(Application.persistentDataPath, guanqia + "ele_now.txt");
        // A null result means no progress file exists yet. In that case each line of the level's
        // ele_init.txt is written through CreateFile into ele_now.txt, and the file is then read
        // again.
        if (fileList == null)
        {
            ArrayList fileListInit = FileManager.LoadFile(Application.streamingAssetsPath, guanqia + "ele_init.txt");
            foreach (string item in fileListInit)
            {
                FileManager.CreateFile(Application.persistentDataPath, guanqia + "ele_now.txt", item);
            }
        }
        fileList = FileManager.LoadFile(Application.persistentDataPath, guanqia + "ele_now.txt");

        foreach (string item in fileList)
        {
            int index = item.IndexOf(" ");
            // Keeps only the text before the first space, which is the element name. A line with
            // no space would make Substring throw.
            string ele_name = item.Substring(0, index);
            ele_nows.Add(ele_name);
        }
        // Called last, after guan and ele_nows are set.
        GameObject.Find("Canvas").GetComponent<loadFile>().safe_start(guanqia);
    }
}
