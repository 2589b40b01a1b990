/*
 * Tests the junk scan and clean against a throwaway folder that the TEMP variable points at. The
 * constructor resets the machine, writes files of 3000, 1000 and 2000 bytes, the last in a
 * subfolder, so the loader's User Temp Folder section resolves there; Dispose deletes the folder.
 * Run repeats the window's order of loading groups, resetting the cleaner and calculating each
 * group. The tests then check sizes, ordering, progress events, stopping, locked and ignored
 * files, and the display helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelraRix.Core;
using PelraRix.Model;
using Xunit;

namespace PelraRix.Tests
{
    public class ScanTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives every test its own folder.
        /// </summary>
        private readonly string _temp = Path.Combine(Path.GetTempPath(), "PelraRixTests-" + Guid.NewGuid().ToString("N"));

        public ScanTests()
        {
            StartTests.FirstRun();
            Directory.CreateDirectory(Path.Combine(_temp, "sub"));
            File.WriteAllBytes(Path.Combine(_temp, "a.tmp"), new byte[3000]);
            File.WriteAllBytes(Path.Combine(_temp, "b.tmp"), new byte[1000]);
            File.WriteAllBytes(Path.Combine(_temp, "sub", "c.tmp"), new byte[2000]);
            // TEMP is process-wide and must be set before any loader call, since the loader test
            // expects the section's location to equal this folder.
            Environment.SetEnvironmentVariable("TEMP", _temp);
        }

        public void Dispose()
        {
            Directory.Delete(_temp, true);
        }

        /// <summary>
        /// As MainWindow runs a scan or a clean: the loader's groups, then CalculateJunk on each.
        /// </summary>
        private static List<JunkGroup> Run(Cleaner cleaner, bool isClean)
        {
            List<JunkGroup> groups = MetaDataLoader.LoadGroupsFromMetaFile();
            // Reset comes before the walk so that a Stop from earlier use is cleared;
            // AStopThatNoWalkTookIsClearedByReset depends on it.
            cleaner.Reset();
            for (int i = 0; i < groups.Count; i++)
            {
                JunkGroup group = groups[i];
                // Only a clean skips this group; a scan still measures it.
                if (isClean && group.Code == "12123")
                {
                    continue; // empties the Windows Recycle Bin through shell32
                }
                cleaner.CalculateJunk(ref group, isClean);
            }
            return groups;
        }

        private static JunkSection TempSection(List<JunkGroup> groups)
        {
            // Single throws unless exactly one section over all groups is titled User Temp Folder.
            return groups.SelectMany(x => x.SubGroups).SelectMany(x => x.Sections).Single(x => x.Title == "User Temp Folder");
        }

        [Fact]
        public void LoaderExpandsFoldersCountsLocationsAndGivesAbsoluteIcons()
        {
            List<JunkGroup> groups = MetaDataLoader.LoadGroupsFromMetaFile();

            // The TEMP value set in the constructor is expanded into the section's single
            // location.
            Assert.Equal(_temp, TempSection(groups).Locations.Single().DirPath);
            Assert.Contains(groups, x => x.Code == "12123");
            Assert.Contains(groups, x => x.Code == "10103");
            foreach (JunkGroup group in groups)
            {
                // TotalLocations must equal the location count summed over every subgroup's
                // sections.
                Assert.Equal(group.SubGroups.SelectMany(x => x.Sections).Sum(x => x.Locations.Count), group.TotalLocations);
                // Each icon must be an absolute URI whose local path is an existing file.
                Assert.True(new Uri(group.Icon).IsAbsoluteUri);
                Assert.True(File.Exists(new Uri(group.Icon).LocalPath));
            }
        }

        [Fact]
        public void ScanReportsSizesPerSectionGroupAndTotal()
        {
            var cleaner = new Cleaner();
            var progress = new List<string>();
            // Each progress event adds its text, so afterwards the count equals the files
            // reported, three here.
            cleaner._enumerator.OnProgressUpdate += (value, text) => progress.Add(text);

            List<JunkGroup> groups = Run(cleaner, false);

            JunkSection section = TempSection(groups);
            Assert.Equal(6000, section.JunkLength);
            // Files come largest first, 3000, 2000, 1000, and c.tmp from the subfolder is
            // included.
            Assert.Equal(new long[] { 3000, 2000, 1000 }, section.JunkFiles.Select(x => x.FileLength));
            JunkGroup group = groups.Single(x => x.Code == "10101");
            Assert.Equal(6000, group.JunkLength);
            Assert.Equal(Utilities.BytesToString(6000), group.Size);
            // This total of 6000 holds only if no other group finds junk on the test machine.
            Assert.Equal(6000, groups.Sum(x => x.JunkLength));
            Assert.Equal(3, progress.Count);
            // A scan leaves the files in place.
            Assert.True(File.Exists(Path.Combine(_temp, "a.tmp")));
        }

        [Fact]
        public void CleanDeletesTheFilesButOneThatAnotherHandleHoldsOpen()
        {
            string held = Path.Combine(_temp, "b.tmp");
            // FileShare.None makes deleting b.tmp fail while the stream is open, yet the other two
            // files must still be removed.
            using (new FileStream(held, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Run(new Cleaner(), true);
            }

            Assert.False(File.Exists(Path.Combine(_temp, "a.tmp")));
            Assert.False(File.Exists(Path.Combine(_temp, "sub", "c.tmp")));
            Assert.True(File.Exists(held));
        }

        [Fact]
        public void StopRaisesHasStoppedAndEndsTheWalk()
        {
            var cleaner = new Cleaner();
            int stopped = 0;
            cleaner.HasStopped += () => stopped++;
            // Stop is called on the first progress event, so the walk ends after one file and
            // HasStopped fires once.
            cleaner._enumerator.OnProgressUpdate += (value, text) => cleaner.Stop();

            List<JunkGroup> groups = Run(cleaner, false);

            Assert.Equal(1, stopped);
            Assert.Single(TempSection(groups).JunkFiles);
        }

        [Fact]
        public void AStopThatNoWalkTookIsClearedByReset()
        {
            var cleaner = new Cleaner();
            // This Stop happens before any walk; Run's Reset clears it, so all three files are
            // still found.
            cleaner.Stop();

            List<JunkGroup> groups = Run(cleaner, false);

            Assert.Equal(3, TempSection(groups).JunkFiles.Count);
        }

        [Fact]
        public void CleanLeavesTheFilesBelowAnIgnoredFolderName()
        {
            Directory.CreateDirectory(Path.Combine(_temp, "sub", "deeper"));
            File.WriteAllBytes(Path.Combine(_temp, "sub", "deeper", "e.tmp"), new byte[100]);
            // Only sub is named, yet files in sub and in sub\deeper both survive, so the ignore
            // covers everything below that folder.
            var location = new JunkLocation { DirPath = _temp, FileType = "*.*", Option = SearchOption.AllDirectories, IgnoreFolders = new List<string> { "sub" } };

            // Called directly, without the loader or a Cleaner; true asks for deletion.
            new DirectoryEnumerator().FindLocationJunk(location, true, "10101");

            Assert.False(File.Exists(Path.Combine(_temp, "a.tmp")));
            Assert.True(File.Exists(Path.Combine(_temp, "sub", "c.tmp")));
            Assert.True(File.Exists(Path.Combine(_temp, "sub", "deeper", "e.tmp")));
        }

        [Fact]
        public void LockedFilesCountOnlyUnderCode10103AndIgnoredExtensionsNever()
        {
            File.WriteAllBytes(Path.Combine(_temp, "d.log"), new byte[500]);
            // TopDirectoryOnly leaves out sub\c.tmp, and the .log entry drops d.log from both
            // calls.
            var location = new JunkLocation { DirPath = _temp, FileType = "*.*", Option = SearchOption.TopDirectoryOnly, IgnoreFiles = new List<string> { ".log" } };
            var enumerator = new DirectoryEnumerator();

            using (new FileStream(Path.Combine(_temp, "b.tmp"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                // Under 10101 the locked b.tmp is left out; under 10103 it is listed, and the
                // names are sorted there because order is not what is tested.
                Assert.Equal(new[] { "a.tmp" }, enumerator.FindLocationJunk(location, false, "10101").Select(x => Path.GetFileName(x.FilePath)));
                Assert.Equal(new[] { "a.tmp", "b.tmp" }, enumerator.FindLocationJunk(location, false, "10103").Select(x => Path.GetFileName(x.FilePath)).OrderBy(x => x));
            }
        }

        [Fact]
        public void SizesAndPathsAreShortenedForDisplay()
        {
            Assert.Equal("0 B", Utilities.BytesToString(0));
            Assert.Equal("1023 B", Utilities.BytesToString(1023));
            // 1536 / 1024 = 1.5; the expected text uses ToString so the current culture's decimal
            // separator matches.
            Assert.Equal(1.5.ToString() + " KB", Utilities.BytesToString(1536));
            // 12582912 is 12 × 1024 × 1024, and a whole number shows without decimals.
            Assert.Equal("12 MB", Utilities.BytesToString(12582912));

            string path = @"C:\Users\someone\AppData\Local\Temp\folder\another folder\deeper\file.tmp";
            // A path shorter than 80 characters comes back unchanged.
            Assert.Equal(path, Utilities.CompactPath(path, 80));
            // With a limit of 40 the result is exactly 40 characters, keeping the start up to
            // C:\Users\ and the file name after ...\.
            string compact = Utilities.CompactPath(path, 40);
            Assert.Equal(40, compact.Length);
            Assert.StartsWith(@"C:\Users\", compact);
            Assert.EndsWith(@"...\file.tmp", compact);
        }
    }
}
