/*
 * Loading screen that loads sceneLoading.loadName asynchronously with activation held back, fills
 * a progress bar one step per frame and lets the scene activate at 100, while showing the level's
 * long description and loading background.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelLoadingAnime : MonoBehaviour {
	public Slider progressSlider;     
	public Text ProgressSliderText;   
	
	private int nowProcess = 0;       
	private AsyncOperation async=null; 
		
	void Start () {
		StartCoroutine(LoadScene());  

		string temp=GlobalLevelInfo.getLvListLang(GlobleV.LevelName+"_DESC_LONG");
		if(GlobleV.Language!="Eng"){
			GameObject.Find("Text").GetComponent <Text>().text=GlobleV.Steamwave(temp);
		}else{
			GameObject.Find("Text").GetComponent <Text>().text=temp;
		}
		Image mayAdd=GameObject.Find("Image").GetComponent <Image>();
		mayAdd.overrideSprite=Resources.Load("textures/"+GlobleV.LevelName+"/bg/loading",typeof(Sprite)) as Sprite;
	}
	
	void Update () {
		if (async==null){return;}
		
		int toProgress;
		if (async.progress < 0.9f) {
			toProgress=(int)async.progress*100;
		} else {
			toProgress = 100;
		}
		
		// Progress advances once per frame whatever the load progress, so the bar needs 100
		// frames.
		nowProcess += 1;
		
		progressSlider.value = nowProcess/100f;
		ProgressSliderText.text = ((int)( progressSlider.value *100)-1).ToString() + "%";  
		
		if (nowProcess == 100) {
			async.allowSceneActivation=true;
		}
		
	}
	
	IEnumerator LoadScene (){  
		yield return new WaitForEndOfFrame();  
		async = SceneManager.LoadSceneAsync (sceneLoading.loadName);  
		// Held false, the new scene waits at 0.9 progress until Update releases it.
		async.allowSceneActivation=false;
		yield return async;  
	}
}
