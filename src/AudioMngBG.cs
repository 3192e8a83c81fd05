using UnityEngine;

public class AudioMngBG : MonoBehaviour {

	public static AudioMngBG Instance;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void des(){
		if (Instance != null) {
			Destroy (Instance);
		}
	}
	/// <summary>
	/// The first instance survives scene loads, and copies created by reloading the scene are
	/// destroyed.
	/// </summary>
	void Awake(){
		if(Instance==null){
			DontDestroyOnLoad(gameObject);
			Instance=this;
		}else if(Instance!=this){
			Destroy(gameObject);
		}
	}
}
