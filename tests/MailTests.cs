/*
 * Tests of the bug report and questionnaire mails, read back as message files from the directory
 * named by SMTP_MAIL_DIR. Each test instance lists that directory when it is constructed, and Sent
 * returns only files added after that, parsed into subject and decoded body. The questionnaire
 * tests reach the page through title, time-choose and "mpch 3", pick a level, toggle options or
 * type answers, submit, and then check the CSV body, the points text, config.xml and the level's
 * questioned flag.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The bug report and questionnaire mails, against the local SMTP stand-in
/// (stubs/smtp), whose messages are files in SMTP_MAIL_DIR.</summary>
public class MailTests : Play
{
    /// <summary>
    /// Paths of the bug report panel and its input field.
    /// </summary>
    const string Report = "Canvas/BugReport", Input = Report + "/ReportPanel/BugInput";
    const string Levels = "Canvas/QuesPanel/LevelsScrollView/Viewport/Content";
    const string Middle = "Canvas/QuesPanel/MiddlePanel", Result = "Canvas/QuesPanel/UnderPanel/ResultText";

    /// <summary>
    /// Read once per test class; it is null when the variable is unset.
    /// </summary>
    static readonly string MailDir = Environment.GetEnvironmentVariable("SMTP_MAIL_DIR");
    /// <summary>
    /// xUnit creates a new instance for each test, so this snapshot is taken again per test.
    /// Construction fails at once if SMTP_MAIL_DIR is unset.
    /// </summary>
    readonly string[] before = Directory.GetFiles(MailDir ?? throw new InvalidOperationException("SMTP_MAIL_DIR is not set: start stubs/smtp"));

    /// <summary>The messages received since the test began: subject and decoded body.</summary>
    (string Subject, string Body)[] Sent()
    {
        // Files are sorted by name so the returned array has a stable order.
        return Directory.GetFiles(MailDir).Except(before).OrderBy(f => f).Select(f =>
        {
            // CRLF is turned into LF so the header and body split on a single "\n\n". A base64
            // body is decoded after this step, so its own CRLFs survive, which the CSV assertions
            // depend on.
            string raw = File.ReadAllText(f).Replace("\r\n", "\n");
            // Each file must contain a blank line; otherwise split is -1 and Substring throws.
            int split = raw.IndexOf("\n\n");
            string head = raw.Substring(0, split), body = raw.Substring(split + 2);
            // Substring(9) removes the nine characters of "Subject: ". First throws if no Subject
            // header is present.
            string subject = head.Split('\n').First(l => l.StartsWith("Subject: ")).Substring(9);
            // The wrapped base64 lines are joined before decoding as UTF-8.
            if (head.Contains("Content-Transfer-Encoding: base64"))
                body = Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\n", "")));
            return (subject, body);
        }).ToArray();
    }

    /// <summary>
    /// Returns the mark sprite and whether the level button is clickable: ("OK", true) is open,
    /// ("Lock", false) is locked, and ("done", false) is already answered.
    /// </summary>
    static (string, bool) Mark(string level)
    {
        return (SpriteAt(Levels + "/" + level + "/MarkImage"), At<Button>(Levels + "/" + level).interactable);
    }

    static string[] Texts(string path, string child)
    {
        return Host.At(path).transform.Cast<Transform>().Select(t => t.FindChild(child).GetComponent<Text>().text).ToArray();
    }

    /// <summary>
    /// A null assets value uses the default assets. Otherwise Start loads from a patched copy.
    /// </summary>
    void OpenQuestionnaires(string assets = null)
    {
        Start("title", assets);
        Run("load time-choose", "call Canvas ActiveContral mpch 3");
    }

    void Choose(string level)
    {
        // Presses the level's button, then loads that level's questionnaire.
        Run("call Canvas QuestionShow getButton " + Levels + "/" + level, "call Canvas QuestionShow chooseAnchete " + level);
    }

    /// <summary>
    /// Questions are numbered from 0, and options by the #n suffix of the toggle clones.
    /// </summary>
    void Answer(int question, int option)
    {
        Run("toggle " + Middle + "/Question" + question + "/OptionPanel/Toggle(Clone)#" + option);
    }

    void Write(int question, string text)
    {
        Run("type " + Middle + "/Question" + question + "/OptionPanel/InputField(Clone) " + text);
    }

    /// <summary>
    /// Read from config.xml each time, because the mail subject and CSV rows begin with it.
    /// </summary>
    string Id { get { return Save("config.xml").Element("IDcode").Value; } }

    [Fact]
    public void BugReportMailsTheTextAndShowsTheSuccessPanel()
    {
        Start("title");
        Run("load option", "type " + Input + " 合成后画面卡住了", "call " + Report + " EmailSending sendBug " + Input);
        Assert.Equal(new[] { ("Report Bug", "合成后画面卡住了") }, Sent());
        Assert.True(Shown(Report + "/SuccPanel"));
        Assert.False(Shown(Report + "/ReportPanel"));
    }

    /// <summary>
    /// Scoring trace: the age question (no correct answer, NONE) pays 50, the correct fire answer
    /// pays 200 and the free text pays 100, so 50 + 200 + 100 = 350. The answer containing a comma
    /// is quoted in the CSV.
    /// </summary>
    [Fact]
    public void QuestionnaireIsScoredMailedAsCsvAndAnsweredOnce()
    {
        OpenQuestionnaires();
        Assert.Equal(("OK", true), Mark("FIRST"));
        Assert.Equal(("Lock", false), Mark("LEVEL_TUTORIAL"));
        Choose("FIRST");
        Assert.Equal(new[] { "你的年龄？", "哪两种元素能生火？", "你对游戏有什么想法？" }, Texts(Middle, "QuesContentText"));
        Assert.Equal(new[] { "水与土", "木头与石斧", "我不知道" }, Texts(Middle + "/Question1/OptionPanel", "Label"));
        Assert.True(Shown(Middle + "/Question2/OptionPanel/InputField(Clone)"));

        Answer(0, 2);
        Answer(1, 2);
        Write(2, "很好玩,但关卡太少");
        Run("call Canvas QuestionShow ancheteSubmit");
        string id = Id;
        Assert.Equal(new[] { (id + "-Ques-FIRST", "ID code,question,answer,correct answer,point\r\n" +
            id + ",你的年龄？,18至30岁,NONE,50\r\n" + id + ",哪两种元素能生火？,木头与石斧,木头与石斧,200\r\n" +
            id + ",你对游戏有什么想法？,\"很好玩,但关卡太少\",NONE,100\r\n") }, Sent());
        Assert.Equal("发送成功\r\n获得点数:350", TextAt(Result));
        Assert.Equal("350", TextAt("Canvas/QuesPanel/PointText"));
        Assert.Equal("350", Save("config.xml").Element("Point").Value);
        Assert.Equal("true", LevelSave("FIRST").Element("questioned").Value);
        Assert.Equal(("done", false), Mark("FIRST"));

        // A second submit is refused, no second mail is sent, and the points stay at 350 even
        // after reloading the page.
        Run("call Canvas QuestionShow ancheteSubmit");
        Assert.Equal("每份问卷只能回答一次", TextAt(Result));
        Assert.Single(Sent());
        Run("load title", "load time-choose", "call Canvas ActiveContral mpch 3");
        Assert.Equal(("done", false), Mark("FIRST"));
        Assert.Equal("350", Save("config.xml").Element("Point").Value);
    }

    [Fact]
    public void IDontKnowPaysAFixed300AndBlankAnswersPayNothing()
    {
        OpenQuestionnaires();
        Choose("FIRST");
        Answer(1, 3);
        Run("call Canvas QuestionShow ancheteSubmit");
        string id = Id;
        Assert.Equal(id + ",你的年龄？,,NONE,50\r\n" + id + ",哪两种元素能生火？,我不知道,木头与石斧,200\r\n" +
            id + ",你对游戏有什么想法？,,NONE,100\r\n", Sent().Single().Body.Split("\r\n", 2)[1]);
        Assert.Equal("发送成功\r\n获得点数:300", TextAt(Result));
        Assert.Equal("300", Save("config.xml").Element("Point").Value);
    }

    [Fact]
    public void AMultipleChoiceQuestionTakesSeveralOptions()
    {
        // Patches a copy of the assets so that Q_FIRE allows several options. Both chosen labels
        // are sent joined by "+", and 200 is paid.
        string assets = CopyAssets();
        string ques = Path.Combine(assets, "FIRST", "FIRST_ques.xml");
        File.WriteAllText(ques, File.ReadAllText(ques).Replace("\"Q_FIRE\"><is_choice>true</is_choice><is_single>true", "\"Q_FIRE\"><is_choice>true</is_choice><is_single>false"));
        OpenQuestionnaires(assets);
        Choose("FIRST");
        Answer(1, 1);
        Answer(1, 2);
        Run("call Canvas QuestionShow ancheteSubmit");
        Assert.Contains(",哪两种元素能生火？,水与土+木头与石斧,木头与石斧,200\r\n", Sent().Single().Body);
        Assert.Equal("发送成功\r\n获得点数:200", TextAt(Result));
    }

    [Fact]
    public void AFailedSendShowsTheFailureSavesNothingAndTheQuestionnaireCanBeSentAgain()
    {
        Start("title");
        Run("load option", "type " + Input + " 按钮没反应");
        // Port 1 makes the send fail. The earlier output is read and discarded by Printed before
        // the send.
        At<EmailSending>(Report).SmtpPort = 1;
        Printed();
        Run("call " + Report + " EmailSending sendBug " + Input);
        Assert.DoesNotContain("Exception", Printed());
        Assert.True(Shown(Report + "/ReportPanel"));
        Assert.False(Shown(Report + "/SuccPanel"));
        // On failure the report panel stays open and the input text is replaced by the failure
        // message.
        Assert.Equal("发送失败", At<InputField>(Input).text);

        Run("load time-choose", "call Canvas ActiveContral mpch 3");
        Choose("FIRST");
        Answer(1, 2);
        QuestionShow ques = At<QuestionShow>("Canvas");
        int port = ques.SmtpPort;
        // The original port is kept so it can be restored for the retry.
        ques.SmtpPort = 1;
        Run("call Canvas QuestionShow ancheteSubmit");
        Assert.DoesNotContain("Exception", Printed());
        Assert.Equal("发送失败", TextAt(Result));
        // A failed submit changes nothing: no points, questioned stays false, the level still
        // reads ("OK", true) and no mail is written.
        Assert.Equal("0", Save("config.xml").Element("Point").Value);
        Assert.Equal("false", LevelSave("FIRST").Element("questioned").Value);
        Assert.Equal(("OK", true), Mark("FIRST"));
        Assert.Empty(Sent());

        // With the port restored, the same questionnaire goes through and pays 200.
        ques.SmtpPort = port;
        Run("call Canvas QuestionShow ancheteSubmit");
        Assert.Equal(Id + "-Ques-FIRST", Sent().Single().Subject);
        Assert.Equal("发送成功\r\n获得点数:200", TextAt(Result));
    }

    [Fact]
    public void AClearedLevelOpensItsQuestionnaireFromTheLevelAndUnclearedOnesStayLocked()
    {
        // Making all four formulas clears the tutorial with 260 points before GotoQues opens the
        // questionnaire page.
        EnterTutorial();
        Discover("WATER", "EARTH");
        Discover("STONE", "STONE");
        Discover("WOOD", "AXE");
        Discover("SEED", "WATER");
        Run("call AllFormPanel/ques_butt ButtonEven GotoQues time-choose");
        Assert.Equal("time-choose", Host.Scene);
        Assert.True(Shown("Canvas/QuesPanel"));
        // HAPPARA_IND is unlocked but not cleared, so its questionnaire stays locked while the
        // tutorial's is open.
        Assert.Equal(("OK", true), Mark("LEVEL_TUTORIAL"));
        Assert.Equal("true", LevelSave("LEVEL_HAPPARA_IND").Element("is_unlock").Value);
        Assert.Equal(("Lock", false), Mark("LEVEL_HAPPARA_IND"));
        Assert.Equal(new[] { "哪两种元素合成泥巴？", "这个时代教会了你什么？" }, Texts(Middle, "QuesContentText"));

        Answer(0, 2);
        Write(1, "钻木取火");
        // Paying 50 takes the total from 260 to 310.
        Run("call Canvas QuestionShow ancheteSubmit");
        Assert.Equal(Id + "-Ques-LEVEL_TUTORIAL", Sent().Single().Subject);
        Assert.Equal("发送成功\r\n获得点数:50", TextAt(Result));
        Assert.Equal("310", TextAt("Canvas/QuesPanel/PointText"));
        Assert.Equal("true", LevelSave("LEVEL_TUTORIAL").Element("questioned").Value);
        Assert.Equal(("done", false), Mark("LEVEL_TUTORIAL"));
        Assert.Equal(("OK", true), Mark("FIRST"));

        // Choosing FIRST rebuilds the questions (three children) and clears the result text.
        // Loading time-choose anew starts with QuesPanel hidden.
        Choose("FIRST");
        Assert.Equal(3, Host.At(Middle).transform.childCount);
        Assert.Equal("", TextAt(Result));
        Run("load time-choose");
        Assert.False(Shown("Canvas/QuesPanel"));
    }
}
