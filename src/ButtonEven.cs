/*
 * Button handlers that play the "tap" sound and switch scenes, either directly or through the
 * "PlzWait" loading scene, which reads its target from sceneLoading.loadName. click_tut also
 * computes the tutorial level's element, achievement and formula totals in GlobalLevelInfo and
 * saves them before loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonEven : MonoBehaviour {
	public void clearIcon(){
	}
	public void VisitURL(string site){
		Application.OpenURL(site);
	}
	/// <summary>
	/// Only swaps the label between "Turn on" and "Turn off"; any other label text becomes "Turn
	/// on".
	/// </summary>
	public void musicControl(){
		Text mt=GameObject.Find("music_Text").GetComponent <Text>();
		if(mt.text=="Turn on"){
			mt.text="Turn off";
		}else{
			mt.text="Turn on";
		}
	}
	/// <summary>
	/// Both audio manager instances must exist, otherwise reading Instance.gameObject throws.
	/// </summary>
	public void des(){
		Destroy(AudioMng.Instance.gameObject);
		Destroy(AudioMngBG.Instance.gameObject);
	}
	public void firstGO(){
		if(GlobleV.tut) click_tut();
		else justGoto("map-choose");
	}
	public void justGoto(string name){
		AudioSource aus=GameObject.Find("tap").GetComponent <AudioSource>();
		aus.Play ();
		SceneManager.LoadScene(name);
	}
	public void GotoQues(string name){
		GlobleV.goto_ques=true;
		justGoto(name);
	}
	/// <summary>
	/// Sets the target before loading "PlzWait" so the loading screen knows which scene to load
	/// asynchronously.
	/// </summary>
	public void loadGameLevel(string name ) {
		AudioSource aus=GameObject.Find("tap").GetComponent <AudioSource>();
		aus.Play ();
		sceneLoading.loadName=name;
		SceneManager.LoadScene("PlzWait");
	}
	public void mapChooseTut(){
		GlobleV.LevelName="LEVEL_TUTORIAL";
		AudioSource aus=GameObject.Find("tap").GetComponent <AudioSource>();
		aus.Play ();
		sceneLoading.loadName="new_core";
		SceneManager.LoadScene("PlzWait");
	}
	public void replay_tut(){
		GlobleV.tut=true;//重进教学模式
		// Deleting the tutorial save makes the replay start from a fresh state.
		XMLReader.deleteFile ("LEVEL_TUTORIAL_SAVE.xml");
		GlobleV.replay=true;
		click_tut();
	}
	public void click_tut() {
		des();
		GlobleV.LevelName="LEVEL_TUTORIAL";
		GlobalLevelInfo.saveLIC[GlobleV.LevelName].eleMax=XMLReader.readLevelEleXml(GlobleV.LevelName).Count;
		GlobalLevelInfo.saveLIC[GlobleV.LevelName].acheMax=XMLReader.readAcheXml(GlobleV.LevelName).Count;
		
		// Groups formulas by quote, so quotes A, A, B give two groups and formMax 2.
		System.Collections.Generic.List<System.Collections.Generic.List<FormulaClass>> formtemp=new System.Collections.Generic.List<System.Collections.Generic.List<FormulaClass>>();
		foreach(FormulaClass fc in XMLReader.readLevelFormXml(GlobleV.LevelName)){
			bool ishave=false;
			foreach(System.Collections.Generic.List<FormulaClass> i in formtemp){
				if(i[0].quote==fc.quote){
					i.Add(fc);
					ishave=true;
				}
			}
			if(!ishave){
				System.Collections.Generic.List<FormulaClass> add=new System.Collections.Generic.List<FormulaClass>();
				add.Add(fc);
				formtemp.Add(add);
			}
		}
		GlobalLevelInfo.saveLIC[GlobleV.LevelName].formMax=formtemp.Count;
		// Totals are persisted before the scene change.
		DataSavingManager.updateLevelInfo(GlobalLevelInfo.saveLIC[GlobleV.LevelName]);

		sceneLoading.loadName="new_core";
		SceneManager.LoadScene("PlzWait");
	}
	public void click_quit(){
		GlobleV.quit();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
