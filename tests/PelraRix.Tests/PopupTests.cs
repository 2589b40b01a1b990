using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PelraRix.Common;
using PelraRix.Core;
using PelraRix.Model;
using Xunit;

namespace PelraRix.Tests
{
    public class PopupTests
    {
        [Fact]
        public void AnIgnoredSectionIsListedAndLeftOutOfTheNextScan()
        {
            StartTests.FirstRun();
            JunkGroup before = MetaDataLoader.LoadGroupsFromMetaFile().Single(x => x.Code == "10101");

            Assert.True(DBManager.AddToIgnoreList("Prefetch Data", false, true));
            Assert.True(DBManager.AddToIgnoreList("Prefetch Data", false, true));

            Assert.Equal(new[] { "Prefetch Data" }, DBManager.GetIgnoreList());
            JunkGroup after = MetaDataLoader.LoadGroupsFromMetaFile().Single(x => x.Code == "10101");
            Assert.DoesNotContain(after.SubGroups.SelectMany(x => x.Sections), x => x.Title == "Prefetch Data");
            Assert.Equal(before.TotalLocations - 1, after.TotalLocations);
        }

        private static JunkSection SectionWith(int fileCount)
        {
            return new JunkSection
            {
                JunkFiles = Enumerable.Range(0, fileCount).Select(i => new JunkFile("file" + i, 100 - i)).ToList()
            };
        }

        [Fact]
        public void SectionShowsThreeFilesThenViewMoreShowsTheRest()
        {
            JunkSection section = SectionWith(10);
            var changed = new List<string>();
            section.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            Assert.Equal(new[] { "file0", "file1", "file2" }, section.PreloadedJunkFiles.Select(x => x.FilePath));
            Assert.Equal("View More ( 7 )", section.ViewMoreButtonText);

            section.AddMoreItemstoList();

            Assert.Equal(section.JunkFiles, section.PreloadedJunkFiles);
            Assert.Equal("View More ( 0 )", section.ViewMoreButtonText);
            Assert.Contains("ViewMoreButtonText", changed);

            // Under five left: exactly those are added.
            JunkSection small = SectionWith(5);
            Assert.Equal(3, small.PreloadedJunkFiles.Count);
            small.AddMoreItemstoList();
            Assert.Equal(small.JunkFiles, small.PreloadedJunkFiles);
        }
    }
}
