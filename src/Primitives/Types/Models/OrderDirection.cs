using System.ComponentModel;

namespace RalraTra.Primitives.Types.Models
{
    /// <summary>
    /// The description is the word a sort term uses, as in "name desc".
    /// </summary>
    public enum OrderDirection
    {
        [Description("asc")]
        ASC,
        [Description("desc")]
        DESC
    }
}
