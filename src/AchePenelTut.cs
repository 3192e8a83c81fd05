/*
 * Steps the tutorial forward when a TutCanvas exists and its TC13 flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchePenelTut : MonoBehaviour {
	public void detectTut(){
		if(GameObject.Find("TutCanvas")){
			NewTut tut=GameObject.Find("TutCanvas").GetComponent <NewTut>();
			if(tut.TC13){
                tut.next();
			}
			
		}
	}
}
