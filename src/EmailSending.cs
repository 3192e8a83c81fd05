/*
 * Sends a bug report typed into an input field as an email over SMTP with SSL. On success it swaps
 * the report panel for the success panel; on failure it writes a localized message back into the
 * field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;


public class EmailSending : MonoBehaviour {
    public GameObject SuccPanel;
    public GameObject ReportPanel;
    public string SmtpHost = "smtp.163.com";
    public int SmtpPort = 25;

    public void sendBug(InputField IF)
    {
        // The field text becomes the mail body as is, and the subject is always the fixed text
        // Report Bug.
        if (EMsending(IF.text, "Report Bug"))
        {
            SuccPanel.SetActive(true);
            ReportPanel.SetActive(false);           
        }
        else
        {
            // On failure the typed report is overwritten by the localized text looked up under
            // EM_FAIL.
            IF.text = GlobleV.getSystemLang("EM_FAIL");
        }

        
    }

    /// <summary>
    /// Returns false when the send fails (server unreachable, login or TLS refused). Send blocks
    /// until the server answers.
    /// </summary>
    private bool EMsending(string content, string title)
    {
        MailMessage mail = new MailMessage(); //创建发送的邮件对象

        mail.From = new MailAddress("bugreport.sender@example.com"); //设置回复邮箱地址

        mail.To.Add("bugreport.inbox@example.com"); //设置接收反馈的邮箱地址

        mail.Subject = title;//设置发送的反馈邮件的主题

        mail.Body = content; //邮件的正文

        System.Net.Mail.SmtpClient Client = new System.Net.Mail.SmtpClient(SmtpHost); //使用SMTP发送邮件，访问的服务器地址

        Client.Port = SmtpPort; //SMTP服务器的端口号
        
        Client.Credentials = new NetworkCredential("bugreport.sender@example.com", "YOUR_SMTP_PASSWORD");//密码验证，网络凭证


        Client.EnableSsl = true;

        // This callback is process-wide and is reassigned on every send. It accepts a server
        // certificate only when there are no policy errors, so any chain or name error makes Send
        // throw and the method return false.
        ServicePointManager.ServerCertificateValidationCallback = delegate(object s, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }
            Debug.Log("EM fail");
            return false;
        };

        try
        {
            Client.Send(mail);//发送邮件方法
        }
        catch (System.Exception)
        {
            return false;
        }
        finally
        {
            // Runs on both paths, so the message and client are released whether Send succeeded or
            // threw.
            mail.Dispose();
            Client.Dispose();
        }
        Debug.Log("EM success");
        return true;
    }


}
