// A small stand-in written for this project for the `Csv` NuGet package's line interface,
// which is not served here. Only what the project uses.
namespace Csv
{
    /// <summary>
    /// One data line of a CSV file, read by header name.
    /// </summary>
    public interface ICsvLine
    {
        /// <summary>
        /// The field under the header name; throws when there is no such header.
        /// </summary>
        string this[string name] { get; }
    }
}
