/*
 * Seeds a default formula file for one fixed level key under the persistent data path when
 * LoadFile returns null. Each seeded line follows the ele1 ele2 result layout that
 * composeCal.init_form splits at the first and last space, though composeCal itself loads formulas
 * from the streaming assets folder.
 */
using UnityEngine;
using System.Collections;

public class formulaLoad : MonoBehaviour {

	public static void Lform(){
		string cur_gua = "SAN_HUANG_WU_DI";
		ArrayList forms = FileManager.LoadFile (Application.persistentDataPath,cur_gua+"form.txt");
		// Seeding happens only on a null load; otherwise the file is left as it is.
		if (forms == null) {
			FileManager.CreateFile (Application.persistentDataPath,cur_gua+"form.txt","河 人 水");
			FileManager.CreateFile (Application.persistentDataPath,cur_gua+"form.txt","石頭 河 土");
			FileManager.CreateFile (Application.persistentDataPath,cur_gua+"form.txt","人 石頭 石器");
			FileManager.CreateFile (Application.persistentDataPath,cur_gua+"form.txt","樹 石器 木材");
			FileManager.CreateFile (Application.persistentDataPath,cur_gua+"form.txt","石器 土 農田");
			FileManager.CreateFile (Application.persistentDataPath,cur_gua+"form.txt","水 土 草");
			FileManager.CreateFile (Application.persistentDataPath,cur_gua+"form.txt","人 草 藥");
			FileManager.CreateFile (Application.persistentDataPath,cur_gua+"form.txt","網子 水 魚");
			// Both inputs may be the same element, so this line matches when both selections are
			// that element.
			FileManager.CreateFile (Application.persistentDataPath,cur_gua+"form.txt","木材 木材 火");
			FileManager.CreateFile (Application.persistentDataPath,cur_gua+"form.txt","草 草 網子");
			FileManager.CreateFile (Application.persistentDataPath,cur_gua+"form.txt","木材 石器 房子");
			FileManager.CreateFile (Application.persistentDataPath,cur_gua+"form.txt","魚 火 熟食");
		}
	}

	void Start () {
		// Logs the folder where the seeded file is written.
		Debug.Log (Application.persistentDataPath);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
