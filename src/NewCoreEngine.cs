/*
 * Runs one level of an element-combining game in a Unity scene. Start refreshes level info and the
 * replay flag. Then sence_init loads categories, elements, formulas, language tags and
 * achievements through XMLReader, marks saved elements as owned, and paints the categories,
 * achievements, background, music and loading screen. EquButtonClick matches the two slot elements
 * against the formulas, saves new formulas and elements through DataSavingManager and animates the
 * result; TestAche then re-checks achievements and paintCata redraws categories. Shared state is
 * the have_it flags in AllEle, the SavingEle names, formula is_gotten flags and nowCata, and all
 * visible text goes through getLang.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI objects are looked up by hierarchy name when each method runs, so renaming a child in a
/// prefab or in the scene makes these lookups return null.
/// </summary>
public class NewCoreEngine : MonoBehaviour {
	/// <summary>
	/// Names of owned elements. sence_init fills it from the save file, and EquButtonClick and
	/// TestAche add a name whenever they set an element's have_it flag, so its Count is the
	/// owned-element progress shown for NumEle requests.
	/// </summary>
	public List<string> SavingEle;
	/// <summary>
	/// Element definitions in file order; getEleIndex finds one by a linear name search, and
	/// have_it marks ownership.
	/// </summary>
	public List<ElementClass> AllEle;
	/// <summary>
	/// Category names, parallel to CataImg: the sprite for Catas[i] is CataImg[i], and paintCata
	/// and EquButtonClick reach sprites through Catas.IndexOf.
	/// </summary>
	public List<string> Catas;
	public List<Sprite> CataImg;
	/// <summary>
	/// Each formula pairs two inputs with one output; several formulas with the same inputs give
	/// several outputs from one combination.
	/// </summary>
	public List<FormulaClass> Forms;
	public string LevelName;
	/// <summary>
	/// Translation rows searched by getLang.
	/// </summary>
	public List<LanguageTagClass> LangTs;
	/// <summary>
	/// Achievements keyed by name; paintAche creates one row per value in enumeration order and
	/// TestAche walks the same values in reverse to find each row again by child index.
	/// </summary>
	public Dictionary<string, AcheClass> Aches;
	public GameObject CataPre;
	public GameObject ElePre;
	public GameObject AchePre; //成就预设。
	public GameObject FormPre; //算式预设。
	public GameObject animePanel; //合成动画的控制板。
	public Sprite wrongIcon; //错误的结果显示符号。
	public Sprite noneIcon; //未知的结果显示符号。
	public GameObject AchePanelPre; //成就获得界面的预设。
	public GameObject AcheInsPanel; //成就查看说明界面。
	public GameObject NotYetPanel; //未解锁所用到的提示界面。
	public GameObject ReqShowPenalPre;
	public GameObject UnlockPanel;
	public GameObject ClearPanel;
	public GameObject MircoElePre;
	public GameObject BGImgPre;
	public GameObject TutCont;
	public GameObject AllElePanel;
	/// <summary>
	/// Categories that had owned elements at the last paintCata; a category missing here is treated
	/// as newly unlocked and gets a hint popup.
	/// </summary>
	List<string> nowCata;
	public GameObject AllFormPanel;
	public GameObject NewCataPre;
	/// <summary>
	/// Set by Start when a TutCanvas object exists; EquButtonClick then hides tutorial step
	/// objects.
	/// </summary>
	public bool is_tut;

	/// <summary>
	/// Keeps GlobleV.replay true only when it is already true, the current level is LEVEL_TUTORIAL
	/// and that level is marked cleared; in every other case the flag becomes false. TestAche skips
	/// point awards while it is true, and Start repeats the same test inline.
	/// </summary>
	public void resetReplay() {
		if (GlobalLevelInfo.saveLIC [GlobleV.LevelName].cleared && GlobleV.LevelName == "LEVEL_TUTORIAL" && GlobleV.replay) {
			GlobleV.replay = true;
		} else {
			GlobleV.replay = false;
		}
	}

	/// <summary>
	/// Removes the level's save file, named from LevelName plus "_SAVE.xml"; ownership flags
	/// already in memory are left as they are.
	/// </summary>
	public void clearSave() {
		XMLReader.deleteFile (LevelName+"_SAVE.xml");
	}

	/// <summary>
	/// Linear search by name. When nothing matches, the loop runs out and the result equals
	/// AllEle.Count, one past the last index. Example: with elements A, B, C, "C" gives 2 and "Z"
	/// gives 3.
	/// </summary>
	public int getEleIndex(string Fname) {
		int num = 0;
		foreach (ElementClass EC in AllEle) {
			if (EC.name == Fname) {
				return num;
			}
			num++;
		}
		return num;
	}

	/// <summary>
	/// Fills Catas and CataImg in parallel, one icon per category, then replaces the element,
	/// formula, language and achievement collections with fresh reads for LevelName.
	/// </summary>
	void LoadXML() {
		var tempCList = XMLReader.readCataList (LevelName);
		Catas = new List<string> ();
		CataImg = new List<Sprite> ();
		foreach (string CS in tempCList) {
			Catas.Add (CS);
			Sprite temp;
			// Resources.Load yields null when no asset exists at the path, so a category without
			// an icon still keeps its slot and the two lists stay aligned.
			temp = (Sprite)Resources.Load("textures/"+LevelName+"/icon/" + CS, typeof(Sprite));
			CataImg.Add (temp);
		}
		AllEle = XMLReader.readLevelEleXml (LevelName);
		// Seeds SavingEle with the prime elements, but sence_init replaces this list with the
		// saved names right after this method returns.
		SavingEle = new List<string>();
		foreach (ElementClass EC in AllEle) {
			if (EC.is_prime) {
				SavingEle.Add (EC.name);
			}
		}
		Forms = XMLReader.readLevelFormXml (LevelName);
		LangTs = XMLReader.readLangTagXml (LevelName);
		// ToDictionary throws ArgumentException if two achievements share a name, so names must be
		// unique within a level.
		Aches = XMLReader.readAcheXml (LevelName).ToDictionary (ache => ache.name);
	}

	/// <summary>
	/// Returns the text of the first row named tagName, in the column for GlobleV.Language (SimChi,
	/// TraChi, Nip or Eng). If the language is none of these, a matching row is passed over and the
	/// search goes on. It then ends with the literal "CAN_NOT_FIND", which is also what a missing
	/// tag yields.
	/// </summary>
	public string getLang(string tagName) {
		foreach (LanguageTagClass LC in LangTs) {
			if (LC.TagName == tagName) {
				if (GlobleV.Language == "SimChi") {
					return LC.SimChi;
				} else if (GlobleV.Language == "TraChi") {
					return LC.TraChi;
				} else if (GlobleV.Language == "Nip") {
					return LC.Nip;
				} else if (GlobleV.Language == "Eng") {
					return LC.Eng;
				}
			}
		}
		return "CAN_NOT_FIND";
	}

	/// <summary>
	/// Destroys every child under the panel's Scroll View/Viewport/Content; ToList copies the
	/// children first so List.ForEach can walk them.
	/// </summary>
	public void desPanelParent(GameObject go) {
		go.transform.FindChild ("Scroll View").FindChild ("Viewport").FindChild ("Content").Cast<Transform> ().ToList ().ForEach (x => Destroy(x.gameObject));
	}

	/// <summary>
	/// Opens the detail view for a clicked achievement row, whose ClickIconClass.Name holds the
	/// name set in paintAche. A gotten achievement fills AcheInsPanel, and an ungotten single one
	/// goes to NewHint.AcheHint. Any other ungotten achievement fills NotYetPanel with one
	/// requirement row per request.
	/// </summary>
	public void showAcheIns(GameObject AchObj) {
		var temp = AchObj.transform;
		string thisName = temp.GetComponent<ClickIconClass>().Name; 
		var thisAch = Aches.ContainsKey (thisName) ? Aches[thisName] : null;
		if (thisAch == null) {
			// A name that is not a key of Aches stops here with a plain Exception.
			throw new Exception ();
		}
		if (thisAch.isGotten) {
			AcheInsPanel.SetActive (true);
			var tempAP = AcheInsPanel.transform;
			tempAP.FindChild ("ANameText").GetComponent<Text> ().text = getLang ("ACHE_" + thisAch.name);
			tempAP.FindChild ("ADesText").GetComponent<Text> ().text = getLang ("ACHE_" + thisAch.name + "_DESC");
			tempAP.FindChild ("Image").GetComponent<Image> ().overrideSprite = thisAch.AchImg;
			// Non-English instruction text is passed through GlobleV.Steamwave before display.
			if (GlobleV.Language != "Eng") {
				tempAP.FindChild ("AInsText").GetComponent<Text> ().text = GlobleV.Steamwave (getLang ("ACHE_" + thisAch.name + "_INS"));
			} else {
				tempAP.FindChild ("AInsText").GetComponent<Text> ().text = getLang ("ACHE_" + thisAch.name + "_INS");
			}
		} else if (thisAch.isSingle) {
			gameObject.GetComponent<NewHint> ().AcheHint (thisAch);
		} else {
			NotYetPanel.SetActive (true);
			NotYetPanel.transform.FindChild ("AcheText").GetComponent<Text> ().text = getLang ("ACHE_" + thisAch.name); //显示成就名字。
			NotYetPanel.transform.FindChild ("AcheDesText").GetComponent<Text> ().text = getLang ("ACHE_" + thisAch.name + "_DESC"); //显示成就描述。
			// Each request appends a ReqShowPenalPre row under the NotYetPanel content; this
			// method adds rows without removing earlier ones.
			foreach (RequestClass RC in thisAch.Requests) {
				GameObject REQPanel = Instantiate (ReqShowPenalPre);
				REQPanel.transform.SetParent (NotYetPanel.transform.FindChild ("Scroll View").FindChild ("Viewport").FindChild ("Content"), false);
				Transform TP = REQPanel.transform.FindChild ("TextPanel");
				// An unrecognized request type falls to default and leaves its row with the prefab
				// text.
				switch (RC.ReqType) {
				case "SpeEle":
					TP.FindChild ("REQ_DESText").GetComponent<Text> ().text = GlobleV.getSystemLang ("GET_SPE_ELE") + getLang (RC.EleorCata);
					// An owned element shows its real icon and name; otherwise the NewHint ASKIcon
					// and "?" hide it. The icon button is made non-interactive either way, so it
					// only displays.
					if (SavingEle.Contains (RC.EleorCata)) {
						TP.FindChild ("NumerDesText").GetComponent<Text> ().text = GlobleV.getSystemLang ("YI_HUO_DE");
						GameObject temp1 = Instantiate (ElePre);
						temp1.transform.SetParent (REQPanel.transform.FindChild ("ElePanel"), false);
						temp1.transform.FindChild ("Image").GetComponent<Image> ().overrideSprite = AllEle [getEleIndex (RC.EleorCata)].EleImg;
						temp1.transform.FindChild ("Image").GetComponent<Button> ().transition = Selectable.Transition.None;
						temp1.transform.FindChild ("Image").GetComponent<Button> ().interactable = false;
						temp1.transform.FindChild ("Text").GetComponent<Text> ().text = getLang (RC.EleorCata);
					} else {
						TP.FindChild ("NumerDesText").GetComponent<Text> ().text = GlobleV.getSystemLang ("WEI_HUO_DE");
						GameObject temp1 = Instantiate (ElePre);
						temp1.transform.SetParent (REQPanel.transform.FindChild ("ElePanel"), false);
						temp1.transform.FindChild ("Image").GetComponent<Image> ().overrideSprite = gameObject.GetComponent<NewHint> ().ASKIcon;
						temp1.transform.FindChild ("Image").GetComponent<Button> ().transition = Selectable.Transition.None;
						temp1.transform.FindChild ("Image").GetComponent<Button> ().interactable = false;
						temp1.transform.FindChild ("Text").GetComponent<Text> ().text = "?";
					}
					break;
				case "NumEle":
					// "ALL" means every element in the level. Example: 40 elements with 12 owned
					// shows target 40 and progress "12/40".
					string tempNum = RC.Num;
					if (tempNum == "ALL") {
						tempNum = AllEle.Count.ToString ();
					}
					TP.FindChild ("REQ_DESText").GetComponent<Text> ().text = GlobleV.getSystemLang ("GET_ELE_NUM") + tempNum;
					TP.FindChild ("NumerDesText").GetComponent<Text> ().text = SavingEle.Count.ToString () + "/" + tempNum;
					break;
				// Counts every element of the requested category and how many of them are owned,
				// adding an icon for each; with Num "ALL" the target is the category size.
				// Example: 5 elements in the category, 3 owned, gives "3/5".
				case "SpeCataNum":
					string tempNum1;
					int countTrue = 0;
					int countTemp = 0;
					foreach (ElementClass EC in AllEle) {
						if (EC.cata == RC.EleorCata) {
							countTemp++;
							GameObject temp1 = Instantiate (ElePre);
							temp1.transform.SetParent (REQPanel.transform.FindChild ("ElePanel"), false);
							temp1.transform.FindChild ("Image").GetComponent<Button> ().transition = Selectable.Transition.None;
							temp1.transform.FindChild ("Image").GetComponent<Button> ().interactable = false;
							if (EC.have_it) {
								countTrue++;
								temp1.transform.FindChild ("Image").GetComponent<Image> ().overrideSprite = EC.EleImg;
								temp1.transform.FindChild ("Text").GetComponent<Text> ().text = getLang (EC.name);
							} else {
								temp1.transform.FindChild ("Image").GetComponent<Image> ().overrideSprite = gameObject.GetComponent<NewHint> ().ASKIcon;
								temp1.transform.FindChild ("Text").GetComponent<Text> ().text = "?";
							}
						}
					}
					if (RC.Num != "ALL") {
						tempNum1 = RC.Num;
					} else {
						tempNum1 = countTemp.ToString ();
					}
					TP.FindChild ("REQ_DESText").GetComponent<Text> ().text = GlobleV.getSystemLang ("GET_SPE_CATA_NUM") + getLang(RC.EleorCata) + " " + tempNum1 + GlobleV.getSystemLang ("GE");
					TP.FindChild ("NumerDesText").GetComponent<Text> ().text = countTrue.ToString() + "/" + tempNum1;
					break;
				// tempNum was declared in the NumEle section; switch sections share one scope, so
				// it is assigned again here before use. Progress counts quote groups from
				// get_show_form: groups with a gotten formula over all groups when Num is "ALL".
				case "FormNum":
					tempNum = RC.Num;
					if (tempNum == "ALL") {
						tempNum = get_show_form("find_out").Count.ToString();
					}
					TP.FindChild ("REQ_DESText").GetComponent<Text> ().text = GlobleV.getSystemLang ("GET_FORM_NUM") + tempNum;
					TP.FindChild ("NumerDesText").GetComponent<Text> ().text = get_show_form("find_gotten").Count.ToString () + "/" + tempNum;
					break;
				// A group counts toward the target when any of its formulas outputs the requested
				// element, and as done when its first formula is gotten. Done groups are painted
				// in full; the others are painted with hidden inputs and the target element as
				// output.
				case "FormOutputNum":
					countTrue = 0;
					countTemp = 0;
					List<List<FormulaClass>> LLFC = get_show_form ("find_out");
					foreach (List<FormulaClass> LFC in LLFC) {
						bool is_true = false;
						foreach (FormulaClass FC in LFC) {
							if (FC.output == RC.EleorCata) {
								is_true = true;
							}
						}
						if (is_true) {
							countTemp++;
							if (LFC [0].is_gotten) {
								paintForm (LFC, false, REQPanel.transform.FindChild ("FormPanel"), String.Empty);
								countTrue++;
							} else {
								paintForm (LFC, true, REQPanel.transform.FindChild ("FormPanel"), RC.EleorCata);
							}
						}
					}
					if (RC.Num != "ALL") {
						tempNum1 = RC.Num;
					} else {
						tempNum1 = countTemp.ToString ();
					}
					TP.FindChild ("REQ_DESText").GetComponent<Text> ().text = GlobleV.getSystemLang ("GET_OUT_FORM_NUM") + getLang(RC.EleorCata) + " " + tempNum1 + GlobleV.getSystemLang ("GE");
					TP.FindChild ("NumerDesText").GetComponent<Text> ().text = countTrue.ToString() + "/" + tempNum1;
					break;
				default:
					break;
				}
			}
		}
	}
		
	/// <summary>
	/// Marks a row as gotten: dark opaque text, a translucent yellow tint and the full achievement
	/// image. A picture achievement also adds a full-size background from
	/// textures/&lt;level&gt;/bg/&lt;achievement name&gt;.
	/// </summary>
	void LightAche(Transform go, AcheClass ache) { //封装的，点亮普通成就函数。
		go.FindChild ("AcheWCDText").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
		go.FindChild ("AcheDescText").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
		go.FindChild ("AcheNameText").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
		go.FindChild ("WCDText").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
		go.FindChild ("awardText").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
		go.FindChild ("AcheAwardText").GetComponent<Text> ().color = new Color32 (50, 50, 50, 255);
		go.GetComponent<Image> ().color = new Color32 (243, 253, 76, 162);
		go.FindChild ("Image").GetComponent<Image> ().overrideSprite = ache.AchImg;
		if (ache.isPic) {
			GameObject temp = Instantiate (BGImgPre);
			temp.transform.SetParent (GameObject.Find ("BGImgPanel").transform, false);
			// The new background is kept as the last child of BGImgPanel, so it draws over
			// backgrounds added before it.
			temp.transform.SetSiblingIndex (temp.transform.parent.childCount - 1);
			temp.GetComponent<Image> ().overrideSprite = (Sprite)Resources.Load("textures/"+LevelName+"/bg/"+ ache.name, typeof(Sprite));
			// Zero offsets make the image fill its anchors.
			temp.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
			temp.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
		}
	}
		
	/// <summary>
	/// Refreshes each achievement row's completion text and lighting, and handles achievements that
	/// became gotten during this call. Only EquButtonClick calls it here, after a new combination
	/// has been recorded.
	/// </summary>
	void TestAche() {
		Transform Content = GameObject.Find ("AcheContent").GetComponent<Transform> ();
		int num = 0;
		// Rows were created in Aches.Values order, so walking the values in reverse while count
		// goes down from the last child index pairs each achievement with its own row. Example:
		// with 3 achievements the last value meets child 2 and the first meets child 0.
		int count = Aches.Values.Count - 1;
		foreach (AcheClass ache in Aches.Values.Reverse()) {
			// Snapshot taken before get_comple() runs; comparing it with isGotten afterwards is
			// how an achievement is found to have become gotten in this pass.
			bool isGottenThisTime = ache.isGotten;
			Content.GetChild (count).FindChild ("AcheWCDText").GetComponent<Text> ().text = ache.get_comple ();
			if (ache.isGotten) {
				num++;
				LightAche (Content.GetChild (count), ache);
				// Only clear achievements that became gotten now reach this block. The clear
				// record is saved once, then every still-locked level is offered to
				// GlobalLevelInfo.updateUnlock and saved when it unlocks. The unlock text is
				// overwritten per level, so with several unlocks the panel shows the last one.
				if (ache.isClear && ache.isGotten != isGottenThisTime) {
					if (!gameObject.GetComponent<DataSavingManager> ().findClearAche (LevelName, ache.name)) {
						gameObject.GetComponent<DataSavingManager> ().saveClearAche (LevelName, ache.name);
					}
					foreach (LevelInfoClass LIC in GlobalLevelInfo.saveLIC.Values) {
						if (!LIC.is_unlock && GlobalLevelInfo.updateUnlock (LIC.name)) {
							DataSavingManager.updateLevelInfo (LIC);
							UnlockPanel.SetActive (true);
							UnlockPanel.transform.FindChild ("Panel").FindChild ("Text").GetComponent<Text>().text = GlobleV.getSystemLang("GONG_XI") + " " +GlobleV.getSystemLang("UNLOCK_LEVEL_MH")+ GlobalLevelInfo.getLvListLang (LIC.name);
						}
					}
					Sprite sp;
					// The assignment inside the condition uses the Unity object's bool conversion,
					// so the level is marked cleared and the clear panel shown only when a
					// <name>_CLEAR background exists in Resources.
					if (sp = (Sprite)Resources.Load ("textures/"+LevelName+"/bg/" + ache.name + "_CLEAR", typeof(Sprite))) {
						GlobalLevelInfo.saveLIC [LevelName].cleared = true;
						GameObject.Find ("TaskWCDText").GetComponent<Text> ().text = GlobleV.getSystemLang ("YI_HUO_DE");
						DataSavingManager.updateLevelInfo (GlobalLevelInfo.saveLIC [LevelName]);
						ClearPanel.SetActive (true);
						ClearPanel.transform.FindChild ("ClearImgPanel").FindChild ("Image").GetComponent<Image> ().overrideSprite = sp;
						ClearPanel.transform.FindChild ("ClearImgPanel").FindChild ("ClearText").GetComponent<Text>().text = getLang("ACHE_"+ache.name + "_CLEAR");
					}
				}
			}
			// The block below runs once for each newly gotten achievement: special panels for
			// COMPLETE_ALL and GET_ALL_FORM, a notification panel, then the award.
			if (ache.isGotten != isGottenThisTime) { //以下为显示说明
				if (ache.name == "COMPLETE_ALL") {
					AllElePanel.SetActive (true);
				}
				if (ache.name == "GET_ALL_FORM") {
					AllFormPanel.SetActive (true);
					if (GlobalLevelInfo.saveLIC [LevelName].questioned) {
						AllFormPanel.transform.FindChild ("AllFormHintText").GetComponent<Text> ().text = GlobleV.getSystemLang ("COMPLETE_HINT_QUES_DONE");
						AllFormPanel.transform.FindChild ("ques_butt").gameObject.SetActive (false);
					} else {
						AllFormPanel.transform.FindChild ("AllFormHintText").GetComponent<Text> ().text = GlobleV.getSystemLang ("COMPLETE_HINT_QUES_NOT_DONE");
					}
				}
				GameObject tempGo = Instantiate (AchePanelPre);
				tempGo.transform.SetParent (GameObject.Find ("TempAchePanel").transform, false);
				tempGo.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
				tempGo.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
				tempGo.transform.FindChild ("AchePanelText").GetComponent<Text> ().text = getLang("ACHE_"+ache.name);
				tempGo.transform.FindChild ("AcheImage").GetComponent<Image> ().overrideSprite = ache.AchImg;
				tempGo.transform.FindChild ("DesText").GetComponent<Text> ().text = getLang("ACHE_"+ache.name + "_DESC");
				// Point awards are parsed with Int32.Parse, so the award must be a whole number.
				// They are skipped entirely on a replay, which leaves the award text as the prefab
				// has it. Here any award type other than "point" is handled as an element name.
				if (ache.awardTpye == "point") {
					if (!GlobleV.replay) {
						tempGo.transform.FindChild ("AwardPanelText").GetComponent<Text> ().text = ache.award + GlobleV.getSystemLang ("DIAN_SHU");
						GlobleV.point += Int32.Parse (ache.award);
						GameObject.Find ("PointText").GetComponent<Text> ().text = GlobleV.point.ToString ();
						DataSavingManager.saveConfigXML (GlobleV.Language);
					}
				} else {
					tempGo.transform.FindChild ("AwardPanelText").GetComponent<Text> ().text = GlobleV.getSystemLang ("ELE_MH");
					tempGo.transform.FindChild ("NewEleName").GetComponent<Text> ().text = getLang(AllEle [getEleIndex (ache.award)].name);
					tempGo.transform.FindChild ("Image").GetComponent<Image> ().overrideSprite = AllEle [getEleIndex (ache.award)].EleImg;
					ElementClass tempEC = AllEle [getEleIndex (ache.award)];
					// An element award already owned is only displayed; a new one is saved, marked
					// owned and added to SavingEle, the same way EquButtonClick records outputs.
					if (!tempEC.have_it) {
						gameObject.GetComponent<DataSavingManager> ().saveNew (LevelName, ache.award);
						tempEC.have_it = true;
						SavingEle.Add (ache.award);
					}
				}
			}
			count--;
		}
		// num counted every gotten achievement, not only new ones, so acheNum is the level's
		// total.
		GlobalLevelInfo.saveLIC [LevelName].acheNum = num;
		DataSavingManager.updateLevelInfo (GlobalLevelInfo.saveLIC [LevelName]);
	}

	/// <summary>
	/// Builds one row per achievement in Aches.Values order, which TestAche depends on. The content
	/// is 205 units per row, so 10 achievements give an offsetMin of -2050. Rows start with
	/// AchImg_0 and switch to AchImg when LightAche runs.
	/// </summary>
	void paintAche() { //绘制成就面板。
		GameObject Content = GameObject.Find ("AcheContent");
		Transform tempTF = Content.GetComponent<Transform> ();
		tempTF.GetComponent<RectTransform> ().offsetMin = new Vector2 (0f, -205 * Aches.Count);
		tempTF.GetComponent<RectTransform> ().offsetMax = new Vector2 (0f, 0f);
		int num = 0;
		foreach (AcheClass ache in Aches.Values) {
			GameObject temp;
			temp = Instantiate (AchePre);
			temp.GetComponent<ClickIconClass> ().Name = ache.name;
			temp.transform.SetParent (tempTF, false);
			temp.transform.FindChild ("AcheNameText").GetComponent<Text> ().text = getLang("ACHE_"+ache.name);
			temp.transform.FindChild ("AcheDescText").GetComponent<Text> ().text = getLang("ACHE_"+ache.name + "_DESC");
			if (ache.awardTpye == "ele") {
				temp.transform.FindChild ("AcheAwardText").GetComponent<Text> ().text = GlobleV.getSystemLang("ELE_MH") + getLang (ache.award);
			} else {
				temp.transform.FindChild ("AcheAwardText").GetComponent<Text> ().text = GlobleV.getSystemLang("POINT_MH") + ache.award;
			}
			temp.transform.FindChild ("AcheWCDText").GetComponent<Text> ().text = ache.get_comple ();
			temp.transform.FindChild ("Image").GetComponent<Image> ().overrideSprite = ache.AchImg_0;
			if (ache.isGotten) {
				LightAche (temp.transform, ache);
				// A clear achievement that is already gotten on load but not yet recorded is saved
				// here and runs the same unlock check as TestAche. This path does not set the
				// cleared flag or show the clear panel.
				if (ache.isClear && !gameObject.GetComponent<DataSavingManager> ().findClearAche (LevelName, ache.name)) {
					gameObject.GetComponent<DataSavingManager> ().saveClearAche (LevelName, ache.name);
					foreach (LevelInfoClass LIC in GlobalLevelInfo.saveLIC.Values) {
						if (!LIC.is_unlock && GlobalLevelInfo.updateUnlock (LIC.name)) {
							DataSavingManager.updateLevelInfo (LIC);
							UnlockPanel.SetActive (true);
							UnlockPanel.transform.FindChild ("Panel").FindChild ("Text").GetComponent<Text>().text = GlobleV.getSystemLang("GONG_XI") + " "+ GlobleV.getSystemLang ("UNLOCK_LEVEL_MH")+ GlobalLevelInfo.getLvListLang (LIC.name);
						}
					}
				}
				num++;
			}
		}
		GlobalLevelInfo.saveLIC [LevelName].acheNum = num;
		Debug.Log ("lVLIST" + GlobalLevelInfo.saveLIC [LevelName].acheNum);
		DataSavingManager.updateLevelInfo (GlobalLevelInfo.saveLIC [LevelName]);
	}

	/// <summary>
	/// Rebuilds both category lists from the categories of owned elements, in the order they first
	/// occur in AllEle. Categories absent from nowCata get a new-category popup and a shining left
	/// button. nowCata is then replaced, so the next call flags only later additions.
	/// </summary>
	void paintCata() { //该函数绘制e分类点击的按钮。
		gameObject.GetComponent<NewCataAnime>().need_change = false;
		List<string> tempLS = new List<string>();
		foreach (ElementClass EC in AllEle) {
			if (EC.have_it && ! tempLS.Contains(EC.cata)) {
				tempLS.Add (EC.cata);
			}
		}
		GameObject tempGo;
		tempGo = GameObject.Find ("CataScrollViewLeft");
		// Each category button takes 330 units, so 4 categories give an offsetMin of -1320.
		tempGo.transform.FindChild ("Viewport").FindChild ("Content").gameObject.GetComponent<RectTransform> ().offsetMin = new Vector2 (0f, -330 * tempLS.Count);
		tempGo.transform.FindChild ("Viewport").FindChild ("Content").gameObject.GetComponent<RectTransform> ().offsetMax = new Vector2 (0f, 0f);
		// Destroy waits until the end of the frame, so childCount and child indices stay fixed
		// while this loop runs.
		for (int i = 0; i < tempGo.transform.FindChild ("Viewport").FindChild ("Content").childCount; i++) {
			Destroy (tempGo.transform.FindChild ("Viewport").FindChild ("Content").GetChild (i).gameObject);
		}
		foreach (string s in tempLS) {
			GameObject temp1;
			temp1 = Instantiate(CataPre);
			temp1.transform.SetParent(tempGo.transform.FindChild ("Viewport").FindChild ("Content"), false);
			// The category must be listed in Catas; IndexOf returns -1 otherwise and CataImg[-1]
			// throws.
			int row = Catas.IndexOf (s);
			temp1.transform.FindChild ("cata_1_1 (1)").GetComponent<Image> ().overrideSprite = CataImg [row];
			temp1.transform.FindChild ("Text").GetComponent<Text> ().text = getLang(s);
			ClickIconClass temp2 = temp1.GetComponent<ClickIconClass> ();
			temp2.is_cata = true;
			temp2.is_left = true;
			temp2.Name = s;
			if (!nowCata.Contains (s)) {
				GameObject newCata;
				newCata = Instantiate (NewCataPre);
				newCata.transform.SetParent (GameObject.Find ("NewCataPanel").transform, false);
				newCata.GetComponent<RectTransform> ().offsetMin = new Vector2 (0f, 0f);
				newCata.GetComponent<RectTransform> ().offsetMax = new Vector2 (0f, 0f);
				Transform TR1 = newCata.transform.FindChild ("NewCataHintPanel");
				TR1.FindChild ("NewCataImage").GetComponent<Image> ().overrideSprite = CataImg [row];
				TR1.FindChild ("NewCataText").GetComponent<Text> ().text = GlobleV.getSystemLang ("NEW_CATA_HINT") + getLang (s);
				// NewCataAnime.controlScroll is called once for each new category.
				gameObject.GetComponent<NewCataAnime> ().controlScroll ();
				temp1.GetComponent<Animator> ().SetTrigger ("shining");
			}
		}
		nowCata = tempLS;
		// The right list repeats the left one with is_left false and without new-category hints.
		tempGo = GameObject.Find ("CataScrollViewRight");
		tempGo.transform.FindChild ("Viewport").FindChild ("Content").gameObject.GetComponent<RectTransform> ().offsetMin = new Vector2 (0f, -330 * tempLS.Count);
		tempGo.transform.FindChild ("Viewport").FindChild ("Content").gameObject.GetComponent<RectTransform> ().offsetMax = new Vector2 (0f, 0f);
		for (int i = 0; i < tempGo.transform.FindChild ("Viewport").FindChild ("Content").childCount; i++) {
			Destroy (tempGo.transform.FindChild ("Viewport").FindChild ("Content").GetChild (i).gameObject);
		}
		foreach (string s in tempLS) {
			GameObject temp2;
			temp2 = Instantiate (CataPre);
			temp2.transform.SetParent(tempGo.transform.FindChild ("Viewport").FindChild ("Content"), false);
			int row = Catas.IndexOf (s);
			temp2.transform.FindChild ("cata_1_1 (1)").GetComponent<Image> ().overrideSprite = CataImg [row];
			temp2.transform.FindChild ("Text").GetComponent<Text> ().text = getLang(s);
			ClickIconClass temp3 = temp2.GetComponent<ClickIconClass> ();
			temp3.is_cata = true;
			temp3.is_left = false;
			temp3.Name = s;
		}
	}

	/// <summary>
	/// Order matters here. LoadXML must fill AllEle before saved names can set have_it. nowCata is
	/// seeded from the owned categories before the first paintCata, so loading a save does not flag
	/// every category as new.
	/// </summary>
	void sence_init() {
		LevelName = GlobleV.LevelName;
		LoadXML ();
		gameObject.GetComponent<DataSavingManager> ().createSaveXML (LevelName);
		SavingEle = new List<string>();
		// Each saved name is added to SavingEle and marks every element with that name as owned; a
		// name not found in AllEle is still added to SavingEle.
		var tempEleList = gameObject.GetComponent<DataSavingManager> ().readSaveXml (LevelName);
		foreach (string s in tempEleList) {
			SavingEle.Add (s);
			foreach (ElementClass EC in AllEle) {
				if (EC.name == s) {
					EC.have_it = true;
				}
			}
		}
		nowCata = new List<string> ();
		foreach (ElementClass EC in AllEle) {
			if (EC.have_it && !nowCata.Contains(EC.cata)) {
				nowCata.Add (EC.cata);
			}
		}
		paintCata ();
		// paintAche runs before the init_map background exists, so backgrounds it adds for gotten
		// picture achievements come first in BGImgPanel.
		paintAche ();
		GameObject.Find ("TaskDescText").GetComponent<Text> ().text = GlobalLevelInfo.getLvListLang (LevelName + "_TASK");
		if (GlobalLevelInfo.saveLIC [LevelName].cleared) {
			GameObject.Find ("TaskWCDText").GetComponent<Text> ().text = GlobleV.getSystemLang ("YI_HUO_DE");
		} else {
			GameObject.Find ("TaskWCDText").GetComponent<Text> ().text = GlobleV.getSystemLang ("WEI_HUO_DE");
		}
		GameObject.Find ("PointText").GetComponent<Text> ().text = GlobleV.point.ToString ();
		GameObject.Find ("PointDesText").GetComponent<Text> ().text = GlobleV.getSystemLang ("DIAN_SHU");
		GameObject bgi = Instantiate (BGImgPre);
		bgi.transform.SetParent(GameObject.Find ("BGImgPanel").transform, false);
		bgi.GetComponent<Image> ().overrideSprite = (Sprite)Resources.Load("textures/"+LevelName+"/bg/init_map", typeof(Sprite));
		bgi.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
		bgi.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
		// Index 0 places init_map behind those achievement backgrounds.
		bgi.transform.SetSiblingIndex (0);
		GameObject.Find ("BGM").GetComponent<AudioSource> ().clip = (AudioClip)Resources.Load ("music/"+LevelName+"_BGM", typeof(AudioClip));
		GameObject.Find ("BGM").GetComponent<AudioSource> ().Play ();
		GameObject loadingCont = GameObject.Find ("LoadingContent");
		// GlobleV.tut is still true here, because Start clears it only after this method; the
		// tutorial path destroys the loading screen instead of filling it.
		if (GlobleV.tut) {
			Destroy (loadingCont);
		} else {
			var inString = GlobalLevelInfo.getLvListLang (GlobleV.LevelName + "_DESC_LONG");
			if (GlobleV.Language != "Eng") {
				loadingCont.transform.FindChild ("TutInsText").GetComponent<Text> ().text = GlobleV.Steamwave (inString);
			} else {
				loadingCont.transform.FindChild ("TutInsText").GetComponent<Text> ().text = inString;
			}
			loadingCont.transform.FindChild ("Image").GetComponent<Image> ().overrideSprite = (Sprite)Resources.Load ("textures/" + GlobleV.LevelName + "/bg/loading", typeof(Sprite));
			loadingCont.transform.FindChild ("ContinueText").GetComponent<Text> ().text = GlobleV.getSystemLang ("CLICK_CONTINUE");
		}
	}
		
	/// <summary>
	/// Combines the elements named in the Cal_ele_1 and Cal_ele_2 slots; a formula matches in
	/// either input order. No match plays the wrong sound. A match that includes a formula not
	/// gotten before runs the animation and records the results. A match of known formulas only
	/// shows up to three results in the slots.
	/// </summary>
	public void EquButtonClick() {
		if (is_tut) {
			// GameObject.Find returns only active objects, so these step objects are hidden only
			// while that step is showing.
			if (GameObject.Find ("TutContent11") != null) {
				GameObject.Find ("TutContent11").SetActive (false);
				GameObject.Find ("DLPanel").SetActive(false);
			}
		}
		string ele1 = GameObject.Find ("Cal_ele_1").GetComponent<ClickIconClass> ().Name;
		string ele2 = GameObject.Find ("Cal_ele_2").GetComponent<ClickIconClass> ().Name;
		var outPutList = new List<string> ();
		var hintList = new List<string>();
		var tempString = string.Empty;
		bool is_newOutPut = false;
		foreach (FormulaClass FC in Forms) {
			if ((FC.input_one == ele1 && FC.input_two == ele2) || (FC.input_one == ele2 && FC.input_two == ele1)) {
				outPutList.Add (FC.output);
				hintList.Add (FC.hint);
				// Only the quote of the last matching formula is kept, followed by a blank line;
				// each hint is then added on its own line. Example: two matches with hints H1 and
				// H2 give quote, blank line, H1, H2.
				tempString = getLang(FC.quote) + "\r\n\r\n";
				if (!FC.is_gotten) {
					FC.is_gotten = true;
					is_newOutPut = true;
					// The formula is recorded in the save under its hint string.
					gameObject.GetComponent<DataSavingManager> ().saveNewForm (LevelName, FC.hint);
				}
			}
		}
		foreach (string s in hintList) {
			tempString = tempString + getLang(s) + "\r\n";
		}
		if (outPutList.Count == 0) {
			AudioSource temp1 = GameObject.Find ("wrong").GetComponent<AudioSource> ();
			temp1.Play ();
			Image temp = GameObject.Find ("Cal_ele_res").GetComponent<Image>();
			temp.overrideSprite = wrongIcon;
			GameObject.Find ("Cal_ele_res_2").GetComponent<Image> ().overrideSprite = noneIcon;
			GameObject.Find ("Cal_ele_res_3").GetComponent<Image> ().overrideSprite = noneIcon;
		} else if (is_newOutPut) {
			AudioSource temp1 = GameObject.Find ("right").GetComponent<AudioSource> ();
			temp1.Play ();
			animePanel.SetActive (true);
			GameObject.Find ("animePanel").GetComponent<COM_Back> ().clicks = false;
			// Texts and images of the animation are set to alpha 0 before the animator trigger
			// fires.
			GameObject.Find ("JIESHAO").GetComponent<Text> ().color = new Color32 (50, 50, 50, 0);
			GameObject.Find ("NewImage").GetComponent<Image> ().color = new Color32 (255, 255, 255, 0);
			GameObject.Find ("anime_res_2_over").GetComponent<Image> ().color = new Color32 (50, 50, 50, 0);
			GameObject.Find ("anime_res_1_over").GetComponent<Image> ().color = new Color32 (50, 50, 50, 0);
			GameObject.Find ("anime_res_3_over").GetComponent<Image> ().color = new Color32 (50, 50, 50, 0);
			animePanel.transform.FindChild ("output1Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 0);
			animePanel.transform.FindChild ("output2Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 0);
			animePanel.transform.FindChild ("output3Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 0);
			animePanel.transform.FindChild ("output1Cata").FindChild("Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 0);
			animePanel.transform.FindChild ("output2Cata").FindChild("Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 0);
			animePanel.transform.FindChild ("output3Cata").FindChild("Text").GetComponent<Text> ().color = new Color32 (50, 50, 50, 0);
			animePanel.transform.FindChild ("output1Cata").FindChild("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 0);
			animePanel.transform.FindChild ("output2Cata").FindChild("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 0);
			animePanel.transform.FindChild ("output3Cata").FindChild("Image").GetComponent<Image> ().color = new Color32 (255, 255, 255, 0);
			Image animeImg;
			Animator animator = animePanel.GetComponent<Animator>();
			GameObject.Find ("JIESHAO").GetComponent<Text> ().text = tempString;
			Image temp2 = GameObject.Find ("anime_e_1").GetComponent<Image> ();
			temp2.overrideSprite = AllEle [getEleIndex (ele1)].EleImg;
			temp2 = GameObject.Find ("anime_e_2").GetComponent<Image> ();
			temp2.overrideSprite = AllEle [getEleIndex (ele2)].EleImg;
			// One output goes to the anime_res_1_over image with the output2 texts. Two outputs
			// use anime_res_2_over and anime_res_3_over with the output1 and output3 texts. Three
			// outputs put outputs 0, 1 and 2 into res_2, res_1 and res_3, with texts 1, 2 and 3.
			// Four or more matches fire no trigger here.
			if (outPutList.Count == 1) {
				Debug.Log ("yeahyeah");
				animator.SetTrigger ("ele11");
				animeImg = GameObject.Find ("anime_res_1_over").GetComponent<Image> ();
				animeImg.overrideSprite = AllEle [getEleIndex (outPutList [0])].EleImg;
				animePanel.transform.FindChild ("output2Cata").FindChild ("Image").GetComponent<Image> ().overrideSprite = CataImg [Catas.IndexOf (AllEle [getEleIndex (outPutList [0])].cata)];
				animePanel.transform.FindChild ("output2Text").GetComponent<Text> ().text = getLang (AllEle [getEleIndex (outPutList [0])].name);
				animePanel.transform.FindChild ("output2Cata").FindChild ("Text").GetComponent<Text> ().text = getLang (AllEle [getEleIndex (outPutList [0])].cata);
			}
			if (outPutList.Count == 2) {
				Debug.Log ("yeah");
				animator.SetTrigger ("ele22");
				animeImg = GameObject.Find ("anime_res_2_over").GetComponent<Image> ();
				animeImg.overrideSprite = AllEle [getEleIndex (outPutList [0])].EleImg;
				animeImg = GameObject.Find ("anime_res_3_over").GetComponent<Image> ();
				animeImg.overrideSprite = AllEle [getEleIndex (outPutList [1])].EleImg;
				animePanel.transform.FindChild ("output1Cata").FindChild ("Image").GetComponent<Image> ().overrideSprite = CataImg [Catas.IndexOf (AllEle [getEleIndex (outPutList [0])].cata)];
				animePanel.transform.FindChild ("output3Cata").FindChild ("Image").GetComponent<Image> ().overrideSprite = CataImg [Catas.IndexOf (AllEle [getEleIndex (outPutList [1])].cata)];
				animePanel.transform.FindChild ("output1Text").GetComponent<Text> ().text = getLang (AllEle [getEleIndex (outPutList [0])].name);
				animePanel.transform.FindChild ("output3Text").GetComponent<Text> ().text = getLang (AllEle [getEleIndex (outPutList [1])].name);
				animePanel.transform.FindChild ("output1Cata").FindChild ("Text").GetComponent<Text> ().text = getLang (AllEle [getEleIndex (outPutList [0])].cata);
				animePanel.transform.FindChild ("output3Cata").FindChild ("Text").GetComponent<Text> ().text = getLang (AllEle [getEleIndex (outPutList [1])].cata);
			}
			if (outPutList.Count == 3) {
				Debug.Log ("gay");
				animator.SetTrigger ("ele33");
				animeImg = GameObject.Find ("anime_res_2_over").GetComponent<Image> ();
				animeImg.overrideSprite = AllEle [getEleIndex (outPutList [0])].EleImg;
				animeImg = GameObject.Find ("anime_res_1_over").GetComponent<Image> ();
				animeImg.overrideSprite = AllEle [getEleIndex (outPutList [1])].EleImg;
				animeImg = GameObject.Find ("anime_res_3_over").GetComponent<Image> ();
				animeImg.overrideSprite = AllEle [getEleIndex (outPutList [2])].EleImg;
				animePanel.transform.FindChild ("output1Cata").FindChild ("Image").GetComponent<Image> ().overrideSprite = CataImg [Catas.IndexOf (AllEle [getEleIndex (outPutList [0])].cata)];
				animePanel.transform.FindChild ("output2Cata").FindChild ("Image").GetComponent<Image> ().overrideSprite = CataImg [Catas.IndexOf (AllEle [getEleIndex (outPutList [1])].cata)];
				animePanel.transform.FindChild ("output3Cata").FindChild ("Image").GetComponent<Image> ().overrideSprite = CataImg [Catas.IndexOf (AllEle [getEleIndex (outPutList [2])].cata)];
				animePanel.transform.FindChild ("output1Text").GetComponent<Text> ().text = getLang (AllEle [getEleIndex (outPutList [0])].name);
				animePanel.transform.FindChild ("output2Text").GetComponent<Text> ().text = getLang (AllEle [getEleIndex (outPutList [1])].name);
				animePanel.transform.FindChild ("output3Text").GetComponent<Text> ().text = getLang (AllEle [getEleIndex (outPutList [2])].name);
				animePanel.transform.FindChild ("output1Cata").FindChild ("Text").GetComponent<Text> ().text = getLang (AllEle [getEleIndex (outPutList [0])].cata);
				animePanel.transform.FindChild ("output2Cata").FindChild ("Text").GetComponent<Text> ().text = getLang (AllEle [getEleIndex (outPutList [1])].cata);
				animePanel.transform.FindChild ("output3Cata").FindChild ("Text").GetComponent<Text> ().text = getLang (AllEle [getEleIndex (outPutList [2])].cata);
			}
			// Outputs not owned before are saved and marked owned; a repeated output is skipped
			// the second time because have_it is already set.
			foreach(string s in outPutList) {
				if (!AllEle [getEleIndex (s)].have_it) {
					gameObject.GetComponent<DataSavingManager> ().saveNew (LevelName, s);
					AllEle [getEleIndex (s)].have_it = true;
					SavingEle.Add (s);
				}
			}
			// After a new result both slots and all three result icons go back to noneIcon, and
			// the element scroll views are emptied and collapsed.
			GameObject.Find ("Cal_ele_1").GetComponent<ClickIconClass> ().Name = string.Empty;
			GameObject.Find ("Cal_ele_1").GetComponent<Image> ().overrideSprite = noneIcon;
			GameObject.Find ("Cal_ele_2").GetComponent<ClickIconClass> ().Name = string.Empty;
			GameObject.Find ("Cal_ele_2").GetComponent<Image> ().overrideSprite = noneIcon;
			GameObject.Find ("Cal_ele_res").GetComponent<Image> ().overrideSprite = noneIcon;
			GameObject.Find ("Cal_ele_res_2").GetComponent<Image> ().overrideSprite = noneIcon;
			GameObject.Find ("Cal_ele_res_3").GetComponent<Image> ().overrideSprite = noneIcon;
			GameObject tempGo;
			tempGo = GameObject.Find ("EleScrollViewLeft");
			for (int i = 0; i < tempGo.transform.FindChild ("Viewport").FindChild ("Content").childCount; i++) {
				Destroy (tempGo.transform.FindChild ("Viewport").FindChild ("Content").GetChild (i).gameObject);
			}
			tempGo.transform.FindChild ("Viewport").FindChild ("Content").gameObject.GetComponent<RectTransform> ().offsetMin = new Vector2 (0f, 0f);
			tempGo.transform.FindChild ("Viewport").FindChild ("Content").gameObject.GetComponent<RectTransform> ().offsetMax = new Vector2 (0f, 0f);
			tempGo = GameObject.Find ("EleScrollViewRight");
			for (int i = 0; i < tempGo.transform.FindChild ("Viewport").FindChild ("Content").childCount; i++) {
				Destroy (tempGo.transform.FindChild ("Viewport").FindChild ("Content").GetChild (i).gameObject);
			}
			tempGo.transform.FindChild ("Viewport").FindChild ("Content").gameObject.GetComponent<RectTransform> ().offsetMin = new Vector2 (0f, 0f);
			tempGo.transform.FindChild ("Viewport").FindChild ("Content").gameObject.GetComponent<RectTransform> ().offsetMax = new Vector2 (0f, 0f);
			// TestAche runs before paintCata, so categories of elements granted as achievement
			// awards also appear in the redraw.
			TestAche ();
			paintCata ();
		} else {
			// Every matching formula was already known, so results are shown directly in the
			// result slots and nothing is saved.
			AudioSource temp1 = GameObject.Find ("rightButOld").GetComponent<AudioSource> ();
			temp1.Play ();
			Image temp = GameObject.Find ("Cal_ele_res").GetComponent<Image>();
			temp.overrideSprite = noneIcon;
			Image temp2 = GameObject.Find ("Cal_ele_res_2").GetComponent<Image> ();
			temp2.overrideSprite = noneIcon;
			Image temp3 = GameObject.Find ("Cal_ele_res_3").GetComponent<Image> ();
			temp3.overrideSprite = noneIcon;
			if (outPutList.Count >= 1)
				temp.overrideSprite = AllEle [getEleIndex (outPutList [0])].EleImg;
			if (outPutList.Count >= 2)
				temp2.overrideSprite = AllEle [getEleIndex (outPutList [1])].EleImg;
			if (outPutList.Count >= 3)
				temp3.overrideSprite = AllEle [getEleIndex (outPutList [2])].EleImg;
		}
	}
		
	/// <summary>
	/// Lists owned elements in rows of five, with the content 205 units per row and the row count
	/// rounded up. Example: 12 owned elements give 2 full rows plus a remainder of 2, so 3 rows and
	/// an offsetMin of -615.
	/// </summary>
	public void openShowEleMenu() {
		gameObject.GetComponent<ActiveContral>().mpch(1);
		GameObject GO1 = gameObject.GetComponent<ActiveContral> ().GO1;
		var tempList = new List<ElementClass> ();
		foreach (ElementClass EC in AllEle) {
			if (EC.have_it) {
				tempList.Add (EC);
			}
		}
		int countLines = tempList.Count / 5;
		if (tempList.Count % 5 != 0) {
			countLines++;
		}
		GO1.transform.FindChild ("eleShowPanel").FindChild ("Scroll View").FindChild ("Viewport").FindChild ("Content").GetComponent<RectTransform> ().offsetMin = new Vector2 (0f, -205 * countLines);
		GO1.transform.FindChild ("eleShowPanel").FindChild ("Scroll View").FindChild ("Viewport").FindChild ("Content").GetComponent<RectTransform> ().offsetMax = new Vector2 (0f, 0f);
		for (int i = 0; i < GO1.transform.FindChild ("eleShowPanel").FindChild ("Scroll View").transform.FindChild ("Viewport").FindChild ("Content").childCount; i++) {
			Destroy(GO1.transform.FindChild ("eleShowPanel").FindChild ("Scroll View").transform.FindChild ("Viewport").FindChild ("Content").GetChild(i).gameObject);
		}
		foreach (ElementClass EC in tempList) {
			GameObject GO2 = Instantiate (MircoElePre);
			GO2.transform.SetParent (GO1.transform.FindChild ("eleShowPanel").FindChild ("Scroll View").FindChild ("Viewport").FindChild ("Content"), false);
			GO2.transform.FindChild ("Image").GetComponent<Image> ().overrideSprite = EC.EleImg;
			GO2.transform.GetComponent<ClickIconClass> ().Name = EC.name;
			GO2.transform.FindChild ("Text").GetComponent<Text> ().text = getLang (EC.name);
		}
	}

	/// <summary>
	/// Groups formulas by quote, in order of first appearance. "find_gotten" keeps only gotten
	/// formulas, "find_out" keeps all, and any other condition returns an empty list. Example:
	/// A(q1), B(q2), C(q1) give [[A, C], [B]].
	/// </summary>
	public List<List<FormulaClass>> get_show_form(string condition) {
		var tempList = new List<List<FormulaClass>> ();
		foreach (FormulaClass FC in Forms) {
			if ((condition == "find_gotten" && FC.is_gotten) || condition == "find_out") {
				bool added = false;
				// A formula starts a new group only when no group has its quote, so quotes are
				// unique across groups and at most one group matches here.
				foreach (List<FormulaClass> LFC in tempList) {
					if (LFC [0].quote == FC.quote) {
						LFC.Add (FC);
						added = true;
					}
				}
				if (!added) {
					var tempList1 = new List<FormulaClass> ();
					tempList1.Add (FC);
					tempList.Add (tempList1);
				}
			}
		}
		return tempList;
	}

	/// <summary>
	/// Draws one formula card under showPanel. Inputs come from the group's first formula, and each
	/// formula adds one output. Slots 2 and 3 are filled only when the group has that many
	/// formulas, and outputs past the third are not shown.
	/// </summary>
	void paintForm(List<FormulaClass> LFC, bool is_unknow, Transform showPanel, string outELE) {
		GameObject tempGo;
		tempGo = Instantiate (FormPre);
		tempGo.transform.SetParent (showPanel, false);
		ElementClass input1 = AllEle [getEleIndex (LFC [0].input_one)], input2 = AllEle [getEleIndex (LFC [0].input_two)];
		ElementClass[] outPut = new ElementClass[LFC.Count];
		for(int i = 0; i < LFC.Count; i++) {
			outPut [i] = AllEle [getEleIndex (LFC [i].output)];
		}
		tempGo.transform.FindChild ("EleInput1").FindChild ("Image").GetComponent<Image> ().overrideSprite = input1.EleImg;
		tempGo.transform.FindChild ("EleInput1").GetComponent<ClickIconClass> ().Name = input1.name;
		tempGo.transform.FindChild ("EleInput1").FindChild ("Text").GetComponent<Text> ().text = getLang(input1.name);
		tempGo.transform.FindChild ("EleInput2").FindChild ("Image").GetComponent<Image> ().overrideSprite = input2.EleImg;
		tempGo.transform.FindChild ("EleInput2").FindChild ("Text").GetComponent<Text> ().text = getLang(input2.name);
		tempGo.transform.FindChild ("EleInput2").GetComponent<ClickIconClass> ().Name = input2.name;
		tempGo.transform.FindChild ("EleOutput1").FindChild ("Image").GetComponent<Image> ().overrideSprite = outPut [0].EleImg;
		tempGo.transform.FindChild ("EleOutput1").FindChild ("Text").GetComponent<Text> ().text = getLang(outPut [0].name);
		tempGo.transform.FindChild ("EleOutput1").GetComponent<ClickIconClass> ().Name = outPut [0].name;
		if (LFC.Count >= 2) {
			tempGo.transform.FindChild ("EleOutput2").FindChild ("Image").GetComponent<Image> ().overrideSprite = outPut [1].EleImg;
			tempGo.transform.FindChild ("EleOutput2").FindChild ("Text").GetComponent<Text> ().text = getLang(outPut [1].name);
			tempGo.transform.FindChild ("EleOutput2").GetComponent<ClickIconClass> ().Name = outPut [1].name;
			// With is_unknow the extra outputs are hidden behind ASKIcon and "?".
			if (is_unknow) {
				tempGo.transform.FindChild ("EleOutput2").FindChild ("Image").GetComponent<Image> ().overrideSprite = gameObject.GetComponent<NewHint> ().ASKIcon;
				tempGo.transform.FindChild ("EleOutput2").FindChild ("Text").GetComponent<Text>().text = "?";
			}
		}
		if (LFC.Count >= 3) {
			tempGo.transform.FindChild ("EleOutput3").FindChild ("Image").GetComponent<Image> ().overrideSprite = outPut [2].EleImg;
			tempGo.transform.FindChild ("EleOutput3").FindChild ("Text").GetComponent<Text> ().text = getLang(outPut [2].name);
			tempGo.transform.FindChild ("EleOutput3").GetComponent<ClickIconClass> ().Name = outPut [2].name;
			if (is_unknow) {
				tempGo.transform.FindChild ("EleOutput3").FindChild ("Image").GetComponent<Image> ().overrideSprite = gameObject.GetComponent<NewHint> ().ASKIcon;
				tempGo.transform.FindChild ("EleOutput3").FindChild ("Text").GetComponent<Text>().text = "?";
			}
		}
		// For an unknown group both inputs are hidden and slot 1 shows outELE, whatever position
		// that element holds in the group.
		if (is_unknow) {
			tempGo.transform.FindChild ("EleInput1").FindChild ("Image").GetComponent<Image> ().overrideSprite = gameObject.GetComponent<NewHint> ().ASKIcon;
			tempGo.transform.FindChild ("EleInput2").FindChild ("Image").GetComponent<Image> ().overrideSprite = gameObject.GetComponent<NewHint> ().ASKIcon;
			tempGo.transform.FindChild ("EleOutput1").FindChild ("Image").GetComponent<Image> ().overrideSprite = AllEle [getEleIndex (outELE)].EleImg;
			tempGo.transform.FindChild ("EleInput1").FindChild ("Text").GetComponent<Text>().text = "?";
			tempGo.transform.FindChild ("EleInput2").FindChild ("Text").GetComponent<Text>().text = "?";
			tempGo.transform.FindChild ("EleOutput1").FindChild ("Text").GetComponent<Text> ().text = getLang (outELE);
		}
	}

	/// <summary>
	/// dir 0 empties the first slot and any other value empties the second; all three result icons
	/// are reset because the shown result no longer applies.
	/// </summary>
	public void cleanIcon(int dir) {
		if (dir == 0) {
			GameObject.Find ("Cal_ele_1").GetComponent<ClickIconClass> ().Name = String.Empty;
			GameObject.Find ("Cal_ele_1").GetComponent<Image> ().overrideSprite = noneIcon;
		} else {
			GameObject.Find ("Cal_ele_2").GetComponent<ClickIconClass> ().Name = String.Empty;
			GameObject.Find("Cal_ele_2").GetComponent<Image>().overrideSprite = noneIcon;
		}
		GameObject.Find("Cal_ele_res").GetComponent<Image>().overrideSprite = noneIcon;
		GameObject.Find ("Cal_ele_res_2").GetComponent<Image>().overrideSprite = noneIcon;
		GameObject.Find ("Cal_ele_res_3").GetComponent<Image>().overrideSprite = noneIcon;
	}

	/// <summary>
	/// True while the achievement panel is in its shown state; each call of achePanelControl flips
	/// it.
	/// </summary>
	bool acheCon = true;
	/// <summary>
	/// Toggles GO11 and moves GO5 one sibling index back when hiding and forward when showing. The
	/// moves cancel out only because acheCon makes the calls alternate.
	/// </summary>
	public void achePanelControl() {
		gameObject.GetComponent<ActiveContral> ().GO11.SetActive(!gameObject.GetComponent<ActiveContral> ().GO11.activeInHierarchy);
		Transform temp = gameObject.GetComponent<ActiveContral> ().GO5.transform;
		if (acheCon) {
			GameObject.Find ("hideShowText").GetComponent<Text> ().text = GlobleV.getSystemLang ("SHOW");
			temp.SetSiblingIndex (temp.GetSiblingIndex () - 1);
			acheCon = false;
		} else {
			GameObject.Find ("hideShowText").GetComponent<Text> ().text = GlobleV.getSystemLang ("HIDE_ACHE");
			temp.SetSiblingIndex (temp.GetSiblingIndex () + 1);
			acheCon = true;
		}
	}

	/// <summary>
	/// Clears the formula list, paints one card per group that has a gotten formula, then empties
	/// the instruction text.
	/// </summary>
	public void openShowFormMenu() {
		gameObject.GetComponent<ActiveContral> ().mpch (4);
		GameObject GO4 = gameObject.GetComponent<ActiveContral> ().GO4;
		GO4.transform.FindChild ("formShowPanel").FindChild ("Scroll View").FindChild ("Viewport").FindChild ("Content").Cast<Transform>().ToList().ForEach(x => Destroy(x.gameObject));
		var tempList = get_show_form ("find_gotten");
		foreach(var LFC in tempList) {
			paintForm (LFC, false, GO4.transform.FindChild ("formShowPanel").FindChild ("Scroll View").FindChild ("Viewport").FindChild ("Content"), String.Empty);
		}
		GO4.transform.FindChild ("formShowPanel").FindChild ("FormInsText").GetComponent<Text> ().text = String.Empty;
	}

	// Use this for initialization
	void Start () {
		// GlobalLevelInfo.getLIC is called before saveLIC is indexed with the level name.
		DataSavingManager.saveConfigXMLLevel (GlobleV.LevelName);
		GlobalLevelInfo.getLIC ();
		if (GlobalLevelInfo.saveLIC [GlobleV.LevelName].cleared && GlobleV.LevelName == "LEVEL_TUTORIAL" && GlobleV.replay) {
			GlobleV.replay = true;
		} else {
			GlobleV.replay = false;
		}
		// sence_init runs after the global state is prepared, and it reads GlobleV.tut before that
		// flag is cleared below.
		GlobleV.init ();
		GlobleV.goto_ques = false;
		sence_init ();
		if (GlobleV.tut) {
			TutCont.SetActive (true);
			GlobleV.tut = false;
		}
		// is_tut depends only on a TutCanvas object being active in the scene.
		var tuttemp = GameObject.Find ("TutCanvas");
		if (tuttemp != null) {
			is_tut = true;
			tuttemp.GetComponent<NewTut> ().initTut ();
		}
	}

	// Update is called once per frame
	void Update () {

	}
}
