/*
 * Holds a list of email templates and looks one up by key, with string constants for the keys of
 * the forgot-password, reset-password and email-verification templates.
 */
using System;
using System.Linq;

namespace RalraTra.Common.AppConfigurations.Emailing
{
    public class EmailTemplateOptions
    {
        public EmailTemplate[]? EmailTemplates { get; set; }

        public EmailTemplate GetTemplate(string key)
        {
            // Returns null when EmailTemplates is null or no key matches; the match is ordinal and
            // case-sensitive, and Find returns the first template when several share a key.
            return EmailTemplates?.ToList()?.Find(x => x.Key.Equals(key, StringComparison.Ordinal));
        }

        public abstract class Constants
        {
            public const string FORGOT_PASSWORD = "ForgotPassword";
            public const string RESET_PASSWORD = "ResetPassword";
            public const string EMAIL_VERIFICATION = "EmailVerification";
        }
    }

    public class EmailTemplate
    {
        public string Key { get; set; }
        public string CallbackUrl { get; set; }
        public string? Template { get; set; }
        public string? TemplateFilePath { get; set; }
    }
}
