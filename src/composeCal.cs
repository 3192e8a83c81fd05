/*
 * Combines the two elements chosen in loadFile against a per-level formula table and drives the
 * result animation. init_form fills three parallel lists from the level's form.txt, where index i
 * means form_ele1[i] with form_ele2[i] gives form_res[i], and collects the level's element names
 * from ele.txt; it must run before CalForm or getHint read them. CalForm matches the pair in
 * either order and records any result not yet in ele_now.txt under the persistent data path. It
 * then plays a sound and either shows failure icons or sets an animator trigger chosen by how many
 * results matched. show reveals result texts and icons for one slot layout and may advance the
 * tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class composeCal : MonoBehaviour {

	public List<string> form_ele1;
	public List<string> form_ele2;
	public List<string> form_res;
	public List<string> eles;

	public GameObject AP;

	/// <summary>
	/// i picks the slot layout CalForm fills: 0 for one result in slot 1, 1 for two results in
	/// slots 2 and 3, 2 for all three; any other value applies only the shared colour changes and
	/// the tutorial check.
	/// </summary>
	public void show(int i){

		NewCoreEngine cor = GameObject.Find ("Main Camera").GetComponent<NewCoreEngine> ();

		GameObject.Find ("JIESHAO").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
		GameObject.Find ("NewImage").GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);

		if (i == 0) {
			Image ch = GameObject.Find ("anime_res_1_over").GetComponent<Image> ();
			ch.color = new Color (255, 255, 255, 255);

			cor.animePanel.transform.FindChild ("output2Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
			cor.animePanel.transform.FindChild ("output2Cata").FindChild ("Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
			cor.animePanel.transform.FindChild ("output2Cata").FindChild ("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
		}

		if (i == 1) {
			Image ch = GameObject.Find ("anime_res_2_over").GetComponent<Image> ();
			ch.color = new Color (255, 255, 255, 255);
			ch = GameObject.Find ("anime_res_3_over").GetComponent<Image> ();
			ch.color = new Color (255, 255, 255, 255);

			cor.animePanel.transform.FindChild ("output1Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
			cor.animePanel.transform.FindChild ("output3Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
			cor.animePanel.transform.FindChild ("output1Cata").FindChild ("Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
			cor.animePanel.transform.FindChild ("output3Cata").FindChild ("Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
			cor.animePanel.transform.FindChild ("output1Cata").FindChild ("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
			cor.animePanel.transform.FindChild ("output3Cata").FindChild ("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);


		}
		if (i == 2) {
			Image ch = GameObject.Find ("anime_res_1_over").GetComponent<Image> ();
			ch.color = new Color (255, 255, 255, 255);
			ch = GameObject.Find ("anime_res_2_over").GetComponent<Image> ();
			ch.color = new Color (255, 255, 255, 255);
			ch = GameObject.Find ("anime_res_3_over").GetComponent<Image> ();
			ch.color = new Color (255, 255, 255, 255);

			cor.animePanel.transform.FindChild ("output1Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
			cor.animePanel.transform.FindChild ("output2Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
			cor.animePanel.transform.FindChild ("output3Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
			cor.animePanel.transform.FindChild ("output1Cata").FindChild ("Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
			cor.animePanel.transform.FindChild ("output2Cata").FindChild ("Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
			cor.animePanel.transform.FindChild ("output3Cata").FindChild ("Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
			cor.animePanel.transform.FindChild ("output1Cata").FindChild ("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
			cor.animePanel.transform.FindChild ("output2Cata").FindChild ("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);
			cor.animePanel.transform.FindChild ("output3Cata").FindChild ("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 255);


		}

		// The Find check lets scenes without TutCanvas run this; only tutorial step 10 advances
		// here.
		if (GameObject.Find ("TutCanvas")) {
			NewTut nt = GameObject.Find ("TutCanvas").GetComponent<NewTut> ();
			Debug.Log (nt.order);
			if (nt.order == 10) {
				nt.next ();
			}
		}

	}
	public void CalForm(){//计算方法

		// The pair comes from loadFile on the Canvas, and its static guan is the level key
		// prefixing every file and texture path below.
		string Cal_ele1 = GameObject.Find ("Canvas").GetComponent<loadFile> ().cal_ele_1;
		string Cal_ele2 = GameObject.Find ("Canvas").GetComponent<loadFile> ().cal_ele_2;

		string guan = loadFile.guan;

		bool isFind = false;//是否合成成功
		string findEle1 = "NONE";
		string findEle2 = "NONE";

		List<string> ress = new List<string> ();//新建List储存结果元素

		// Every formula line is checked rather than stopping at the first match, so a pair with
		// several lines adds one entry to ress per line, in file order.
		for (int i = 0; i < form_ele1.Count; i++) {
			string sfe1 = form_ele1 [i];
			string sfe2 = form_ele2 [i];
			string sfr = form_res [i];
				// Order does not matter: with a line A B C, choosing B then A also matches.
				if ((sfe1 == Cal_ele1 && sfe2 == Cal_ele2) || (sfe2 == Cal_ele1 && sfe1 == Cal_ele2)) {
				ress.Add (sfr);//储存找到的元素
				isFind = true;
				findEle1 = Cal_ele1;
				findEle2 = Cal_ele2;
//				查找创造出来的元素是否已经图鉴
				bool isNewEle = true;
				// ele_now.txt is re-read for each match, so a result recorded by an earlier match
				// in this loop already counts as known.
				ArrayList eleNowArr = FileManager.LoadFile (Application.persistentDataPath,guan+"ele_now.txt");
				foreach (string testAInFile in eleNowArr){
					if (testAInFile.Substring (0, testAInFile.IndexOf (" ")) == sfr) {
						isNewEle = false;
					}
				}
				if (isNewEle) {//如果没找到，创建一个图鉴
					ArrayList listB = FileManager.LoadFile (Application.streamingAssetsPath ,guan+"ele.txt");

					foreach (string eleB in listB) {
						if (eleB.Substring (0, eleB.IndexOf (" ")) == sfr) {
							// The full ele.txt line, name and category, is copied to the player's
							// ele_now.txt and the name added to setLoading.ele_nows, which getHint
							// reads as the found set.
							FileManager.CreateFile (Application.persistentDataPath, guan+"ele_now.txt", eleB);
							GameObject.Find ("Canvas").GetComponent<setLoading> ().ele_nows.Add (sfr);
						}
					}
					// safe_start runs once for each newly recorded result.
					GameObject.Find ("Canvas").GetComponent<loadFile> ().safe_start (guan);
				}
			}
		}
			//判断是否成功
			if (!isFind ) {
				AudioSource wrong_play = GameObject.Find ("wrong").GetComponent<AudioSource> ();
				wrong_play.Play();

			// On failure slot 1 shows the level's no icon and slots 2 and 3 the NONE icon.
			Image cal_new = GameObject.Find ("Cal_ele_res").GetComponent<Image>();
			cal_new.overrideSprite = Resources.Load ("textures/" + guan + "/icon/no", typeof(Sprite)) as Sprite;
			cal_new = GameObject.Find ("Cal_ele_res2").GetComponent<Image>();
			cal_new.overrideSprite = Resources.Load ("textures/" + guan + "/icon/NONE", typeof(Sprite)) as Sprite;
			cal_new = GameObject.Find ("Cal_ele_res3").GetComponent<Image>();
			cal_new.overrideSprite = Resources.Load ("textures/" + guan + "/icon/NONE", typeof(Sprite)) as Sprite;

		} else {
			AudioSource right_play = GameObject.Find ("right").GetComponent<AudioSource> ();
			right_play.Play ();
			// Two NONE entries guarantee at least three items for ress[2] below; one match gives
			// [C, NONE, NONE].
			ress.Add ("NONE");
			ress.Add ("NONE");


			ArrayList exps = FileManager.LoadFile (Application.streamingAssetsPath, guan + "exp.txt");
			// NONE stays as the explanation text when no exp.txt line matches the pair.
			string wrExp = "NONE";
			// Each line is "ele1 ele2 text"; a later matching line overrides an earlier one, and a
			// line with fewer than two spaces is skipped.
			foreach (string exp in exps) {
				int post1 = exp.IndexOf (" ");
				int post2 = exp.LastIndexOf (" ");
				if (post2 <= post1) {
					continue;
				}
				string eIn1 = exp.Substring (0, post1);
				string eIn2 = exp.Substring (post1 + 1, post2 - post1 - 1);

				if ((eIn1 == findEle1 && eIn2 == findEle2) || (eIn2 == findEle1 && eIn1 == findEle2)) {
					wrExp = exp.Substring (post2 + 1);
				}
			}

			string resIn0 = ress [0];
			string resIn1 = ress [1];
			string resIn2 = ress [2];

			AP.SetActive (true);
			GameObject.Find ("animePanel").GetComponent<COM_Back> ().clicks = false;
			Animator ain = AP.GetComponent<Animator> ();
			GameObject.Find ("JIESHAO").GetComponent<Text> ().text = wrExp;

			Image CalImage = GameObject.Find ("anime_e_1").GetComponent<Image>();
			CalImage.overrideSprite = Resources.Load ("textures/" + guan + "/icon/" + findEle1, typeof(Sprite)) as Sprite;
			CalImage = GameObject.Find ("anime_e_2").GetComponent<Image>();
			CalImage.overrideSprite = Resources.Load ("textures/" + guan + "/icon/" + findEle2, typeof(Sprite)) as Sprite;

			// One match gives trigger ele11 with slot 1; two give ele22 with slots 2 and 3; three
			// or more give ele33 with all slots, and results past the third are not shown.
			if(resIn1 == "NONE" && resIn2 == "NONE"){
				Debug.Log ("yeahyeah");
				ain.SetTrigger("ele11");
				Image CalImage1 = GameObject.Find ("anime_res_1_over").GetComponent<Image>();
				CalImage1.overrideSprite = Resources.Load ("textures/" + guan + "/icon/" + ress [0], typeof(Sprite)) as Sprite;
			}
			if(resIn1 != "NONE" && resIn2 == "NONE"){
				Debug.Log ("yeah");
				ain.SetTrigger("ele22");
				Image CalImage1 = GameObject.Find ("anime_res_2_over").GetComponent<Image>();
				CalImage1.overrideSprite = Resources.Load ("textures/" + guan + "/icon/" + ress [0], typeof(Sprite)) as Sprite;
				CalImage1 = GameObject.Find ("anime_res_3_over").GetComponent<Image>();
				CalImage1.overrideSprite = Resources.Load ("textures/" + guan + "/icon/" + ress [1], typeof(Sprite)) as Sprite;
			}
			if(resIn1 != "NONE" && resIn2 != "NONE"){
				Debug.Log ("gay");
				ain.SetTrigger("ele33");
				// With three results slot 2 gets the first, slot 1 the second and slot 3 the
				// third.
				Image CalImage1 = GameObject.Find ("anime_res_2_over").GetComponent<Image>();
				CalImage1.overrideSprite = Resources.Load ("textures/" + guan + "/icon/" + ress [0], typeof(Sprite)) as Sprite;
				CalImage1 = GameObject.Find ("anime_res_1_over").GetComponent<Image>();
				CalImage1.overrideSprite = Resources.Load ("textures/" + guan + "/icon/" + ress [1], typeof(Sprite)) as Sprite;
				CalImage1 = GameObject.Find ("anime_res_3_over").GetComponent<Image>();
				CalImage1.overrideSprite = Resources.Load ("textures/" + guan + "/icon/" + ress [2], typeof(Sprite)) as Sprite;
			}
		}





	}
		
	public void init_form(){//初始化配方
		string guan = loadFile.guan;
		form_ele1 = new List<string> ();
		form_ele2 = new List<string> ();
		form_res = new List<string> ();
		ArrayList forms = FileManager.LoadFile (Application.streamingAssetsPath, guan+"form.txt");

		// Empty lines are skipped; every other line needs at least two spaces, and A B C splits
		// into A, B and C at the first and last space.
		foreach (string form in forms) {
			if (form != string.Empty) {
				int post1 = form.IndexOf (" ");
				int post2 = form.LastIndexOf (" ");
				string fIn1 = form.Substring(0,post1);
				string fIn2 = form.Substring (post1+1, post2-post1-1);
				string fIn3 = form.Substring (post2 + 1);
				form_ele1.Add (fIn1);
				form_ele2.Add (fIn2);
				form_res.Add (fIn3);
			}
		}

		// eles receives only the name part of each ele.txt line; getHint uses it to tell which
		// results belong to this level.
		forms = FileManager.LoadFile (Application.streamingAssetsPath, guan+"ele.txt");
		foreach (string form in forms) {
			if (form != string.Empty) {
				int post1 = form.IndexOf (" ");
				string fIn1 = form.Substring(0,post1);
				eles.Add (fIn1);
			}
		}
	}


	void Start () {
	
	}
	void Update () {
		
		
	}
}
