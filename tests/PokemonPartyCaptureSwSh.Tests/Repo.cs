using Csv;

/// <summary>
/// Paths of the checked-out repository, found upwards from the test binaries.
/// </summary>
static class Repo
{
    public static readonly string Root = FindRoot();

    public static string File(string relativePath) => Path.Combine(Root, relativePath);

    /// <summary>
    /// A shipped CSV resource, read with the same reader the app uses.
    /// </summary>
    public static List<ICsvLine> Csv(string name)
    {
        using var stream = System.IO.File.OpenRead(File("src/Resources/" + name));
        return CsvReader.ReadFromStream(stream).ToList();
    }

    private static string FindRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
        {
            dir = dir.Parent;
        }
        return dir.FullName;
    }
}
