/*
 * Numeric error codes start at 2001 and each later member is one higher, so
 * INVALID_USERNAME_OR_PASSWORD is 2008.
 */
namespace RalraTra.Common
{
    public enum ErrorCode
    {
        UNABLE_TO_INSERT = 2001,
        UNABLE_TO_DELETE,
        UNABLE_TO_UPDATE,
        LINK_HAS_BEEN_EXPIRED,
        INVALID_LINK,
        INVALID_LOGIN,
        PLEASE_VERIFY_YOUR_EMAIL_ADDRESS_WE_HAVE_SEND_YOU_AN_EMAIL_AGAIN,
        INVALID_USERNAME_OR_PASSWORD
    }
}
