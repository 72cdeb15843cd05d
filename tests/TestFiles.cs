using System;
using System.IO;

namespace LANNOLOR.MHydro.Import.FromM11.Tests
{
    /// <summary>
    /// Paths of the test input files, copied beside the test assembly under data/.
    /// </summary>
    internal static class TestFiles
    {
        public static string Path(params string[] parts)
        {
            string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            foreach (string part in parts)
            {
                path = System.IO.Path.Combine(path, part);
            }
            return path;
        }
    }
}
