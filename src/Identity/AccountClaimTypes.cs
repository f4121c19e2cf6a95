/*
 * Holds the string keys for claims that describe a signed-in account: identifier, name, picture,
 * role forms, permissions, and app and client identifiers. Changing a value means claims stored
 * under the old key no longer match.
 */
namespace RalraTra.Common.Identity
{
    public class AccountClaimTypes
    {
        public const string USER_IDENTIFIER = "userid";
        public const string USER_NAME = "username";
        public const string PROFILE_PIC_URL = "profilepicurl";
        public const string ROLE = "role";
        public const string ROLES = "roles";
        public const string ROLE_NAMES = "rolenames";
        public const string ROLE_IDENTIFIERS = "roleids";
        public const string CLAIMS = "claims";
        public const string PERMISSION = "permission";
        public const string APP_CODE = "appcode";
        public const string APP_CLIENT_IDENTIFIER = "appclientid";
        public const string APP_CLIENT_SUBSCRIPTION_IDENTIFIERS = "appclientsubscriptionids";
    }
}
