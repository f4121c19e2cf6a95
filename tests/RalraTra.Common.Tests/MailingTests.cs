using RalraTra.Common.AppConfigurations.Emailing;
using RalraTra.Common.Mailing;

namespace RalraTra.Common.Tests;

/// <summary>
/// Needs the local SMTP server of .ci/smtp-server.sh; its port comes from SMTP_PORT.
/// </summary>
public class MailingTests
{
    static SMTPClientSettings Settings(int port) => new()
    {
        AppName = "RalraTra Tests",
        SenderEmail = "sender@localhost",
        SenderEmailPassword = "secret",
        SmtpClient = "localhost",
        SmtpClientPort = port,
    };

    static int ServerPort => int.Parse(Environment.GetEnvironmentVariable("SMTP_PORT") ?? "2525");

    [Fact]
    public void SendEmail_DeliversTemplateToLocalServer()
    {
        var options = new EmailTemplateOptions
        {
            EmailTemplates = new[] { new EmailTemplate { Key = "ForgotPassword", CallbackUrl = "", Template = "<p>Reset your password</p>" } }
        };
        var template = options.GetTemplate(EmailTemplateOptions.Constants.FORGOT_PASSWORD);
        var sent = new SMTPMailClient(Settings(ServerPort))
            .SendEmail(template.Template!, "Forgot password test", "first@localhost", "second@localhost");
        Assert.True(sent);
        Assert.Null(options.GetTemplate("forgotpassword"));
    }

    [Fact]
    public void SendEmail_FailsWithoutServerOrSender()
    {
        Assert.False(new SMTPMailClient(Settings(1)).SendEmail("<p>x</p>", "x", "to@localhost"));
        var noSender = Settings(ServerPort);
        noSender.SenderEmail = "";
        Assert.Throws<ArgumentException>(() => new SMTPMailClient(noSender).SendEmail("<p>x</p>", "x", "to@localhost"));
    }
}
