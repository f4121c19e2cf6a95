/*
 * Describes one module and its permission claims. Either constructor turns each permission into a
 * PermissionClaimModel whose Value is ModuleNameValue, a dot and the lower-cased permission. That
 * is the form ClaimExtensions.HasPermission checks. Permissions recovers the action names from
 * those values.
 */
using RalraTra.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalraTra.Common.Identity
{
    public class ModuleClaimModel
    {
        public List<string> DefaultPermissions { get; set; } = new List<string>() { "view", "create", "edit", "delete" };

        private string _moduleName;
        public ModuleClaimModel(string moduleName, params string[] permissions)
        {
            // _moduleName must be set before the loop, because each Value reads ModuleNameValue,
            // which is derived from it.
            _moduleName = moduleName;
            ModuleName = moduleName;
            ClaimsList = new List<PermissionClaimModel>();

            if (permissions != null && permissions.Length > 0)
            {
                foreach (var permission in permissions)
                {
                    ClaimsList.Add(new PermissionClaimModel()
                    {
                        Name = permission.Replace("_", " ").Replace('-', ' ').ToSentenceCase() ?? "",
                        Value = $"{ModuleNameValue}.{permission.ToLower()}",
                    });
                }
            }
        }
        public ModuleClaimModel(ModuleClaimOptions options)
        {

            // Thrown for a null options object or an empty ModuleName.
            if (options == null || string.IsNullOrEmpty(options.ModuleName)) throw new ArgumentNullException("ModuleClaimOptions options can not be null");

            _moduleName = options.ModuleName;
            ModuleName = _moduleName;
            AppCode = options.AppCode;
            ServiceName = options.ServiceName;
            ClaimsList = new List<PermissionClaimModel>();
            var claims = new List<string>();

            // Defaults come first and any extra permissions follow. Duplicates are not removed, so
            // an extra "view" yields a second identical claim. The merged list is written back
            // into the caller's options object.
            if (options?.UseDefaultPermissions == true)
            {
                claims.AddRange(DefaultPermissions);
                if (options.Permissions != null && options.Permissions.Length > 0)
                {
                    claims.AddRange(options.Permissions);
                }
                options.Permissions = claims.ToArray();
            }

            if ((options?.Permissions != null) && (options != null && options.Permissions.Length > 0))
            {
                foreach (var permission in options.Permissions)
                {
                    ClaimsList.Add(new PermissionClaimModel()
                    {
                        Name = permission.Replace("_", " ").Replace('-', ' ').ToSentenceCase() ?? "",
                        Value = $"{ModuleNameValue}.{permission.ToLower()}",
                    });
                }
            }
        }
        public string ModuleName
        {
            get
            {
                return _moduleName.Replace("_", " ").Replace('-', ' ').ToSentenceCase()!;
            }
            set
            {
                _moduleName = value;
            }
        } 
        /// <summary>
        /// Derived from the sentence-cased display name with spaces removed and then lower-cased;
        /// it is the prefix of every claim value.
        /// </summary>
        public string ModuleNameValue => ModuleName.Replace(" ","").Replace("_", ".").Replace('-', '.').ToLower();
        public string? ServiceName { get; set; }
        public string? AppCode { get; set; }
        public string? AppName => AppCode?.Replace("_", " ").Replace('-', ' ').ToSentenceCase();
        public List<PermissionClaimModel?>? ClaimsList { get; set; }
        /// <summary>
        /// Returns the text after the last dot of each claim value, so "orders.create" gives
        /// "create"; null entries and null values are skipped.
        /// </summary>
        public string[] Permissions
        {
            get
            {
                var claims = new List<string>();
                if (ClaimsList != null && ClaimsList.Any())
                {
                    foreach (var claim in ClaimsList)
                    {
                        if (claim != null && claim.Value != null)
                            claims.Add(claim.Value.Split(".").Last());
                    }
                }
                return claims.ToArray();
            }
        }
    }
    /// <summary>
    /// Name is the permission sentence-cased for display, with underscores and hyphens turned into
    /// spaces; Value is the claim string.
    /// </summary>
    public class PermissionClaimModel
    {
        public string? Name { get; set; }
        public string? Value { get; set; }
    }
}
