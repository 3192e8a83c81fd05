/*
 * A button that ignores clicks until ComeTrue enables it, then either hides itself and advances
 * the tutorial or loads a named scene; xsClick makes overlay images and text transparent, disables
 * clicking again and hides the button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class COM_Back :MonoBehaviour{
	public bool clicks=false;
	public void newOnClick(){
		if(clicks){
			gameObject.SetActive(false);

			if(GameObject.Find("TutCanvas")){
				NewTut tut=GameObject.Find("TutCanvas").GetComponent <NewTut>();
				tut.next();
			}
		}
	}
	public void OnClick(string name) {
		if(clicks){
			SceneManager.LoadScene(name);
		}
	}
	/// <summary>
	/// Every colour set here has alpha 0, so the images and text become invisible while their
	/// objects stay active.
	/// </summary>
	public void xsClick(){
		Image white=GameObject.Find("NewImage").GetComponent <Image>();
		white.color=new Color32(255,255,255,0);
		white=GameObject.Find("anime_res_1_over").GetComponent <Image>();
		white.color=new Color(255, 255, 255, 0);
		white=GameObject.Find("anime_res_2_over").GetComponent <Image>();
		white.color=new Color(255, 255, 255, 0);
		white=GameObject.Find("anime_res_3_over").GetComponent <Image>();
		white.color=new Color(255, 255, 255, 0);
		clicks=false;
		GameObject.Find("JIESHAO").GetComponent <Text>().color=new Color(50, 50, 50, 0);
		gameObject.SetActive(false);
	}
	public void ComeTrue(){
       clicks = true;
	}
	
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	}
}
