/*
 * Paints the current map page: reads "<guan>ele_map.txt" lines of "element page", and for each
 * element on the page given by pageManager.curr computes a state, then chooses the element, page
 * and critical sprites from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class LoadMap : MonoBehaviour {
	public int state;
 	public static void paintmap(){             //每次flip的时候都需要调用该文件，数字 i---第 i 页
		int i=GameObject.Find("pagePanel").GetComponent <pageManager>().curr;
		string guan=loadFile.guan;
		ArrayList a = FileManager.LoadFile(Application.streamingAssetsPath,guan + "ele_map.txt");
		foreach(string s in a){
			// Splits at the first space, so "12 3" means element 12 on page 3; a line with no
			// space makes Substring throw.
			int len=s.IndexOf(" ");
			string s_new=s.Substring(len+1);
			string s_elenum=s.Substring(0,len);
			int elePage=int.Parse(s_new);
			if(elePage==i){
				setState(s_elenum);
				LoadMap temp=GameObject.Find("element"+s_elenum).GetComponent <LoadMap>();
				Image tempimg=GameObject.Find("element"+s_elenum).GetComponent <Image>();
				// Any state but 2 picks a sprite named by element and state, e.g. element 12 in
				// state 1 loads map/121.
				if(temp.state!=2){
					tempimg.overrideSprite=Resources.Load("textures/"+guan+"map/" + s_elenum + temp.state, typeof(Sprite)) as Sprite;
				}else{
                   	        		tempimg.overrideSprite=Resources.Load("textures/"+guan+"/icon/" + "NONE", typeof(Sprite)) as Sprite;
                   	        		Image temppage=GameObject.Find("page"+s_elenum).GetComponent <Image>();
                   	        		temppage.overrideSprite=Resources.Load("textures/"+guan+"map/" + "map" + s_elenum + "+", typeof(Sprite)) as Sprite;
                   	 		GameObject critical=GameObject.Find ("critical"+s_elenum);
                   	 		if(critical){	
                   	 			critical.GetComponent <Image>().overrideSprite=Resources.Load("textures/"+guan+"/icon/" + "NONE", typeof(Sprite)) as Sprite;
                   	 		}
				}

			}
		}
	}


	/// <summary>
	/// Sets 2 for elements in ele_nows, then 1 for those in youCanGet, so 1 wins when both apply;
	/// an element in neither keeps its previous state.
	/// </summary>
	public static void setState(string ele){
		int i=GameObject.Find("pagePanel").GetComponent <pageManager>().curr;
		LoadMap ele_i=GameObject.Find ("element" + ele).GetComponent <LoadMap>();
                List <string> n=GameObject.Find("Canvas").GetComponent<setLoading>().ele_nows;               
		foreach(string s in n){
				if(s==ele){
						LoadMap ele_t=GameObject.Find ("element" + ele).GetComponent <LoadMap>();
                        ele_t.state=2;                        
				}
		}
		// Refreshes youCanGet before it is read.
		GameObject.Find("HintButton").GetComponent<getHint>().updateGet();
		List <string> temp_can=GameObject.Find("HintButton").GetComponent<getHint>().youCanGet;
		foreach(string s in temp_can)
		{
			if(s==ele){
				LoadMap ele_t=GameObject.Find ("element" + ele).GetComponent <LoadMap>();
				ele_t.state=1;
			}
		}
	}
	// Use this for initialization
	void Start () {
		 Debug.Log(Application.persistentDataPath);  
	}
	
	// Update is called once per frame
	void Update () {

	}

}
