/*
 * Sends an HTML email over SMTP using settings given at construction: server, port, sender login
 * and an app name used as the display name. Each call builds a new SSL client and message and adds
 * every recipient. A failed send returns false rather than throwing.
 */
using RalraTra.Common.AppConfigurations.Emailing;
using System;
using System.Linq;
using System.Net;
using System.Net.Mail;

namespace RalraTra.Common.Mailing
{
    public class SMTPMailClient
    {
        readonly SMTPClientSettings _clientSettings;

        public SMTPMailClient(SMTPClientSettings clientSettings)
        {
            _clientSettings = clientSettings;
        }

        public bool SendEmail(string body, string subject,
            params string[] to)
        {
            // This check runs first because the sender address serves as both the login and the
            // From address.
            ArgumentException.ThrowIfNullOrEmpty(_clientSettings.SenderEmail, "Sender email not configured");

            SmtpClient client = new(_clientSettings.SmtpClient, _clientSettings.SmtpClientPort)
            {
                Credentials = new NetworkCredential(_clientSettings.SenderEmail, _clientSettings.SenderEmailPassword),
                EnableSsl = true,
            };


            var senderEmail = _clientSettings.SenderEmail;
            var email = new MailMessage()
            {
                From = new(senderEmail, _clientSettings?.AppName),
                IsBodyHtml = true,
                Subject = subject,
                Body = body,
            };

            // Recipients are added before the try block, so an empty or malformed address throws
            // from To.Add instead of returning false.
            to.ToList().ForEach(recipient =>
            {
                email.To.Add(recipient);
            });

            try
            {
                client.Send(email);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
