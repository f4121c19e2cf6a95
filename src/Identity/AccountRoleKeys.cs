/*
 * Five role names, such as "Root" and "Administrator", held as string constants for matching roles
 * by name.
 */
namespace RalraTra.Common.Identity
{
    public class AccountRoleKeys
    {
        public const string ROOT = "Root";
        public const string CARDIANL = "Cardinal";
        public const string DEVELOPER = "Developer";
        public const string ADMIN = "Administrator";
        public const string USER = "User";
    }
}
