using UnityEngine;

public class anim : MonoBehaviour {
	private Animator animi;
	// Use this for initialization
	void Start () {
		animi = GetComponent <Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		// Each key only sets its bool to true; nothing in this script ever sets one back to false.
		if(Input.GetKeyDown(KeyCode.W)){
			animi.SetBool ("1",true);
		}
		if(Input.GetKeyDown(KeyCode.E)){
			animi.SetBool ("2",true);
		}
		if(Input.GetKeyDown(KeyCode.R)){
			animi.SetBool ("3",true);
		}
	}
}
