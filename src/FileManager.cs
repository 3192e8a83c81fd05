/*
 * Static text-file helpers that join a folder and file name with "//": one creates or appends, one
 * returns a file's non-empty lines as an ArrayList, one deletes.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class FileManager : MonoBehaviour {

	public FileManager()
	{
	}

	/// <summary>
	/// Each call writes info plus a CRLF, creating the file on first use and appending afterwards.
	/// </summary>
	public static void CreateFile(string path, string name, string info)
	{
		StreamWriter sw;
		FileInfo t = new FileInfo(path + "//" + name);//文件地址
		if (!t.Exists)
		{
			sw = t.CreateText();
		}
		else
		{
			sw = t.AppendText();
		}
		sw.NewLine = "\r\n";
		sw.WriteLine(info);
		sw.Close();
		sw.Dispose();
	}

	public static ArrayList LoadFile(string path, string name)
	{
		if (path == Application.streamingAssetsPath)
		{
			string url = Application.streamingAssetsPath + "/" + name;
			WWW www = new WWW(url);
			// Spins until the request finishes, blocking the caller.
			while (!www.isDone) { }
			ArrayList arr1 = new ArrayList();
			string[] res = www.text.Split(new string[] { "\r\n" }, System .StringSplitOptions.None);
			// Starting at 1 drops the first line, and empty or marker lines are dropped too, so
			// "h\r\nA\r\n\r\nB" gives A and B.
			for (int i = 1; i < res.Length; i++)
			{
				if (res[i] != string.Empty && res[i] !="gay gay gay")
				{
					arr1.Add(res[i]);
				}
			}
			return arr1;
		}
		else
		{
			StreamReader sr = null;
			try
			{
				sr = File.OpenText(path + "//" + name);
			}
			catch (System.Exception)
			{
				// A file that cannot be opened yields null, unlike the streaming branch.
				return null;
			}
			string line;
			ArrayList arr = new ArrayList();
			while ((line = sr.ReadLine()) != null)
			{
				if (line != string.Empty && line !="gay gay gay")
				{
					arr.Add(line);
				}

			}
			sr.Close();
			sr.Dispose();
			return arr;
		}
		

	}

	public static void DeleteFile(string path, string name)
	{
		File.Delete(path + "//" + name);
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
