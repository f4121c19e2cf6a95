/*
 * Groups fixed strings used across the application into nested classes: a cookie name, messages
 * for denied view, create, update and delete actions, sign-in and credential messages, and a media
 * folder path. Every member is a compile-time constant, so its value is copied into calling
 * assemblies at build time, and changing one needs those callers rebuilt.
 */
namespace RalraTra.Common
{
    public class AppConstants
    {
        public const string SITE_INFO_COOKIE = "sinf";

        /// <summary>
        /// Each message names one denied action, so the caller picks the one that matches the
        /// refused operation.
        /// </summary>
        public sealed class AuthorizationErrors
        {
            public const string VIEW = "Unauthorized: You can not view this resource.";
            public const string CREATE = "Unauthorized: You can not create this resource.";
            public const string EDIT = "Unauthorized: You can not update this resource.";
            public const string DELETE = "Unauthorized: You can not delete this resource.";
        }

        public sealed class AuthenticationErrors
        {
            public const string INVALID_USERNAME_OR_PASSWORD = "Invalid Username Or Password";
        }

        public sealed class Messages
        {
            public const string NULL_PARAMETERS = "Invalid Username Or Password";
            public const string VERIFICATION_CODE_EXPIRED = "Verification code has expired.";
            public const string INVALID_USERNAME = "Invalid Username";
            public const string INVALID_PASSWORD = "Invalid Password";
        }

        public sealed class FolderPaths
        {
            public const string MEDIA = "~/media";
        }
    }
}
