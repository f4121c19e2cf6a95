/*
 * Constant strings for permission claims: a separator, the permission claim type, and the view,
 * create, edit and delete access names.
 */
using System;

namespace RalraTra.Common.Identity
{
    public static class AccountClaimConsts
    {
        public const string SEPARATOR = ".";

        //Type
        public const string TYPE_PERMISSION = "permission";

        //Access
        public const string PERMISSION_VIEW = "view";
        public const string PERMISSION_CREATE = "create";
        public const string PERMISSION_EDIT = "edit";
        public const string PERMISSION_DELETE = "delete";
    }
}
