/*
 * Holds the application's module claim definitions in shared static state. From them it derives a
 * flat list of claim values or a generated C# source file of constants. SetModuleClaims must be
 * called first; it replaces the whole list that GetClaimsList and GenerateOrUpdateClaimKeys read.
 */
using RalraTra.Common.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace RalraTra.Common.Identity
{
    public class ClaimPermissionBuilder
    {
        #region ATTRIBUTES 

        public static List<string> _permissions { get; set; } = new List<string>() { "view", "create", "edit", "delete" };

        public static List<ModuleClaimModel> _modules = new List<ModuleClaimModel>();

        #endregion

        /// <summary>
        /// Flattens the claim Value strings of every module into one list, in module order; null
        /// values are dropped and duplicates across modules are kept.
        /// </summary>
        public static List<string> GetClaimsList()
        {
            var claimsList = new List<string>();
            _modules.ForEach(module =>
            {
                var singleModuleClaims = module.ClaimsList?.Select(x => x.Value).Where(x => x != null)?.ToList();

                if (singleModuleClaims != null && singleModuleClaims.Count > 0) claimsList.AddRange(singleModuleClaims);
            });

            return claimsList;
        }
        public static void SetModuleClaims(params ModuleClaimModel[] moduleClaims)
        {
            _modules = moduleClaims.ToList();
        }
        public static List<ModuleClaimModel> GetModuleClaimsList() => _modules;
        /// <summary>
        /// The target folder is found from the current directory's parent: first its subfolder
        /// named appNamespace, then that folder's "identity" subfolder, both matched
        /// case-insensitively. Single throws if either folder is missing or matched twice. An
        /// existing file is overwritten, otherwise a new one is created, and exceptions propagate
        /// unchanged.
        /// </summary>
        public static void GenerateOrUpdateClaimKeys(string appNamespace, string claimFileName = "AccountClaimKeys")
        {
            try
            {

                // When no namespace is given, the calling assembly's name is used, because the
                // second assignment replaces the first.
                if (string.IsNullOrEmpty(appNamespace))
                {
                    appNamespace = Assembly.GetExecutingAssembly().GetName().Name ?? "";
                    appNamespace = Assembly.GetCallingAssembly().GetName().Name ?? "";
                }
                var fileName = claimFileName + ".cs";
                DirectoryInfo dir = new(
                                        new DirectoryInfo(
                                        new DirectoryInfo(new DirectoryInfo(Environment.CurrentDirectory)?.Parent?
                                        .FullName!)
                                        .GetDirectories().Where(dir => dir.Name.Equals(appNamespace, StringComparison.OrdinalIgnoreCase)).Single().FullName)
                                        .GetDirectories().Where(x => x.Name.Equals("identity", StringComparison.OrdinalIgnoreCase)).Single().FullName);
                FileInfo? claimFile = dir.GetFiles().Where(cf => cf.Name.Equals(fileName, StringComparison.OrdinalIgnoreCase)).SingleOrDefault();
                // The namespace takes the identity folder's name as it is cased on disk, while the
                // class name stays AccountClaimKeys whatever claimFileName is.
                var contentStr = $"namespace {appNamespace}.{dir.Name};" +
                    $"\n\npublic class AccountClaimKeys {{" +
                    $"\n";

                _modules.ForEach(module =>
                {
                    contentStr += "\t#region " + module.ModuleName.ToUpper() + "\n";

                    if (module.ClaimsList != null && module.ClaimsList.Any())
                    {
                        module.ClaimsList?.ForEach(permission =>
                        {
                            // Example: module value "orders" and permission name "Create" give the
                            // constant ORDERS_CREATE with the value "orders.create".
                            string key = module.ModuleNameValue?.Trim().Replace(" ", "_").ToUpper() + "_" + permission?.Name?.Trim().Replace(" ", "_").ToUpper();
                            var innerContent = $"\t" +
                                $" public const string {key} = \"{permission?.Value}\";" +
                                $"\n";
                            contentStr += innerContent;
                        });
                    }
                    contentStr += "\t#endregion\n\n";
                });
                contentStr += "}";

                if (claimFile != null && claimFile.Exists)
                    File.WriteAllText(claimFile.FullName, contentStr);
                else
                {
                    using StreamWriter writer = File.CreateText(Path.Combine(dir.FullName, fileName));
                    writer.Write(contentStr);
                    writer.Close();
                }

            }
            catch (Exception)
            {
                throw;
            }

        }
    }
}
