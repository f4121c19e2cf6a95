/*
 * Extension methods read values from an identity's claims. Most of them cast the IIdentity to
 * ClaimsIdentity and call FirstOrNull, which returns the first claim of a type or null, so an
 * identity that is not a ClaimsIdentity gives null or false. Role and claim checks come in two
 * forms: separate claims matched by any overlap, or one comma-separated claim that must hold every
 * requested value. Permission checks build "module.action" strings in the same lower-case dotted
 * form that ModuleClaimModel gives its claim values.
 */
using RalraTra.Common.Identity;
using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;

namespace RalraTra.Common.Extensions
{
    public static class ClaimExtensions
    {
        public static string? GetUserId(this IIdentity identity)
        {
            if (identity == null)
            {
                return null;
            }
            return (identity as ClaimsIdentity)?.FirstOrNull(ClaimTypes.NameIdentifier);
        }
        /// <summary>
        /// True when at least one ClaimTypes.Role claim equals one of the given roles, compared
        /// case-sensitively; an empty roles array or no role claims gives false.
        /// </summary>
        public static bool HasRoles(this IIdentity identity, params string[] roles)
        {
            bool retVal = false;
            if (identity == null)
            {
                return retVal;
            }
            var allRoles = (identity as ClaimsIdentity)?.FindAll(ClaimTypes.Role)?.ToList();
            if (allRoles?.Count > 0)
            {
                retVal = allRoles.Any(ci => roles.Contains(ci.Value));
            }
            return retVal;
        }
        /// <summary>
        /// Same any-overlap test as HasRoles, applied to claims of type "claims".
        /// </summary>
        public static bool HasClaims(this IIdentity identity, params string[] claims)
        {
            bool retVal = false;
            if (identity == null)
            {
                return retVal;
            }
            var allClaims = (identity as ClaimsIdentity)?.FindAll("claims")?.ToList();
            if (allClaims?.Count > 0)
            {
                retVal = allClaims.Any(ci => claims.Contains(ci.Value));
            }
            return retVal;
        }
        /// <summary>
        /// Every requested role must appear in the single "roles" claim, which is split on commas
        /// with entries trimmed. Example: claim "admin, editor" with roles ["admin"] leaves nothing
        /// after Except, so the result is true; ["admin","owner"] leaves "owner", so it is false.
        /// With no roles requested the result is true whenever the claim is non-empty.
        /// </summary>
        public static bool HasRolesString(this IIdentity identity, params string[] roles)
        {
            if (identity == null)
            {
                return false;
            }
            var rolesClaimStr = (identity as ClaimsIdentity)?.FirstOrNull("roles");
            if (rolesClaimStr == null || rolesClaimStr.Length == 0 || roles.Except(rolesClaimStr.Split(',', StringSplitOptions.TrimEntries)).Any())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same all-present test as HasRolesString, applied to the comma-separated "claims" claim.
        /// </summary>
        public static bool HasClaimsString(this IIdentity identity, params string[] claims)
        {
            if (identity == null)
            {
                return false;
            }
            var claimsClaimStr = (identity as ClaimsIdentity)?.FirstOrNull("claims");
            if (claimsClaimStr == null || claimsClaimStr.Length == 0 || claims.Except(claimsClaimStr.Split(',', StringSplitOptions.TrimEntries)).Any())
            {
                return false;
            }
            return true;
        }
        
        public static string? GetAppClientId(this IIdentity identity)
        {
            if (identity == null)
            {
                return null;
            }
            return (identity as ClaimsIdentity)?.FirstOrNull("appclientid");
        }
        public static string? GetRoleIds(this ClaimsIdentity identity)
        {
            if (identity == null)
            {
                return null;
            }
            return identity.FirstOrNull("roleids");
        }
        internal static string? FirstOrNull(this ClaimsIdentity identity, string claimType)
        {
            var val = identity.FindFirst(claimType);
            return val?.Value;
        }
        /// <summary>
        /// Both parts are lower-cased and joined with a dot, so ("Orders", "Create") checks for the
        /// permission claim "orders.create".
        /// </summary>
        public static bool HasPermission(this ClaimsPrincipal User, string module, string action)
        {
            return User.HasClaim("permission", string.Join(".", new string[] { module.ToLower(), action.ToLower() }));
        }
        public static bool HasPermission(this ClaimsPrincipal User, string claim)
        {
            return User.HasClaim("permission", claim);
        }
        /// <summary>
        /// Returns true if any one listed permission claim is present; an empty array gives false.
        /// </summary>
        public static bool HasPermissions(this ClaimsPrincipal User, string[] claims)
        {
            bool hasClaims = false;
            foreach (var claim in claims)
            {
                if(User.HasClaim("permission", claim))
                {
                    hasClaims = true;
                }
            }
            return hasClaims;
        }
        public static string? GetAppCode(this IIdentity identity)
        {
            return (identity as ClaimsIdentity)?.FirstOrNull("appcode");
        }
        public static string? GetAppSubscription(this IIdentity identity)
        {
            return (identity as ClaimsIdentity)?.FirstOrNull("appclientsubscriptionids");
        }
        public static bool CanCreate(this ClaimsPrincipal User, string module)
        {
            return User.HasPermission(module, "create");
        }
        /// <summary>
        /// Checks the "edit" action, which matches the default permission name, not "update".
        /// </summary>
        public static bool CanUpdate(this ClaimsPrincipal User, string module)
        {
            return User.HasPermission(module, "edit");
        }
        public static bool CanDelete(this ClaimsPrincipal User, string module)
        {
            return User.HasPermission(module, "delete");
        }
        public static bool CanView(this ClaimsPrincipal User, string module)
        {
            return User.HasPermission(module, "view");
        }
        /// <summary>
        /// SingleOrDefault throws if the principal holds more than one "profilepicurl" claim; a
        /// missing claim yields an empty string, never null.
        /// </summary>
        public static string? GetPfpUrl(this ClaimsPrincipal User)
        {
            var userPictureUrl = User.Claims.SingleOrDefault(c => c.Type == "profilepicurl")?.Value??string.Empty;

            if (string.IsNullOrEmpty(userPictureUrl))
            {
                return "";
            }
            return userPictureUrl;
        }
    }
}
