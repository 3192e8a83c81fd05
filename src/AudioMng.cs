using UnityEngine;

public class AudioMng : MonoBehaviour {

	public static AudioMng Instance;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void des(){
		Destroy(Instance);
	}
	/// <summary>
	/// The first instance survives scene loads, and any later copy of this object is destroyed.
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
