/*
 * Builds one MailMessage and sends it over SMTP, as plain text or HTML, splitting the
 * comma-separated to list into batches of at most PosSystemConfig.MaxRecipients. The constructor
 * stores the server, credentials and message text. AddCc, AddBcc and AttachFile take effect only
 * if called before a send method. Each batch puts its to addresses in Bcc, adds the cc and extra
 * bcc addresses again, and is sent synchronously with a fresh SmtpClient. SendEmailHtml also
 * rewrites local img sources into inline linked images. Errors show a message box and return
 * false.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows;

using System.Text;
using System.Threading;

using System.ComponentModel;
using System.Net;
using System.Net.Mail;

namespace SalonDB {
  /// <summary>
  /// Pairs the number used in an image's cid:PicN content id with the local file path it was read
  /// from.
  /// </summary>
  internal class PicPath {
    public int index;
    public string picPathName;
  }
  public class Email {
    private string smtpId;
    private string smtpPwd;

    private string carrierGateway = "txt.att.net";
    private string smtp;
    private string to;
    private string cc;
    private string bcc;

    private string from;

    private string subject;
    private string body;

    private int port;
    bool enableSsl;

    /// <summary>
    /// Shared by every send and by AttachFile, so attachments stay on the message for all batches
    /// and for any later send.
    /// </summary>
    MailMessage mailMessage = new MailMessage();

    public Email(string smtpId, string smtpPwd, string smtp, string to, string from, string subject, string body, int port
                 , bool ssl) {
      this.smtpId = smtpId;
      this.smtpPwd = smtpPwd;
      this.smtp = smtp;
      this.to = to;
      this.from = from;
      this.subject = subject;
      this.body = body;

      this.smtpId = smtpId;
      this.port = port;
      this.enableSsl = ssl;
    }

    public void AddBcc(string bcc) {
      this.bcc = bcc;
    }

    public void AddCc(string cc) {
      this.cc = cc;
    }

    public bool SendEmail() {
      bool bRet = false;
      try {
        mailMessage.Subject = subject;
        mailMessage.BodyEncoding = Encoding.UTF8;
        mailMessage.SubjectEncoding = Encoding.UTF8;
        mailMessage.From = new System.Net.Mail.MailAddress(from);
        // Batching example: 25 addresses with MaxRecipients 10 gives multiplyer 2 and rest 5, so
        // batches of 10, 10 and then 5 (addresses 20 to 24). With exactly 20 addresses, the third
        // pass gets a zero-length array and stops. An empty to string splits into one empty entry,
        // which MailAddress rejects, so the call returns false.
        string[] toAddresses = to.Split(',');

        string[] toArray = null;
        int multiplyer = (toAddresses.Length / PosSystemConfig.MaxRecipients);
        int rest = (toAddresses.Length % PosSystemConfig.MaxRecipients);
        for (int i = 0; i <= multiplyer; i++) {
          if ((PosSystemConfig.MaxRecipients * (i + 1)) <= toAddresses.Length) {
            toArray = new string[PosSystemConfig.MaxRecipients];
          }
          else {
            toArray = new string[rest];
          }
          if (toArray.Length == 0) {
            break;
          }

          for (int j = 0; j <= toArray.Length - 1; j++) {
            if (((i * PosSystemConfig.MaxRecipients) + j) < toAddresses.Length) {
              toArray[j] = toAddresses[(i * PosSystemConfig.MaxRecipients) + j];
            }
          }

          // Clearing here drops the previous batch and the extra bcc addresses added for it, so
          // each batch starts with only its own recipients.
          mailMessage.Bcc.Clear();
          foreach (string s in toArray) {
            mailMessage.Bcc.Add(new System.Net.Mail.MailAddress(s.Trim()));
          }
          // CC and extra bcc addresses are added again for every batch, so they receive one copy
          // per batch.
          if (!string.IsNullOrEmpty(this.cc)) {
            mailMessage.CC.Clear();
            string[] ccarray = this.cc.Split(',');
            foreach (string s in ccarray) {
              mailMessage.CC.Add(new System.Net.Mail.MailAddress(s.Trim()));
            }
          }

          if (!string.IsNullOrEmpty(this.bcc)) {
            string[] bccarray = this.bcc.Split(',');
            foreach (string s in bccarray) {
              mailMessage.Bcc.Add(new System.Net.Mail.MailAddress(s.Trim()));
            }
          }

          System.Net.Mail.SmtpClient smtpclient = new SmtpClient() {
            Host = this.smtp
            , Port = this.port
            , EnableSsl = this.enableSsl
            , Credentials = (new NetworkCredential(this.smtpId, this.smtpPwd))
            , DeliveryMethod = SmtpDeliveryMethod.Network
          };

          smtpclient.SendCompleted += new SendCompletedEventHandler(SendCompletedCallback);
          // SmtpClient.Timeout is in milliseconds, so each synchronous send waits at most 30
          // seconds.
          smtpclient.Timeout = 30000;
          mailMessage.Body = this.body;

          string userState = to;
          try {
            // Each batch is a separate Send; if a later one throws, the earlier batches have
            // already gone out and the method still returns false.
            smtpclient.Send(mailMessage);
          }
          finally {
            smtpclient.Dispose();
          }
        }
        bRet = true;
      }
      catch (SmtpException ex) {
        MyMessageBox.Show(ex.Message, "Error : Email Sent " + "(SendEmail)", MessageBoxButton.OK, MessageBoxImage.Error);
        bRet = false;
      }
      catch (Exception ex) {
        MyMessageBox.Show(ex.Message, "Error : SendEmail", MessageBoxButton.OK, MessageBoxImage.Error);
        bRet = false;
      }

      return bRet;
    }

    /// <summary>
    /// Uses the same batching as SendEmail, but sends the body as HTML and, for each batch, turns
    /// img sources into linked inline images.
    /// </summary>
    public bool SendEmailHtml() {
      bool bRet = false;
      try {
        mailMessage.Subject = subject;
        mailMessage.BodyEncoding = Encoding.UTF8;
        mailMessage.SubjectEncoding = Encoding.UTF8;
        mailMessage.From = new System.Net.Mail.MailAddress(from);
        string[] toAddresses = to.Split(',');

        string[] toArray = null;
        int multiplyer = (toAddresses.Length / PosSystemConfig.MaxRecipients);
        int rest = (toAddresses.Length % PosSystemConfig.MaxRecipients);
        for (int i = 0; i <= multiplyer; i++) {
          if ((PosSystemConfig.MaxRecipients * (i + 1)) <= toAddresses.Length) {
            toArray = new string[PosSystemConfig.MaxRecipients];
          }
          else {
            toArray = new string[rest];
          }
          if (toArray.Length == 0) {
            break;
          }
          for (int j = 0; j <= toArray.Length - 1; j++) {
            if (((i * PosSystemConfig.MaxRecipients) + j) < toAddresses.Length) {
              toArray[j] = toAddresses[(i * PosSystemConfig.MaxRecipients) + j];
            }
          }
          mailMessage.Bcc.Clear();
          foreach (string s in toArray) {
            mailMessage.Bcc.Add(new System.Net.Mail.MailAddress(s.Trim()));
          }

          if (!string.IsNullOrEmpty(this.cc)) {
            mailMessage.CC.Clear();
            string[] ccarray = this.cc.Split(',');
            foreach (string s in ccarray) {
              mailMessage.CC.Add(new System.Net.Mail.MailAddress(s.Trim()));
            }
          }

          if (!string.IsNullOrEmpty(this.bcc)) {
            string[] bccarray = this.bcc.Split(',');
            foreach (string s in bccarray) {
              mailMessage.Bcc.Add(new System.Net.Mail.MailAddress(s.Trim()));
            }
          }

          System.Net.Mail.SmtpClient smtpclient = new System.Net.Mail.SmtpClient();
          smtpclient.Host = this.smtp;
          smtpclient.Port = this.port;
          smtpclient.EnableSsl = enableSsl;
          smtpclient.Credentials = new NetworkCredential(this.smtpId, this.smtpPwd);
          smtpclient.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;

          smtpclient.SendCompleted += new SendCompletedEventHandler(SendCompletedCallback);
          smtpclient.Timeout = 30000;
          mailMessage.Body = this.body;
          mailMessage.IsBodyHtml = true;

          int picNo = 0;
          List<PicPath> picPath = new List<PicPath>();
          HtmlTag tag;
          string htmlBody = body;
          HtmlParser parser = new HtmlParser(htmlBody);
          while (parser.ParseNext("img", out tag)) {
            string src;
            if (tag.Attributes.TryGetValue("src", out src)) {
              string origPath = src;
              string path = origPath.Replace("file:///", string.Empty);
              htmlBody = htmlBody.Replace(origPath, "cid:Pic" + picNo);
              PicPath pPath = new PicPath();
              pPath.index = picNo;
              pPath.picPathName = path;
              picPath.Add(pPath);

              picNo++;
            }
          }
          AlternateView htmlMail = AlternateView.CreateAlternateViewFromString(htmlBody, null, @"text/html");
          foreach (PicPath pPath in picPath) {
            // Every linked file is labelled image/jpeg whatever its format; a missing file makes
            // LinkedResource throw and the call return false.
            LinkedResource linkedImage = new LinkedResource(pPath.picPathName, @"image/jpeg");
            linkedImage.ContentId = "Pic" + pPath.index;
            htmlMail.LinkedResources.Add(linkedImage);
          }
          // Without images the view is not added and the message goes out with Body as HTML.
          // mailMessage.Body keeps the original file paths, while the view carries the rewritten
          // cids.
          if (picPath.Count > 0) {
            mailMessage.AlternateViews.Add(htmlMail);
          }

          string userState = to;

          try {
            smtpclient.Send(mailMessage);
          }
          finally {
            // The loop builds a new view for each batch, so each view is removed and disposed
            // after its batch; leaving it would stack views on the shared message.
            mailMessage.AlternateViews.Remove(htmlMail);
            htmlMail.Dispose();
            smtpclient.Dispose();
          }
        }

        bRet = true;
      }
      catch (SmtpException ex) {
        MyMessageBox.Show(ex.Message, "Error : Email Sent " + "(SendEmailHtml)", MessageBoxButton.OK, MessageBoxImage.Error);
        bRet = false;
      }
      catch (Exception ex) {
        MyMessageBox.Show(ex.Message, "Error : SendEmailHtml", MessageBoxButton.OK, MessageBoxImage.Error);
        bRet = false;
      }

      return bRet;
    }

    /// <summary>
    /// Adds the file to the shared message for every later send. Returns false with a message box
    /// if the Attachment cannot be created, e.g. for a missing path.
    /// </summary>
    public bool AttachFile(string path) {
      try {
        Attachment attachment = new Attachment(path);
        mailMessage.Attachments.Add(attachment);
      }
      catch (Exception ex) {
        MyMessageBox.Show(ex.Message, "Error : AttachFile", MessageBoxButton.OK, MessageBoxImage.Error);
        return false;
      }

      return true;
    }

    private void SendCompletedCallback(object sender, AsyncCompletedEventArgs e) {
      try {
        string userState = (string)e.UserState;
        if (e.Cancelled) {
          string msg = String.Format("[{0}] Send canceled.", userState);
          MyMessageBox.Show(msg, "Cancel", MessageBoxButton.OK, MessageBoxImage.Error);
          Console.WriteLine(msg);
        }
        if (e.Error != null) {
          string msg = String.Format("[{0}] {1}", userState,
              e.Error.ToString());
          MyMessageBox.Show(msg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
          Console.WriteLine(msg);
        }
        else {
          string msg = String.Format("Message sent to '{0}'", userState);
          MyMessageBox.Show(msg, "Success", MessageBoxButton.OK, MessageBoxImage.None);
          Console.WriteLine(msg);
        }
      }
      catch (Exception ex) {
        System.Windows.MessageBox.Show(ex.Message, "Error : SendCompletedCallback", MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }
  }

}
