using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PelraRix.Common
{
    /// <summary>
    /// Keeps the ignore list in IgnoreList.txt beside the program: a line per entry, holding the
    /// title and the two flags it was added with, separated by tabs.
    /// </summary>
    public static class DBManager
    {
        private static string DBPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IgnoreList.txt"); }
        }

        public static void InitializeDB()
        {
            if (!File.Exists(DBPath))
            {
                File.WriteAllText(DBPath, "");
            }
        }

        /// <summary>
        /// False when the list cannot be written. A title already on the list is not added twice.
        /// </summary>
        public static bool AddToIgnoreList(string title, bool isFile, bool isSection)
        {
            try
            {
                if (!GetIgnoreList().Contains(title))
                {
                    File.AppendAllText(DBPath, title + "\t" + isFile + "\t" + isSection + Environment.NewLine);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The titles on the ignore list; none before the list is made.
        /// </summary>
        public static List<string> GetIgnoreList()
        {
            if (!File.Exists(DBPath))
            {
                return new List<string>();
            }
            return File.ReadAllLines(DBPath).Select(x => x.Split('\t')[0]).ToList();
        }
    }
}
