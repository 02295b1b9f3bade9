/*
 * Maps integer ids to text read from DataString.txt in the program's base directory, loading the
 * whole file into a dictionary on the first STR call.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 字串表, read once from DataString.txt: one "id<TAB>text" a line
/// </summary>
internal static class CDataString
{
    private const string C_FileName = "DataString.txt";
    private static Dictionary<int, string> m_Strings;

    public static string STR(int id)
    {
        if (m_Strings == null)
        {
            m_Strings = new Dictionary<int, string>();
            foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, C_FileName)))
            {
                string[] parts = line.Split('\t');
                // A repeated id keeps its last line; a line without a tab throws on parts[1], and
                // an id not in the file throws at the lookup below.
                m_Strings[int.Parse(parts[0])] = parts[1];
            }
        }
        return m_Strings[id];
    }
}
