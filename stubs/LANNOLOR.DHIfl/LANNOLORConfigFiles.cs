// Stand-in for the host program's configuration-file helpers: where the program is installed.
using System;
using System.IO;

namespace LANNOLOR.DHIfl
{
    public static class LANNOLORConfigFiles
    {
        /// <summary>
        /// The installation folder: the folder of the running program, without a trailing separator.
        /// </summary>
        public static string GetInstallationRoot()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }
    }
}
