/*
 * Input to the options constructor of ModuleClaimModel: module name, extra permissions, and
 * whether default permissions come first.
 */
namespace RalraTra.Common.Identity
{
    public class ModuleClaimOptions
    {
        public string ModuleName { get; set; }
        public string ServiceName { get; set; }
        public string AppCode { get; set; }
        public string[] Permissions { get; set; }
        public bool UseDefaultPermissions { get; set; }
    }
}
