// Stand-in for Plugin.Messaging: CrossMessaging.Current.EmailMessenger writes each message, with copies of its
// attachments, into outbox/ in the data folder; PhoneDialer records the numbers it is asked to dial.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Plugin.Settings;

namespace Plugin.Messaging
{
    public interface IEmailMessage
    {
        List<string> Recipients { get; }
        string Subject { get; }
        string Message { get; }
        List<EmailAttachment> Attachments { get; }
    }

    public sealed class EmailAttachment
    {
        public EmailAttachment(string filePath, string contentType)
        {
            FilePath = filePath;
            ContentType = contentType;
        }

        public string FilePath { get; private set; }
        public string ContentType { get; private set; }
    }

    internal sealed class EmailMessage : IEmailMessage
    {
        public List<string> Recipients { get; } = new List<string>();
        public string Subject { get; set; }
        public string Message { get; set; }
        public List<EmailAttachment> Attachments { get; } = new List<EmailAttachment>();
    }

    public sealed class EmailMessageBuilder
    {
        private readonly EmailMessage mMessage = new EmailMessage();

        public EmailMessageBuilder To(string to)
        {
            mMessage.Recipients.Add(to);
            return this;
        }

        public EmailMessageBuilder Subject(string subject)
        {
            mMessage.Subject = subject;
            return this;
        }

        public EmailMessageBuilder Body(string body)
        {
            mMessage.Message = body;
            return this;
        }

        public EmailMessageBuilder WithAttachment(string filePath, string contentType)
        {
            mMessage.Attachments.Add(new EmailAttachment(filePath, contentType));
            return this;
        }

        public IEmailMessage Build()
        {
            return mMessage;
        }
    }

    public interface IEmailTask
    {
        bool CanSendEmail { get; }
        void SendEmail(IEmailMessage email);
        void SendEmail(string to, string subject, string message);
    }

    public interface IPhoneCallTask
    {
        bool CanMakePhoneCall { get; }
        void MakePhoneCall(string number, string name = null);
    }

    public interface IMessaging
    {
        IEmailTask EmailMessenger { get; }
        IPhoneCallTask PhoneDialer { get; }
    }

    public static class CrossMessaging
    {
        private static readonly Lazy<IMessaging> sCurrent = new Lazy<IMessaging>(() => new Messaging());

        public static IMessaging Current
        {
            get { return sCurrent.Value; }
        }
    }

    internal sealed class Messaging : IMessaging
    {
        public IEmailTask EmailMessenger { get; } = new OutboxEmailTask();
        public IPhoneCallTask PhoneDialer { get; } = new RecordingPhoneDialer();
    }

    /// <summary>Each message goes to outbox/&lt;time&gt;-&lt;n&gt;/: message.txt and copies of the attachments.</summary>
    internal sealed class OutboxEmailTask : IEmailTask
    {
        private static int sCount;

        public bool CanSendEmail
        {
            // Always true here, whereas the real plugin reports whether the device can actually
            // send email.
            get { return true; }
        }

        public void SendEmail(string to, string subject, string message)
        {
            SendEmail(new EmailMessageBuilder().To(to).Subject(subject).Body(message).Build());
        }

        public void SendEmail(IEmailMessage email)
        {
            string folder = Path.Combine(DataFolder.Path, "outbox", DateTime.UtcNow.ToString("yyyyMMdd-HHmmss") + "-" + (++sCount));
            Directory.CreateDirectory(folder);
            StringBuilder text = new StringBuilder();
            text.AppendLine("To: " + string.Join(", ", email.Recipients));
            text.AppendLine("Subject: " + email.Subject);
            foreach (EmailAttachment a in email.Attachments)
            {
                text.AppendLine("Attachment: " + Path.GetFileName(a.FilePath) + " (" + a.ContentType + ")");
                File.Copy(a.FilePath, Path.Combine(folder, Path.GetFileName(a.FilePath)), true);
            }
            text.AppendLine();
            text.AppendLine(email.Message);
            File.WriteAllText(Path.Combine(folder, "message.txt"), text.ToString());
        }
    }

    /// <summary>Records the numbers dialled, in order.</summary>
    internal sealed class RecordingPhoneDialer : IPhoneCallTask
    {
        public static readonly List<string> Dialled = new List<string>();

        public bool CanMakePhoneCall
        {
            // Always true here, whereas the real plugin reports whether the device can place phone
            // calls.
            get { return true; }
        }

        public void MakePhoneCall(string number, string name = null)
        {
            // No dialler opens here, unlike the real plugin, and the name argument is ignored.
            Dialled.Add(number);
            Console.WriteLine("[phone] dialling " + number);
        }
    }
}
