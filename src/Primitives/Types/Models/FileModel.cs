namespace RalraTra.Primitives.Types.Models
{
    /// <summary>
    /// An uploaded file: its name and its bytes as base64 text.
    /// </summary>
    public class FileModel
    {
        public string? Name { get; set; }
        public string? Data { get; set; }
    }
}
