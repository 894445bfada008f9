using System.Collections.Generic;
using System.IO;

/// <summary>
/// A translation file of key=value lines; the key ends at the first '=', and lines without one are
/// skipped.
/// </summary>
public class LocalizationFile
{
    public LocalizationFile(TextReader reader)
    {
        Entries = new Dictionary<string, string>();
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            var separator = line.IndexOf('=');
            if (separator >= 0)
            {
                Entries[line.Substring(0, separator)] = line.Substring(separator + 1);
            }
        }
    }

    public Dictionary<string, string> Entries { get; private set; }
}
