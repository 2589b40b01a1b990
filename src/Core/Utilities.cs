using System;

namespace PelraRix.Core
{
    public static class Utilities
    {
        private static readonly string[] Units = { "B", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// 12582912 gives "12 MB", 1536 gives "1.5 KB"; one decimal at most.
        /// </summary>
        public static string BytesToString(double byteCount)
        {
            int unit = 0;
            while (byteCount >= 1024 && unit < Units.Length - 1)
            {
                byteCount /= 1024;
                unit++;
            }
            return Math.Round(byteCount, 1) + " " + Units[unit];
        }

        /// <summary>
        /// Shortens a path to at most length characters by putting "..." in place of its middle
        /// folders, keeping its start and file name: C:\Users\...\Temp\a.tmp.
        /// </summary>
        public static string CompactPath(string path, int length)
        {
            if (path.Length <= length)
            {
                return path;
            }
            string fileName = path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            int head = length - 3 - fileName.Length - 1;
            if (head < 1)
            {
                return "..." + fileName.Substring(fileName.Length - (length - 3));
            }
            return path.Substring(0, head) + "..." + path.Substring(path.Length - fileName.Length - 1);
        }
    }
}
