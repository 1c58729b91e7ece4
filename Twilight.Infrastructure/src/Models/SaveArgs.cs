namespace Twilight.Infrastructure.Models
{
    /// <summary>
    /// What to save (Content) and the path to save it to (Destination).
    /// </summary>
    public class SaveArgs<T>
    {
        public T Content { get; set; }
        public string Destination { get; set; }
    }
}
