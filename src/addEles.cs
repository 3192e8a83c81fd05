/*
 * Scene script that fills a level dropdown from GUANQIA_info.txt in the streaming assets folder
 * and writes new levels, elements and formulas into per-level text files there. Each per-level
 * file name is the selected option's text followed by a fixed suffix such as ele.txt or form.txt,
 * so the dropdown must hold at least one option before save or savef run. makeNew writes a level
 * name, then clears and refills the dropdown so the new name appears. All input and feedback go
 * through scene objects looked up by name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class addEles : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Filling the dropdown here gives save and savef a selected level from the first frame.
		readGQ ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void readGQ(){
		ArrayList aList =  FileManager.LoadFile (Application.streamingAssetsPath, "GUANQIA_info.txt");

		List<string> option = new List<string>();
		// Each loaded line becomes one option as is; AddOptions appends, so running this again
		// without ClearOptions would list every level twice.
		foreach (string eachA in aList) {
			option.Add(eachA);
		}

		GameObject.Find ("DropdownGQ").GetComponent<Dropdown> ().AddOptions (option);

	}


	public void makeNew(){
		string new_gq_name = GameObject.Find ("Text_gq_n").GetComponent<Text> ().text;
		FileManager.CreateFile (Application.streamingAssetsPath, "GUANQIA_info.txt", new_gq_name);
		GameObject.Find ("hint").GetComponent<Text> ().text = "已添加" + new_gq_name;

		// Clearing first stops readGQ from appending a second copy of the existing levels.
		GameObject.Find ("DropdownGQ").GetComponent<Dropdown> ().ClearOptions ();
		readGQ ();
	}


	public void save(){

		Dropdown dropdownGQ = GameObject.Find ("DropdownGQ").GetComponent<Dropdown> ();
		// The level key is the option's visible text, so an option named LEVEL1 sends the writes
		// below to LEVEL1ele.txt and similar files.
		string guan = dropdownGQ.options [dropdownGQ.value].text;

		string new_ele = GameObject.Find ("Text_ele_n").GetComponent<Text> ().text;
		string new_cata = GameObject.Find ("Text_cata_n").GetComponent<Text> ().text;

		// Element lines are name, one space, category; composeCal reads the name as everything
		// before the first space.
		FileManager.CreateFile (Application.streamingAssetsPath, guan+"ele.txt", new_ele+" "+new_cata);
		GameObject.Find ("hint").GetComponent<Text> ().text = "已添加"+new_ele+" "+new_cata;

		//判断是否为初始元素
		if (GameObject.Find ("Toggle").GetComponent<Toggle> ().isOn) {
			FileManager.CreateFile (Application.streamingAssetsPath, guan+"ele_init.txt", new_ele+" "+new_cata);
		}
		//判断是否需要地图解锁
		if (GameObject.Find ("Text_map_n").GetComponent<Text> ().text != string.Empty) {
			// Map lines pair the element name with the map field text and are written only when
			// that field has text.
			FileManager.CreateFile (Application.streamingAssetsPath, guan+"ele_map.txt", new_ele+" "+GameObject.Find ("Text_map_n").GetComponent<Text> ().text);
		}


	}

	public void savef(){
		Dropdown dropdownGQ = GameObject.Find ("DropdownGQ").GetComponent<Dropdown> ();
		string guan = dropdownGQ.options [dropdownGQ.value].text;

		string new_form_ele1 = GameObject.Find ("Text_ele_n").GetComponent<Text> ().text;
		string new_form_ele2 = GameObject.Find ("Text_ele2_n").GetComponent<Text> ().text;
		string new_form_res = GameObject.Find ("Text_res_n").GetComponent<Text> ().text;
		string new_form_res2 = GameObject.Find ("Text_res2_n").GetComponent<Text> ().text;
		string new_form_res3 = GameObject.Find ("Text_res3_n").GetComponent<Text> ().text;

		// Each result is its own line ele1 ele2 result, so a pair with three results gives three
		// lines with the same inputs, and composeCal.CalForm collects every line matching the
		// pair.
		FileManager.CreateFile (Application.streamingAssetsPath, guan+"form.txt", new_form_ele1+" "+new_form_ele2+" "+new_form_res);
		if (new_form_res2 != string.Empty) {
			FileManager.CreateFile (Application.streamingAssetsPath, guan+"form.txt", new_form_ele1+" "+new_form_ele2+" "+new_form_res2);
		}
		if (new_form_res3 != string.Empty) {
			FileManager.CreateFile (Application.streamingAssetsPath, guan+"form.txt", new_form_ele1+" "+new_form_ele2+" "+new_form_res3);
		}
		GameObject.Find ("hint").GetComponent<Text> ().text = "已添加"+new_form_ele1+" "+new_form_ele2+"相关公式";

		//判断是否需要更改提示
		if (GameObject.Find ("Texthint").GetComponent<Text> ().text != string.Empty) {
			FileManager.CreateFile (Application.streamingAssetsPath, guan+"hint.txt", new_form_ele1+" "+new_form_ele2+" "+GameObject.Find ("Texthint").GetComponent<Text> ().text);
		}
		//判断是否需要说明
		if (GameObject.Find ("Textexp").GetComponent<Text> ().text != string.Empty) {
			// Hint and explanation lines use the same ele1 ele2 prefix, which CalForm and getHint
			// match against the chosen pair.
			FileManager.CreateFile (Application.streamingAssetsPath, guan+"exp.txt", new_form_ele1+" "+new_form_ele2+" "+GameObject.Find ("Textexp").GetComponent<Text> ().text);
		}
	}

}
