/*
 * Measures or deletes junk files for a JunkGroup by walking its SubGroups, their Sections and each
 * section's Locations. DirectoryEnumerator lists the files of one location, and file lengths are
 * summed back up the tree. With IsClean set, the same walk deletes files instead of collecting
 * them. Cleaner and DirectoryEnumerator each keep a _stopped flag: Stop sets both, the enumerator
 * ends its current location, the loops above see Cleaner's flag and unwind, and CalculateJunk
 * raises HasStopped. Progress goes through OnProgressUpdate with locationCount, which
 * CalculateSections raises once per location and which Reset and Stop set back to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelraRix.Model;
using PelraRix.Common;
using System.IO;

namespace PelraRix.Core
{
    public class Cleaner
    {
        public DirectoryEnumerator _enumerator;
        public bool _stopped;
        public delegate void HasStoppedEventHandler();
        public event HasStoppedEventHandler HasStopped;

        public Cleaner()
        {
            _enumerator = new DirectoryEnumerator();
        }

        /// <summary>
        /// Call before a new scan. It clears the stop flags left by Stop and restarts the location
        /// counter used as the progress value.
        /// </summary>
        public void Reset()
        {
            _stopped = false;
            _enumerator._stopped = false;
            _enumerator.locationCount = 0;
        }

        public void Stop()
        {
            _stopped = true;
            _enumerator.Stop();
        }

        /// <summary>
        /// Fills in the group's JunkLength, Index and Size from its subgroups; with no subgroups,
        /// those fields keep their old values.
        /// </summary>
        public bool CalculateJunk(ref JunkGroup junkgrp, bool IsClean)
        {
            bool isSuccess = false;
            double TotalJunkLength = 0;
            if (junkgrp.SubGroups != null && junkgrp.SubGroups.Count > 0)
            {
                for (int i = 0; i < junkgrp.SubGroups.Count; i++)
                {
                    // IsProcessed reads 2 while a subgroup is being worked on and 3 once it is
                    // done, so after the loop it reads 3 even when stopped early.
                    junkgrp.IsProcessed = 2;
                    JunkSubGroup subGroup = junkgrp.SubGroups[i];
                    CalculateSubGroups(ref subGroup, IsClean, junkgrp.Code);
                    if (IsClean)
                    {
                        // For this group code, the recycle bin is emptied after each subgroup is
                        // cleaned, in addition to the file deletions.
                        if (junkgrp.Code == "12123")
                        {
                            Functions.EmptyRecycleBin();
                        }
                        junkgrp.IsCleaned = 0;
                    }
                    junkgrp.IsProcessed = 3;
                    TotalJunkLength += subGroup.JunkLength;

                    // The flag is cleared here so the next run starts fresh. HasStopped is raised
                    // at most once, and the totals below still cover the subgroups finished so
                    // far.
                    if (_stopped)
                    {
                        _stopped = false;
                        if (HasStopped == null) break;
                        HasStopped();
                        break;
                    }

                }
                junkgrp.JunkLength = TotalJunkLength;
                junkgrp.Index = GetIndex(TotalJunkLength);
                junkgrp.Size = Utilities.BytesToString(junkgrp.JunkLength);
            }

            return isSuccess;
        }

        /// <summary>
        /// Maps a byte count to a size bucket by megabytes: below 50 MB gives 0; 50, 100, 150 and
        /// 200 MB start buckets 1 to 4; and 300 MB or more gives 5. For example, 125829120 bytes is
        /// 120 MB, which gives 2.
        /// </summary>
        private int GetIndex(double length)
        {
            int index = 0;
            if(length==0)
            {
                index = 0;
            }
            double l = length / (1024 * 1024);

            if (l >= 50 && l < 100)
            {
                index = 1;
            }
            else if (l >= 100 && l < 150)
            {
                index = 2;
            }
            else if (l >= 150 && l < 200)
            {
                index = 3;
            }
            else if (l >= 200 && l < 300)
            {
                index = 4;
            }
            else if (l >= 300)
            {
                index = 5;
            }
            return index;
        }

        /// <summary>
        /// Sums the section lengths into subgrp.JunkLength and returns the result of the last
        /// section processed.
        /// </summary>
        private bool CalculateSubGroups(ref JunkSubGroup subgrp, bool IsClean, string Code)
        {
            bool isSuccess = false;
            double TotalLength = 0;
            if (subgrp.Sections != null && subgrp.Sections.Count > 0)
            {
                for (int i = 0; i < subgrp.Sections.Count; i++)
                {
                    JunkSection section = subgrp.Sections[i];
                    isSuccess = CalculateSections(ref section, IsClean, Code);
                    TotalLength += section.JunkLength;
                    if (_stopped) break;

                }
                subgrp.JunkLength = TotalLength;
            }
            return isSuccess;
        }

        private bool CalculateSections(ref JunkSection junkSect, bool IsClean, string Code)
        {
            bool isSuccess = false;
            double TotalLength = 0;
            List<JunkFile> items;

            if (junkSect.Locations != null && junkSect.Locations.Count > 0)
            {
                // JunkFiles is replaced on every call, so results from an earlier scan never carry
                // over.
                junkSect.JunkFiles = new List<JunkFile>();
                foreach (JunkLocation location in junkSect.Locations)
                {
                    // The count goes up before the lookup, so the progress value sent to
                    // OnProgressUpdate is the number of locations reached in this run.
                    _enumerator.locationCount++;
                    items = _enumerator.FindLocationJunk(location, IsClean, Code);
                    // In clean mode FindLocationJunk adds nothing to its list, so after cleaning,
                    // JunkFiles is empty and JunkLength is 0.
                    if (items.Count > 0)
                    {
                        TotalLength = TotalLength + items.Sum(e => e.FileLength);
                        junkSect.JunkFiles.AddRange(items);
                    }
                    if (_stopped) break;
                }
                // Largest files come first.
                junkSect.JunkFiles = junkSect.JunkFiles.OrderByDescending(x => x.FileLength).ToList();
                junkSect.JunkLength = TotalLength;

            }

            return isSuccess;
        }

    }

    public class DirectoryEnumerator
    {
        public delegate void ProgressUpdate(int value, string text);
        public event ProgressUpdate OnProgressUpdate;
        public int locationCount;
        public bool _stopped;

        /// <summary>
        /// Ends the running FindLocationJunk loop after its current file, and zeroing locationCount
        /// restarts the progress value.
        /// </summary>
        public void Stop()
        {
            _stopped = true;
            locationCount = 0;
        }

        /// <summary>
        /// Lists files breadth-first using a queue, applying searchPattern to files only.
        /// Subdirectories are always listed with "*", and only when option is AllDirectories.
        /// Results are yielded lazily, one directory at a time.
        /// </summary>
        public static IEnumerable<string> GetFiles(string root, string searchPattern, SearchOption option)
        {

            Queue<string> dirs = new Queue<string>();
            dirs.Enqueue(root);

            while (dirs.Count > 0)
            {
                root = dirs.Dequeue();
                if (option == SearchOption.AllDirectories)
                {
                    // A folder that cannot be listed, such as one denied access, is reported on
                    // standard error and its subtree is skipped.
                    try
                    {
                        foreach (string subDir in Directory.GetDirectories(root, "*", SearchOption.TopDirectoryOnly))
                        {
                            if (!dirs.Contains(subDir))
                                dirs.Enqueue(subDir);
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Console.Error.WriteLine(ex);
                    }
                }

                // Files are gathered inside the try first because C# does not allow yield return
                // inside a try block that has a catch clause.
                string[] files = null;
                try
                {
                    files = Directory.GetFiles(root, searchPattern);
                }
                catch (Exception ex)
                {
                    System.Console.Error.WriteLine(ex);
                }
                if (files != null)
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        yield return files[i];
                    }
                }
            }
        }

        /// <summary>
        /// Treats a file as locked when it cannot be opened for read and write. A read-only file
        /// also fails this open, so it counts as locked.
        /// </summary>
        public bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.Delete);
            }
            catch (IOException)
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Recursive, depth-first listing that applies the same IgnoreFiles and IgnoreFolders
        /// filters as FindLocationJunk, skipping an ignored folder's whole subtree by its name.
        /// Errors while listing root itself propagate. Errors inside subfolders are swallowed per
        /// entry, so an unreadable folder adds no files.
        /// </summary>
        public static List<string> GetFilesNew(String root, String searchPattern, SearchOption option, JunkLocation location)
        {
            List<string> l = new List<string>();
            DirectoryInfo dir;
            foreach (string d in Directory.GetFiles(root, searchPattern, SearchOption.TopDirectoryOnly))
            {
                try
                {
                    FileInfo info = new FileInfo(d);
                    if (location.IgnoreFiles != null && location.IgnoreFiles.Count > 0 && location.IgnoreFiles.Contains(info.Extension))
                    { continue; }
                    l.Add(d);
                }
                catch (Exception)
                { }
            }
            foreach (string d in Directory.GetDirectories(root, "*", SearchOption.TopDirectoryOnly))
            {
                try
                {
                    dir = new DirectoryInfo(d);
                    if (location.IgnoreFolders != null && location.IgnoreFolders.Count > 0 && location.IgnoreFolders.Contains(dir.Name))
                    { continue; }
                    l.AddRange(GetFilesNew(d, searchPattern, option, location));
                }
                catch (Exception)
                { }
            }
            return l;
        }

        /// <summary>
        /// Returns the files found in one location, or with IsClean deletes them and returns an
        /// empty list; a missing DirPath also gives an empty list.
        /// </summary>
        public List<JunkFile> FindLocationJunk(JunkLocation location, bool IsClean, string Code)
        {
            List<JunkFile> oFileList = new List<JunkFile>();
            if (Directory.Exists(location.DirPath))
            {
                try
                {
                    foreach (string item in DirectoryEnumerator.GetFiles(location.DirPath, location.FileType, location.Option))
                    {

                        try
                        {
                            FileInfo fileInfo = new FileInfo(item);
                            // Extension includes the leading dot, so IgnoreFiles entries look like
                            // ".tmp". For the folder test, take DirPath C:\Temp and a file in
                            // C:\Temp\cache: the part after DirPath is "\cache\", which splits
                            // into "", "cache" and "", so an IgnoreFolders entry "cache" matches.
                            if (location.IgnoreFiles != null && location.IgnoreFiles.Count > 0 && location.IgnoreFiles.Contains(fileInfo.Extension))
                            { continue; }

                            // As in GetFilesNew, a file anywhere below a folder named in
                            // IgnoreFolders is left out.
                            if (location.IgnoreFolders != null && location.IgnoreFolders.Count > 0 && (fileInfo.DirectoryName + Path.DirectorySeparatorChar).Substring(location.DirPath.Length).Split(Path.DirectorySeparatorChar).Any(location.IgnoreFolders.Contains))
                            { continue; }
                            if (OnProgressUpdate != null) OnProgressUpdate(locationCount, fileInfo.FullName);

                            if (!IsClean)
                            {
                                // Files in use are left out of the results; for group code 10103
                                // the lock check is skipped and every file is listed.
                                if (Code != "10103" && IsFileLocked(fileInfo))
                                { continue; }
                                oFileList.Add(new JunkFile(fileInfo.FullName, fileInfo.Length));
                            }
                            else
                            {
                                try
                                {
                                    if (Code != "10103" && IsFileLocked(fileInfo))
                                    { continue; }
                                    // The read-only attribute is cleared first because Delete
                                    // fails on read-only files. A failed delete is ignored and the
                                    // walk goes on.
                                    fileInfo.IsReadOnly = false;
                                    fileInfo.Delete();
                                }
                                catch (Exception ex) { }
                            }

                        }
                        catch (Exception ex) { continue; }
                        // Clearing the flag lets the next location run, while Cleaner's own
                        // _stopped, set by the same Stop call, ends the outer loops.
                        if (_stopped)
                        {
                            _stopped = false;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                { }
            }
            return oFileList;
        }
    }
}
