/*
 * Shows the selected level's element progress as "obtained/total". The obtained count is the
 * number of lines in the player's saved element file. The total is the number of distinct element
 * names across the level's formula file, where each line holds three space-separated names.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
public class playSide : MonoBehaviour 
{

	// Use this for initialization
	void Start ()
	{
		string guan_name=GameObject.Find("Canvas").GetComponent<timeChoose_setting>().Guanqia_name;//获取关卡全名
		 if(guan_name== "SAN_HUANG_WU_DI")
		{
		      GameObject.Find("GUAN_NAME").GetComponent<UnityEngine.UI.Text>().text="史前史：三皇";
		 }
		 
		
		string path=Application.persistentDataPath;//玩家元素进度文件所在路径
		string resname=guan_name+"ele_now.txt";//读取获得元素数量
		System.Collections.ArrayList ele_now_list= FileManager.LoadFile(path,resname);
        // A missing save file (null) means the level has not been played, and the formula file is
        // not read.
        if(ele_now_list==null){GameObject.Find("ELE_NUM").GetComponent<UnityEngine.UI.Text>().text="您还未玩过该关卡";}
        else{
		    int ele_now=ele_now_list.Count;
		    string path_load_form=Application.streamingAssetsPath;//将关卡公式文件路径赋值
		   string  resname_load_form=guan_name+"form.txt";//根据关卡名获得公式文件所在位置
		   System.Collections.ArrayList  form_list=FileManager.LoadFile(path_load_form,resname_load_form);//读取关卡公式
		
		  List<string> zong=new List<string>();   
		foreach (string e in form_list) 
		   {
		     int a = e.IndexOf(" ");
		     // Splits at the first and last space: "A B C" gives A, B and C, and "A B C D" gives
		     // A, "B C" and D.
		     int b = e.LastIndexOf(" ");//分割关卡公式中的元素名
		     string ele1 = e.Substring(0, a);
		     string ele2 = e.Substring(a + 1, b - a - 1);
		     string ele3 = e.Substring(b + 1);
		     if (!pageManager.is_in(ele1, zong))  
		     {
		         zong.Add(ele1);//刷选目标元素
		     }
		     if (!pageManager.is_in(ele2, zong))
		     {
		         zong.Add(ele2);
		     }
		     if (!pageManager.is_in(ele3, zong))
		     {
		         zong.Add(ele3);
		     }
		 }
		 int ele_max=zong.Count;//计算出这一关总共元素数量
	     GameObject.Find("ELE_NUM").GetComponent<UnityEngine.UI.Text>().text = "元素"  + ele_now + "/" + ele_max;
        }

	}

	// Update is called once per frame
	void Update () {
	}
}
