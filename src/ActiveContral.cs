/*
 * Shows one of the panels GO1 to GO5 at a time, records the chosen area number globally, and
 * advances the tutorial on its TC14 or TC17 steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveContral :MonoBehaviour{
	public GameObject GO1;
	public GameObject GO2;
	public GameObject GO3;
	public GameObject GO4;
	public GameObject GO5;
	public GameObject GO6;
	public GameObject GO7;
	public GameObject GO8;
	public GameObject GO9;
	public GameObject GO10;
	public GameObject GO11;

	public void setArea(int num){
		GlobleV.AreaNum=num;
	}
	/// <summary>
	/// GO5 stays visible when it is named "Scroll View"; the QuestionShow panel is cleared if that
	/// component is attached.
	/// </summary>
	public void clear_mpch(){
		if(gameObject.GetComponent <QuestionShow>()) gameObject.GetComponent <QuestionShow>().clearPanel();
		if(GO1) GO1.SetActive(false);
		if(GO2) GO2.SetActive(false);
		if(GO3) GO3.SetActive(false);
		if(GO4) GO4.SetActive(false);
		if(GO5 && GO5.name!="Scroll View") GO5.SetActive(false);
		if(GameObject.Find("TutCanvas")){
			NewTut tut=GameObject.Find("TutCanvas").GetComponent <NewTut>();
			if(tut.TC17 || tut.TC14)tut.next();
		}
	}
	/// <summary>
	/// Hides the panels first, so mpch(3) leaves GO3 shown and the others hidden as above; values
	/// outside 1 to 5 only hide.
	/// </summary>
	public void mpch(int i){
		clear_mpch();
		if(i==1) GO1.SetActive(true);
		if(i==2) GO2.SetActive(true);
		if(i==3) GO3.SetActive(true);
		if(i==4) GO4.SetActive(true);
		if(i==5) GO5.SetActive(true);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
