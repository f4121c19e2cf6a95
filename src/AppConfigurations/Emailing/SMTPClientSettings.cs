/*
 * Holds the sender address and password and the SMTP host and port for outgoing mail.
 */
namespace RalraTra.Common.AppConfigurations.Emailing
{
    public class SMTPClientSettings
    {
        public string AppName { get; set; }
        public string SenderEmail { get; set; }
        public string SenderEmailPassword { get; set; }
        public string SmtpClient { get; set; }
        public int SmtpClientPort { get; set; }
    }
}
