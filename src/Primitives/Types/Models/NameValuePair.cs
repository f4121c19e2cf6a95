namespace RalraTra.Primitives.Types.Models
{
    /// <summary>
    /// A display name with its value, as listed by EnumExtension.GetNameValue.
    /// </summary>
    public class NameValuePair<T>
    {
        public string? Name { get; set; }
        public T? Value { get; set; }
    }
}
