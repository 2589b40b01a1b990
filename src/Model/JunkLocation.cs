using System.Collections.Generic;
using System.IO;

namespace PelraRix.Model
{
    /// <summary>
    /// One folder of a JunkSection: the files in DirPath that match FileType, searched as Option
    /// says. IgnoreFiles holds extensions with the dot (".log").
    /// </summary>
    public class JunkLocation
    {
        public string DirPath { get; set; }
        public string FileType { get; set; }
        public SearchOption Option { get; set; }
        public List<string> IgnoreFiles { get; set; }
        public List<string> IgnoreFolders { get; set; }
    }
}
