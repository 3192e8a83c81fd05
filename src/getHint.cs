/*
 * Picks a hint for a formula the player can already make but has not yet found. updateGet scans
 * composeCal's parallel formula lists and keeps each result absent from setLoading.ele_nows,
 * present in the level's element list, and whose two inputs are both in ele_nows; it needs
 * composeCal.init_form to have run. openHintP picks one such formula at random and shows its
 * result with question icons for the inputs, and showMoreHint then shows that formula's hint text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class getHint : MonoBehaviour {
	public List<string> youCanGet;
	/// <summary>
	/// YCGnum[k] is the formula index of youCanGet[k], letting openHintP return to the inputs.
	/// </summary>
	public List<int> YCGnum;
	public GameObject hint;
	public int shownum;

	public void updateGet(){
		youCanGet = new List<string> ();
		YCGnum = new List<int> ();
		List<string> in1_list = GameObject.Find ("ButtonEqu").GetComponent<composeCal> ().form_ele1;
		List<string> in2_list = GameObject.Find ("ButtonEqu").GetComponent<composeCal> ().form_ele2;
		List<string> res_list = GameObject.Find ("ButtonEqu").GetComponent<composeCal> ().form_res;
		List<string> level_eles = GameObject.Find ("ButtonEqu").GetComponent<composeCal> ().eles;
		List<string> found_eles = GameObject.Find ("Canvas").GetComponent<setLoading> ().ele_nows;
		for (int i = 0; i < res_list.Count; i++) {
			bool notFound = true;
			bool notInLevel = true;
			string res = res_list [i];
			string in1 = in1_list [i];
			string in2 = in2_list [i];
			foreach (string ele in found_eles) {
				if (ele == res) {
					notFound = false;
				}
			}
			foreach (string ele in level_eles) {
				if (ele == res) {
					notInLevel = false;
				}
			}

			bool found1 = false;
			bool found2 = false;
			if (notFound && !notInLevel) {
				foreach(string ele in found_eles){
					if(ele == in1){
						found1 = true;
					}
					if(ele == in2){
						found2 = true;
					}
				}
				// With found elements A and B and a line A B C for an unfound in-level C, C is
				// added with its index.
				if(found1 && found2){
				youCanGet.Add (res);
				YCGnum.Add (i);
				}
			}
		}
	}

	public void showMoreHint (){
		ArrayList hints = FileManager.LoadFile (Application.streamingAssetsPath, loadFile.guan + "hint.txt");
		// shownum is a form.txt index used on hint.txt, so both files must list formulas line for
		// line in the same order; the text after the last space is shown.
		string inS = hints [shownum].ToString ();
		int post2 = inS.LastIndexOf (" ");
		string fIn3 = inS.Substring (post2 + 1);
		Text hintN = GameObject.Find ("HintText").GetComponent<Text> ();
		hintN.text = fIn3;
	}

	public void closeHint(){
		hint.SetActive (false);
	}

	public void openHintP(){
		hint.SetActive (true);
		if (youCanGet.Count > 0) {
		// Int Random.Range excludes its upper bound, so this is a valid youCanGet index, then
		// mapped to the formula index; with no candidates the panel opens with its previous
		// content.
		shownum = UnityEngine.Random.Range (0, youCanGet.Count);
		shownum = YCGnum [shownum];
		string hits = GameObject.Find ("ButtonEqu").GetComponent<composeCal> ().form_ele1 [shownum];
		string hits2 = GameObject.Find ("ButtonEqu").GetComponent<composeCal> ().form_ele2 [shownum];
		string hitr = GameObject.Find ("ButtonEqu").GetComponent<composeCal> ().form_res [shownum];
		
		Image hitIma = GameObject.Find ("Hint_res").GetComponent<Image> ();
		hitIma.overrideSprite = Resources.Load ("textures/" + loadFile.guan + "/icon/" + hitr, typeof(Sprite)) as Sprite;
		hitIma = GameObject.Find ("Hint_2").GetComponent<Image> ();
		hitIma.overrideSprite = Resources.Load ("textures/" + loadFile.guan + "/icon/ASK", typeof(Sprite)) as Sprite;
		hitIma = GameObject.Find ("Hint_1").GetComponent<Image> ();
		hitIma.overrideSprite = Resources.Load ("textures/" + loadFile.guan + "/icon/ASK", typeof(Sprite)) as Sprite;

		Text hintN = GameObject.Find ("HintText").GetComponent<Text> ();
		hintN.text = "想一想怎么样可以得到"+hitr;
			}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
