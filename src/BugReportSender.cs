/*
 * Emails the contents of log.txt from the app's persistent data folder through smtp.gmail.com when
 * the attached object is clicked. OnClick calls SendReport, which addresses the message to every
 * entry in the recipients array, fills the body through GetMailBody and GetLogString, and sends
 * over port 587 with SSL enabled. Any exception during sending is only logged.
 */
using UnityEngine;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.IO;

public class BugReportSender : MonoBehaviour {

    private string username = "report.sender";
    private string email = "report.sender@mail.example";
    private string password = "PASSWORD_PLACEHOLDER";
    string[] receipients = new string[] { "report.sender@mail.example", "developer.one@mail.example", "developer.two@mail.example" };

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

    void OnClick()
    {
        SendReport();
    }

    public void SendReport()
    {
        try
        {
            MailMessage mail = new MailMessage();
            mail.From = new MailAddress(email);
            foreach (string st in receipients)
            {
                mail.To.Add(st);
            }
            mail.Subject = "Orbix Log Report";
            mail.Body = GetMailBody();

            SmtpClient smtpServer = new SmtpClient("smtp.gmail.com");
            smtpServer.Port = 587;
            smtpServer.Credentials = new NetworkCredential(username, password) as ICredentialsByHost;
            smtpServer.EnableSsl = true;
            // Sets the callback for the whole process through ServicePointManager, not just this
            // client, and accepts a server certificate only when there are no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
                (object s, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) => {
                    return sslPolicyErrors == SslPolicyErrors.None;
                });
            // Send is synchronous, so the caller waits until the transfer finishes or an exception
            // reaches the catch below.
            smtpServer.Send(mail);
            Debug.Log("Bug Report Sent!");
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    private string GetMailBody()
    {
        string result;

        string text = GetLogString();

        result = text;

        return result;
    }
    
    string GetLogString()
    {
        // With no log file, the body is a fixed message instead of an empty string.
        if (!File.Exists(Application.persistentDataPath + "/log.txt"))
        {
            return "Sorry, there is no new log recorded on the device since your last report. Maybe you are playing in offline mode ? :o";
        }

        StringBuilder sb = new StringBuilder();
        try
        {
            using (StreamReader sr = new StreamReader(Application.persistentDataPath + "/log.txt"))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    sb.AppendLine(line);
                }
            }
        }
        catch (System.Exception e)
        {
            // A read failure keeps the lines appended before it, so a partial log can still be
            // returned and sent.
            Debug.LogError("The log file could not be read: " + e.Message);
        }

        return sb.ToString();
    }
}
