// Stand-in for the 1D engine's hot start entries: a result file to start from and the time in it.
using System;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// A hot start: the result file to take the initial state from, at a time of that file.
    /// </summary>
    public class HotstartInfo
    {
        public IFilePath FileName { get; set; }

        public DateTime Time { get; set; }
    }
}
