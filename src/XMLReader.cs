/*
 * Reads game data from XML files under StreamingAssets and turns it into lists of names or data
 * objects: levels, categories, elements, formulas, language strings, achievements and
 * questionnaire questions. Every reader loads its file afresh through getWWW, which blocks until
 * loading ends, then parses the text with XmlDocument and walks fixed element names under a fixed
 * root. Nothing is cached, so repeated calls reread the file and a write shows up in the next
 * read. ChangeLangXml and SaveFormulaXml edit a loaded document and save it back over the same
 * file, while deleteFile removes a save from the persistent data folder.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using System.Xml.Serialization;

public class XMLReader : MonoBehaviour
{
    //删除存档
    public static void deleteFile(string name)
    {
        // Deletes the named file under the persistent data folder; File.Delete does not throw when
        // the file is absent, so deleting twice is harmless.
        File.Delete(Application.persistentDataPath + "//" + name);
    }

    //获取相应路径下的资源
    private static WWW getWWW(string filename)
    {
        string filePath;                                                                //得到关卡列表的路径
        if (Application.platform == RuntimePlatform.Android)                            //安卓上的路径较为固定,直接指出
        {
            filePath = Application.streamingAssetsPath + "/" + filename;
            Debug.Log(filePath);
        }

        else
        {
            filePath = "file://" + Application.streamingAssetsPath + "/" + filename;    //其他平台需加上file://前缀
            Debug.Log(filePath);
        }                                
        WWW www = new WWW(filePath);
        while (!www.isDone)
        {
        }
        return www;
    }

    //读取关卡的名称，返回一个字符串数组
    public static ArrayList readLevelXml()
    {
        WWW www = getWWW("levelList.xml");
        ArrayList levelList = new ArrayList();

        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        // With no resolver the parser fetches no external DTDs or entities named in the file;
        // every reader below uses the same setting.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                                                        //通过读取得到的文本来加载xml
        // SelectSingleNode returns null when the root is missing, so a file without a WholeGame
        // root throws here. The foreach casts each child to XmlElement, so the root must hold only
        // elements; a comment node would throw InvalidCastException.
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("WholeGame").ChildNodes;    //找到关卡列表的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            // Each level contributes its name attribute, in file order.
            string levelName = xx1.GetAttribute("name");
            levelList.Add(levelName);
        }
        return levelList;
    }

    //读取关卡的目录名称，返回一个字符串数组
    public static ArrayList readCataList(string levelname)
    {
        // Reads <level>.xml, the same level file used for elements and formulas; its root must be
        // Level.
        WWW www = getWWW(levelname + ".xml");
        ArrayList cataList = new ArrayList();
        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                                //通过读取得到的文本来加载xml
        // Only children of CataList elements are taken; if the file has more than one CataList,
        // their names are joined in document order.
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("Level").ChildNodes;    //找到关卡的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            if (xx1.Name == "CataList")
            {
                foreach (XmlElement xx2 in xx1.ChildNodes)
                {
                    string cataName = xx2.GetAttribute("name");
                    cataList.Add(cataName);
                }
            }
        }
        return cataList;
    }


    //读取语言的名称，返回一个字符串数组
    public static ArrayList readLangXml(string LevelName)
    {
        // The language readers use <level>_Language.xml with root Language, whose children are
        // entries holding a TagName and up to four language texts.
        WWW www = getWWW(LevelName + "_Language.xml");
        ArrayList LangTagList = new ArrayList();

        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                                //通过读取得到的文本来加载xml
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("Language").ChildNodes;    //找到语言列表的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            // Collects the text of every TagName child of each entry; an entry with no TagName
            // adds nothing and one with two adds both.
            foreach (XmlElement xx2 in xx1.ChildNodes)
            {
                if (xx2.Name == "TagName")
                {
                    string tagName = xx2.InnerText;
                    LangTagList.Add(tagName);
                }
            }
        }
        return LangTagList;
    }

    //读取视频语言字符,给定语言TagName, 返回[sim, tra, Nip, Eng]
    public static ArrayList readLangContentXml(string tagName,string LevelName)
    {
        ArrayList LangList = new ArrayList();
        WWW www = getWWW(LevelName + "_Language.xml");
        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                                //通过读取得到的文本来加载xml
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("Language").ChildNodes;    //找到语言列表的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            bool isTag = false;
            // Only the first TagName child of an entry decides the match, because the loop breaks
            // on it whether or not its text equals tagName.
            foreach (XmlElement xx2 in xx1.ChildNodes)
            {
                if (xx2.Name == "TagName")
                {
                    if (xx2.InnerText == tagName)
                    {
                        isTag = true;
                    }
                    break;
                }
            }

            if (isTag)
            {
                // Texts are added in the order the language children appear in the entry, and
                // missing languages are skipped. For example, an entry listing English then
                // SimChinese yields [English text, SimChinese text]. If several entries share the
                // tag, all their texts go into the one list.
                foreach (XmlElement xx2 in xx1.ChildNodes)
                {
                    if (xx2.Name == "SimChinese")
                    {
                        LangList.Add(xx2.InnerText);
                    }
                    else if (xx2.Name == "TraChinese")
                    {
                        LangList.Add(xx2.InnerText);
                    }
                    else if (xx2.Name == "Japanese")
                    {
                        LangList.Add(xx2.InnerText);
                    }
                    else if (xx2.Name == "English")
                    {
                        LangList.Add(xx2.InnerText);
                    }
                }
            }
        }
        return LangList;
    }

    //修改视频语言字符,给定Level名字,语言TagName及[sim, tra, Nip, Eng]
    public static void ChangeLangXml(string LevelName,string TName, string sim, string tra, string nip, string eng)
    {
        WWW www = getWWW(LevelName + "_Language.xml");
        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                                //通过读取得到的文本来加载xml
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("Language").ChildNodes;    //找到语言列表的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            bool isTag = false;
            foreach (XmlElement xx2 in xx1.ChildNodes)
            {
                if (xx2.Name == "TagName")
                {
                    if (xx2.InnerText == TName)
                    {
                        isTag = true;
                    }
                    break;
                }
            }

            if (isTag)
            {
                // Overwrites only the language children the matching entry already has; a language
                // missing from the entry is not added, and every entry whose first TagName equals
                // TName is changed.
                foreach (XmlElement xx2 in xx1.ChildNodes)
                {
                    if (xx2.Name == "SimChinese")
                    {
                        xx2.InnerText = sim;
                    }
                    else if (xx2.Name == "TraChinese")
                    {
                        xx2.InnerText = tra;
                    }
                    else if (xx2.Name == "Japanese")
                    {
                        xx2.InnerText = nip;
                    }
                    else if (xx2.Name == "English")
                    {
                        xx2.InnerText = eng;
                    }
                }
            }
        }
        // The whole document is written back over the file it was read from, using the file path
        // rather than the URL used for loading, so the next reader sees the new text.
        xmlDocument.Save(Application.streamingAssetsPath + "/" + LevelName + "_Language.xml");
    }

    //读取关卡涉及元素的名称，返回一个字符串数组
    public static ArrayList readFormEleXml(string LevelName)
    {
        WWW www = getWWW(LevelName + ".xml");
        ArrayList Eles = new ArrayList();
        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                               //通过读取得到的文本来加载xml
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("Level").ChildNodes;    //找到关卡的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            // Returns the name attribute of every child of each Elements block, the same children
            // readLevelEleXml turns into full element objects.
            if (xx1.Name == "Elements")
            {
                foreach (XmlElement xx2 in xx1.ChildNodes)
                {
                    string eleName = xx2.GetAttribute("name");
                    Eles.Add(eleName);
                }
            }
        }
        return Eles;
    }

    //保存相应关卡已知的公式
    public static void SaveFormulaXml(string levelName, string input_one, string input_two, string output)
    {
        WWW www = getWWW(levelName + ".xml");
        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                               //通过读取得到的文本来加载xml
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("Level").ChildNodes;    //找到关卡的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            // A new Formula is appended to every Formulas element present; with none the file is
            // saved unchanged. There is no duplicate check, so saving the same formula twice
            // stores it twice.
            if (xx1.Name == "Formulas")
            {
                XmlElement Formula = xmlDocument.CreateElement("Formula");

                XmlElement input_oneEle = xmlDocument.CreateElement("Input_one");
                input_oneEle.InnerText = input_one;

                XmlElement input_twoEle = xmlDocument.CreateElement("Input_two");
                input_twoEle.InnerText = input_two;

                XmlElement outputEle = xmlDocument.CreateElement("Output");
                outputEle.InnerText = output;

                XmlElement quoteEle = xmlDocument.CreateElement("Quote");
                // Quote and Hint hold keys built from the inputs; for inputs A and B with output C
                // they are QUOTE_A_PLUS_B and HINT_A_PLUS_B_IS_C.
                quoteEle.InnerText = "QUOTE_" + input_one + "_PLUS_" + input_two;

                XmlElement hintEle = xmlDocument.CreateElement("Hint");
                hintEle.InnerText = "HINT_" + input_one + "_PLUS_" + input_two + "_IS_"+ output;

                Formula.AppendChild(input_oneEle);
                Formula.AppendChild(input_twoEle);
                Formula.AppendChild(outputEle);
                Formula.AppendChild(quoteEle);
                Formula.AppendChild(hintEle);

                xx1.AppendChild(Formula);
            }
        }
        // Saved over the level file, so readLevelFormXml returns the new formula on its next call.
        xmlDocument.Save(Application.streamingAssetsPath + "/" + levelName + ".xml");
    }

    //读取当前关卡的所有元素[名字，目录，是否已经获取，是否是素元素，图标Image]
    public static List<ElementClass> readLevelEleXml(string LevelName)
    {
        WWW www = getWWW(LevelName + ".xml");
        List<ElementClass> Eles = new List<ElementClass>();
        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                               //通过读取得到的文本来加载xml
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("Level").ChildNodes;    //找到关卡的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            if (xx1.Name == "Elements")
            {
                foreach (XmlElement xx2 in xx1.ChildNodes)
                {
                    ElementClass Ele = new ElementClass();
                    // Every element starts as not owned; ownership is left for the caller to set.
                    Ele.have_it = false;
                    Ele.name = xx2.GetAttribute("name");
                    // The icon is loaded from Resources at textures/<level>/icon/<element name>;
                    // Resources.Load gives null when no sprite is there, so EleImg can be null.
                    Ele.EleImg = Resources.Load("textures/" + LevelName + "/icon/" + Ele.name, typeof(Sprite)) as Sprite;
                    foreach (XmlElement xx3 in xx2.ChildNodes)
                    {
                        if (xx3.Name == "Cata")
                        {
                            Ele.cata = xx3.InnerText;
                        }
                        else if (xx3.Name == "is_prime")
                        {
                            // Only the exact text true sets the flag; any other text, such as True
                            // or 1, gives false.
                            if (xx3.InnerText == "true")
                            {
                                Ele.is_prime = true;
                            }
                            else
                            {
                                Ele.is_prime = false;
                            }
                        }
                    }
                    Eles.Add(Ele);
                }
            }
        }
        return Eles;
    }

    //读取当前关卡的所有语言文本[levelTag,SimChi,TraChi,Nip,Eng]
    public static List<LanguageTagClass> readLangTagXml(string LevelName)
    {
        List<LanguageTagClass> LangTags = new List<LanguageTagClass>();
        WWW www = getWWW(LevelName + "_Language.xml");
        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                                //通过读取得到的文本来加载xml
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("Language").ChildNodes;    //找到语言列表的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            // One LanguageTagClass is added per entry even when it has none of the known children;
            // if a child name repeats, the last one wins.
            LanguageTagClass langTag = new LanguageTagClass();
            foreach (XmlElement xx2 in xx1.ChildNodes)
            {
                if (xx2.Name == "TagName")
                {
                    langTag.TagName = xx2.InnerText;
                }
                else if (xx2.Name == "SimChinese")
                {
                    langTag.SimChi = xx2.InnerText;
                }
                else if (xx2.Name == "TraChinese")
                {
                    langTag.TraChi = xx2.InnerText;
                }
                else if (xx2.Name == "Japanese")
                {
                    langTag.Nip = xx2.InnerText;
                }
                else if (xx2.Name == "English")
                {
                    langTag.Eng= xx2.InnerText;
                }
            }
            LangTags.Add(langTag);
        }
        return LangTags;
    }

    //读取当前关卡的所有成就 [名字,能否同时在界面出现(互斥也是指不同时在界面出现),是否是图片元素,图片,背景图片]
    public static List<AcheClass> readAcheXml(string LevelName)
    {
        WWW www = getWWW(LevelName + "_ACHEVEMENT.xml");
        List<AcheClass> Aches = new List<AcheClass>();
        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                                //通过读取得到的文本来加载xml
        // Reads <level>_ACHEVEMENT.xml, whose root must be Achevements; each child is one
        // achievement.
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("Achevements").ChildNodes;    //找到成就列表的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            AcheClass Ache = new AcheClass();
            Ache.Requests = new List<RequestClass>();
            // Each child is matched by name. A repeated AcheName or flag keeps the last value,
            // while every Requests block adds to the same list.
            foreach (XmlElement xx2 in xx1.ChildNodes)
            {
                if (xx2.Name == "AcheName")
                {
                    Ache.name = xx2.InnerText;
                }
                if (xx2.Name == "is_single")
                {
                    if (xx2.InnerText == "true")
                    {
                        Ache.isSingle = true;
                    }
                    else
                    {
                        Ache.isSingle = false;
                    }
                }
                if (xx2.Name == "is_clear")
                {
                    if (xx2.InnerText == "true")
                    {
                        Ache.isClear = true;
                    }
                    else
                    {
                        Ache.isClear = false;
                    }
                }
                if (xx2.Name == "is_pic")
                {
                    if (xx2.InnerText == "true")
                    {
                        Ache.isPic = true;
                    }
                    else
                    {
                        Ache.isPic = false;
                    }
                }
                if (xx2.Name == "Requests")
                {
                    // Iterating an XmlElement walks its child nodes, so each child of Requests
                    // becomes one RequestClass; a child with an unknown name is still added, with
                    // its fields unset.
                    foreach (XmlElement xx3 in xx2)
                    {
                        RequestClass Re = new RequestClass();
                        if (xx3.Name == "RequestEle")
                        {
                            Re.ReqType = "SpeEle";
                            Re.EleorCata = xx3.InnerText;
                        }
                        if (xx3.Name == "RequestCataNum")
                        {
                            // For a category count the category is the text and the count the num
                            // attribute. For example, <RequestCataNum num="3">X</RequestCataNum>
                            // gives ReqType SpeCataNum, EleorCata X and Num "3"; counts stay
                            // strings.
                            Re.ReqType = "SpeCataNum";
                            Re.EleorCata = xx3.InnerText;
                            Re.Num = xx3.GetAttribute("num");
                        }
                        if (xx3.Name == "RequestEleNum")
                        {
                            Re.ReqType = "NumEle";
                            Re.Num = xx3.InnerText;
                        }
                        if (xx3.Name == "RequestFormOutputNum")
                        {
                            Re.ReqType = "FormOutputNum";
                            Re.EleorCata = xx3.InnerText;
                            Re.Num = xx3.GetAttribute("num");
                        }
                        if (xx3.Name == "RequestFormNum")
                        {
                            Re.ReqType = "FormNum";
                            Re.Num = xx3.InnerText;
                        }
                        Ache.Requests.Add(Re);
                    }
                }
                if (xx2.Name == "awardPoint")
                {
                    // awardPoint and awardEle share the award field; if both appear, the later
                    // child decides type and value.
                    Ache.awardTpye = "point";
                    Ache.award = xx2.InnerText;
                }
                if(xx2.Name == "awardEle")
                {
                    Ache.awardTpye = "ele";
                    Ache.award = xx2.InnerText;
                }
            }
            // Sprites are looked up after all children are read, using whichever AcheName came
            // last. AchImg_0 uses that name with _0 appended, and either sprite is null when none
            // exists at its path.
            Ache.AchImg = Resources.Load("textures/" + LevelName + "/ache/" + Ache.name, typeof(Sprite)) as Sprite;
            Ache.AchImg_0 = Resources.Load("textures/" + LevelName + "/ache/" + Ache.name + "_0", typeof(Sprite)) as Sprite;
            Aches.Add(Ache);
        }
        return Aches;
    }

    //读取当前关卡的所有公式
    public static List<FormulaClass> readLevelFormXml(string LevelName)
    {
        WWW www = getWWW(LevelName + ".xml");
        List<FormulaClass> Forms = new List<FormulaClass>();
        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                               //通过读取得到的文本来加载xml
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("Level").ChildNodes;    //找到关卡的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            // Each Formula child of a Formulas block yields one FormulaClass, including those
            // appended by SaveFormulaXml; unknown children inside a formula are ignored.
            if (xx1.Name == "Formulas")
            {
                foreach (XmlElement xx2 in xx1.ChildNodes)
                {
                    FormulaClass Form = new FormulaClass();
                    foreach (XmlElement xx3 in xx2.ChildNodes)
                    {
                        if (xx3.Name == "Input_one")
                        {
                            Form.input_one = xx3.InnerText;
                        }
                        else if (xx3.Name == "Input_two")
                        {
                            Form.input_two = xx3.InnerText;
                        }
                        else if (xx3.Name == "Output")
                        {
                            Form.output = xx3.InnerText;
                        }
                        else if (xx3.Name == "Quote")
                        {
                            Form.quote = xx3.InnerText;
                        }
                        else if (xx3.Name == "Hint")
                        {
                            Form.hint = xx3.InnerText;
                        }
                    }
                    Forms.Add(Form);
                }
            }
        }
        return Forms;
    }

    //读取关卡的名称以及解锁条件[关卡名称, 解锁所需关卡, 解锁所需成就]
    public static List<LevelInfoClass> ReadLevelListNameXml()
    {
        WWW www = getWWW("levelList.xml");
        // Same levelList.xml as readLevelXml, but each level also carries its unlock data.
        List<LevelInfoClass> levelList = new List<LevelInfoClass>();

        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                                //通过读取得到的文本来加载xml
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("WholeGame").ChildNodes;    //找到关卡列表的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            LevelInfoClass levelI = new LevelInfoClass();
            levelI.name = xx1.GetAttribute("name");

            XmlNodeList Levelcleardata = xx1.ChildNodes;

            levelI.ULache = new List<string>();
            levelI.ULlevel = new List<string>();

            // Each child of a level adds its level attribute to ULlevel and its text to ULache
            // together. The two lists therefore have equal length, and index i in both comes from
            // the same child.
            foreach (XmlElement xx2 in Levelcleardata)
            {
                levelI.ULlevel.Add(xx2.GetAttribute("level"));
                levelI.ULache.Add(xx2.InnerText);
            }

            levelList.Add(levelI);
        }
        return levelList;
    }

    //读取问卷的题目内容[文本内容]
    public static List<QuestionClass> ReadAncheteXml(string acheteName)
    {
        // The file sits in a folder named after the questionnaire; for example, Q1 reads
        // Q1/Q1_ques.xml under StreamingAssets.
        WWW www = getWWW(acheteName + "/" + acheteName + "_ques.xml");
        List<QuestionClass> quesList = new List<QuestionClass>();

        XmlDocument xmlDocument = new XmlDocument();                                        //获得xml文档类
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(www.text);                                //通过读取得到的文本来加载xml
        XmlNodeList nodelist = xmlDocument.SelectSingleNode("anchete").ChildNodes;    //找到问卷的根节点，得到其子节点列表
        foreach (XmlElement xx1 in nodelist)
        {
            QuestionClass QC = new QuestionClass();

            QC.QuesContent = xx1.GetAttribute("content");

            XmlNodeList Quesdata = xx1.ChildNodes;
            foreach (XmlElement xx2 in Quesdata)
            {
                // Unknown child names fall to default and are ignored; fields whose child is
                // missing keep their QuestionClass defaults.
                switch (xx2.Name)
                { 
                    case "is_choice":
                        if (xx2.InnerText == "true")
                        { QC.is_choice = true; }
                        else
                        { QC.is_choice = false;}
                        break;
                    case "is_single":
                        if (xx2.InnerText == "true")
                        { QC.is_single_choice = true; }
                        else
                        { QC.is_single_choice = false; }
                        break;
                    case "answer":
                        QC.answer = xx2.InnerText;
                        break;
                    case "point":
                        QC.point = xx2.InnerText;
                        break;
                    case "options":
                        // choices is created only when an options child exists, so questions
                        // without one keep it null; a second options child replaces the first
                        // list.
                        QC.choices = new List<string>();
                        foreach (XmlElement xx3 in xx2.ChildNodes)
                        {
                            QC.choices.Add(xx3.InnerText);
                        }
                        break;
                    default:
                        break;
                }
            }

            quesList.Add(QC);
        }
        return quesList;
    }

}
