/*
 * Builds a survey ("anchete") screen from XML and mails the answers. chooseAnchete reads the
 * questions and their language tags, then instantiates one question prefab per question under
 * MiddlePanel, holding either a text input or a set of toggles. ancheteSubmit later walks
 * MiddlePanel's children in that same order to build a CSV body and a score, pairing child i with
 * WholeAnchete[i]. The CSV is sent by EMsending. Only when the send succeeds are the points added,
 * the config and level info saved, the survey marked as answered and the level button refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using System.Net.Mail;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System;
using System.Net.Security;
public class QuestionShow : MonoBehaviour
{


    /// <summary>
    /// The questions of the chosen survey, in file order; an index in this list matches the child
    /// index of the question objects under MiddlePanel.
    /// </summary>
    private List<QuestionClass> WholeAnchete;
    private List<LanguageTagClass> AncheteLang;
    /// <summary>
    /// Name of the survey last opened by chooseAnchete; it keys GlobalLevelInfo.saveLIC and forms
    /// part of the mail subject.
    /// </summary>
    private string ancheteNameSoto;
    public GameObject InputPre;
    public GameObject TooglePre;
    public GameObject QuesPre;
    public GameObject UnderPanel;
    public GameObject buttonPanel;
    public Sprite OK;
    public Sprite done;
    public Sprite Lock;
    public string SmtpHost = "smtp.mail.example";
    public int SmtpPort = 25;
    private Button currentButton;
    /// <summary>
    /// Returns the text of the matching tag in AncheteLang for GlobleV.Language (SimChi, TraChi,
    /// Nip or Eng). It returns "CAN_NOT_FIND" when no tag matches, or when the language is none of
    /// the four.
    /// </summary>
    string getQuesLang(string Lang)
    {
        foreach (LanguageTagClass cur in AncheteLang)
        {
            if (cur.TagName == Lang)
            {
                if (GlobleV.Language == "SimChi")
                {
                    return cur.SimChi;
                }
                if (GlobleV.Language == "TraChi")
                {
                    return cur.TraChi;
                }
                if (GlobleV.Language == "Nip")
                {
                    return cur.Nip;
                }
                if (GlobleV.Language == "Eng")
                {
                    return cur.Eng;
                }
            }
        }
        return "CAN_NOT_FIND";
    }


    public void getButton(Button butt)
    {
        currentButton = butt;

    }
    public void chooseAnchete(string ancheteName)
    {
        // Old question objects are removed first, so the new survey does not append to the
        // previous one.
        clearPanel();
        UnderPanel.SetActive(true);
        UnderPanel.transform.FindChild("ResultText").GetComponent<Text>().text = string.Empty;
        ancheteNameSoto = ancheteName;


        WholeAnchete = XMLReader.ReadAncheteXml(ancheteName);
        // Language tags are read from the survey's own folder, as "<name>/<name>_ques".
        AncheteLang = XMLReader.readLangTagXml(ancheteName + "/" + ancheteName + "_ques");
        foreach (QuestionClass cur in WholeAnchete)
        {
            GameObject ques = Instantiate(QuesPre);
            // Named by position, so the third question becomes "Question2".
            ques.name = "Question" + WholeAnchete.IndexOf(cur).ToString();
            ques.transform.SetParent(GameObject.Find("MiddlePanel").transform, false);

            ques.transform.FindChild("QuesContentText").GetComponent<Text>().text = getQuesLang(cur.QuesContent);
            if (cur.is_choice)
            {
                foreach (string choi in cur.choices)
                {
                    GameObject togg = Instantiate(TooglePre);
                    togg.transform.SetParent(ques.transform.FindChild("OptionPanel"), false);
                    togg.transform.FindChild("Label").GetComponent<Text>().text = getQuesLang(choi);
                    // Only a single-choice question's toggles share the panel's ToggleGroup, so
                    // that one alone can be on; the others can be on together.
                    if (cur.is_single_choice)
                    {
                        togg.GetComponent<Toggle>().group = ques.transform.FindChild("OptionPanel").GetComponent<ToggleGroup>();
                    }
                }
                if (cur.is_single_choice)
                {
                    // With allowSwitchOff the group may have no toggle on, so a single-choice
                    // question can be left unanswered.
                    ques.transform.FindChild("OptionPanel").GetComponent<ToggleGroup>().allowSwitchOff = true;
                }
            }
            else
            {
                // A free-text question gets a single InputField; ancheteSubmit finds it by its
                // clone name "InputField(Clone)".
                GameObject inp = Instantiate(InputPre);
                inp.transform.SetParent(ques.transform.FindChild("OptionPanel"), false);
            }



        }
    }
    public void ancheteSubmit()
    {

        // A survey can be submitted only once; the flag is set only after a successful send.
        if (GlobalLevelInfo.saveLIC[ancheteNameSoto].questioned)
        {
            UnderPanel.transform.FindChild("ResultText").GetComponent<Text>().text = GlobleV.getSystemLang("YOU_ONLY_HAVE_ONE_CHANCE");
            return;
        }
        // CSV header; each question then adds one row with the same five columns.
        string content = "ID code,question,answer,correct answer,point\r\n";
        string ID = GlobleV.IDcode;
        string title = ID + "-Ques-" + ancheteNameSoto;
        int point = 0;
        // Child i of MiddlePanel is read against WholeAnchete[i], which matches because
        // chooseAnchete adds the questions in list order.
        for (int i = 0; i < GameObject.Find("MiddlePanel").transform.childCount; i++)
        {
            Transform QuesObjCur = GameObject.Find("MiddlePanel").transform.GetChild(i);
            QuestionClass QuesCur = WholeAnchete[i];

            string QuesContentText = QuesObjCur.FindChild("QuesContentText").GetComponent<Text>().text;
            string answer = "NONE";
            // The point value is kept as text for the CSV and parsed with int.Parse when scored,
            // so it must be an integer string.
            string value = QuesCur.point;


            if (QuesCur.answer != "NONE")
            {
                // The correct answer is translated the same way as the toggle labels, so it can be
                // compared with a ticked label's text.
                answer = getQuesLang(QuesCur.answer);
            }

            string result = string.Empty;



            if (!QuesCur.is_choice)
            {
                result = QuesObjCur.FindChild("OptionPanel").FindChild("InputField(Clone)").GetComponent<InputField>().text;



                // Free text scores only for a question whose answer is "NONE" and whose entry is
                // non-empty; a text question with an answer never adds points.
                if (QuesCur.answer == "NONE" && result != string.Empty)
                {
                    point += int.Parse(QuesCur.point);
                }


            }
            else
            {
                // Collects the toggles that are on, in child order; every child of OptionPanel is
                // expected to carry a Toggle.
                List<Toggle> ActiveToggles = QuesObjCur.FindChild("OptionPanel").Cast<Transform>().Select(x => x.GetComponent<Toggle>()).Where(x => x.isOn).ToList();
                foreach (Toggle ActiveT in ActiveToggles)
                {
                    string tag = ActiveT.transform.FindChild("Label").GetComponent<Text>().text;
                    // Ticked labels are joined with "+", so ticking labels A and C gives "A+C".
                    result += tag;
                    if (ActiveToggles.IndexOf(ActiveT) != ActiveToggles.Count - 1)
                    {
                        result += "+";
                    }
                    // For a question with an answer, each ticked label equal to the translated
                    // answer adds the question's points. A ticked label equal to the translated
                    // I_DONT_KNOW tag adds 300.
                    if (QuesCur.answer != "NONE" && tag == answer)
                    {
                        point += int.Parse(QuesCur.point);
                    }
                    else if (QuesCur.answer != "NONE" && tag == getQuesLang("I_DONT_KNOW"))
                    {
                        point += 300;
                    }


                }
                // A question without an answer adds its points once if at least one option is
                // ticked, however many are ticked.
                if (QuesCur.answer == "NONE" && ActiveToggles.Count > 0)
                {
                    point += int.Parse(QuesCur.point);
                }
            }


            // Every field goes through csvField, so commas or line breaks in question text or
            // answers do not split the row.
            content += csvField(ID) + "," + csvField(QuesContentText) + "," + csvField(result) + "," + csvField(answer) + "," + csvField(value) + "\r\n";

        }


        // Points, config and level state are saved only when the mail is sent; if the send fails,
        // nothing is saved and the failure is shown.
        if (EMsending(content, title))
        {
            UnderPanel.transform.FindChild("ResultText").GetComponent<Text>().text = GlobleV.getSystemLang("EM_SUCC") + "\r\n" + GlobleV.getSystemLang("GET_POINTS") + ":" + point.ToString();
            GlobleV.point += point;
            GameObject.Find("PointText").GetComponent<Text>().text = GlobleV.point.ToString();
            DataSavingManager.saveConfigXML(GlobleV.Language);
            GlobalLevelInfo.saveLIC[ancheteNameSoto].questioned = true;
            DataSavingManager.updateLevelInfo(GlobalLevelInfo.saveLIC[ancheteNameSoto]);

            Debug.Log(currentButton.name);

            // currentButton must have been set by getButton or Start; its QueButtonControl updates
            // the level button after the survey is marked answered.
            currentButton.GetComponent<QueButtonControl>().updataButtonState();
        }
        else
        {
            UnderPanel.transform.FindChild("ResultText").GetComponent<Text>().text = GlobleV.getSystemLang("EM_FAIL");
        }




    }

    /// <summary>
    /// A CSV field, quoted where it holds a comma, a quote or a line break.
    /// </summary>
    static string csvField(string field)
    {
        if (field.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
        {
            return field;
        }
        // Example: say "hi", ok becomes "say ""hi"", ok". The inner quotes are doubled and the
        // whole field is wrapped in quotes.
        return "\"" + field.Replace("\"", "\"\"") + "\"";
    }

    /// <summary>
    /// Returns false when the send fails (server unreachable, login or TLS refused).
    /// </summary>
    bool EMsending(string content, string title)
    {
        // Sends the CSV as the body of a mail with the given subject, from a fixed sender to a
        // fixed inbox, through SmtpHost and SmtpPort with TLS.
        MailMessage mms = new MailMessage();
        mms.From = new MailAddress("survey.sender@mail.example");
        mms.To.Add("survey.inbox@mail.example");
        mms.Subject = title;
        mms.Body = content;
        SmtpClient client = new SmtpClient(SmtpHost);
        client.Port = SmtpPort;
        client.Credentials = new NetworkCredential("survey.sender@mail.example", "SMTP_PASSWORD");

        client.EnableSsl = true;
        // The callback is stored on the static ServicePointManager, so it applies to the whole
        // process; it accepts a server certificate only when there are no policy errors.
        ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors != SslPolicyErrors.None)
            {
                Debug.Log("EM fail");
                return false;
            }
            return true;
        };
        // Any exception from Send makes the method return false; the finally block disposes the
        // message and the client on both paths.
        try
        {
            client.Send(mms);
        }
        catch (Exception)
        {
            return false;
        }
        finally
        {
            mms.Dispose();
            client.Dispose();
        }


        Debug.Log("EM success");
        return true;

    }


    public void clearPanel()
    {



        // Hides the result panel before clearing; chooseAnchete shows it again.
        UnderPanel.SetActive(false);

        // GameObject.Find returns only active objects, so these checks skip the step when the
        // object is missing or inactive.
        if (GameObject.Find("MiddlePanel"))
        {
            // ToList copies the children first, so destroying them does not change the sequence
            // being walked.
            GameObject.Find("MiddlePanel").transform.Cast<Transform>().ToList().ForEach(x => Destroy(x.gameObject));
        }
        if (GameObject.Find("ResultText"))
        {
            GameObject.Find("ResultText").GetComponent<Text>().text = string.Empty;
        }
    }

    // Use this for initialization
    void Start()
    {
        // goto_ques makes this scene open the survey for GlobleV.LevelName directly on start.
        if (GlobleV.goto_ques)
        {
            gameObject.GetComponent<ActiveContral>().mpch(3);
            Transform lvlist = GameObject.Find("LevelsScrollView").transform.FindChild("Viewport").FindChild("Content");

            for (int i = 0; i < lvlist.childCount; i++)
            {
                Transform cur = lvlist.GetChild(i);
                // Picks the level button whose QueButtonControl names this survey, so
                // ancheteSubmit can refresh it; if several match, the last one wins.
                if (cur.GetComponent<QueButtonControl>().ancheteName == GlobleV.LevelName)
                {
                    currentButton = cur.GetComponent<Button>();
                }
            }

            chooseAnchete(GlobleV.LevelName);
        }
    }

    // Update is called once per frame




    void Update()
    {


    }
}
