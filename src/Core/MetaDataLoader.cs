using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PelraRix.Common;
using PelraRix.Model;

namespace PelraRix.Core
{
    /// <summary>
    /// Builds the junk groups from MetaData.xml beside the program: Group, SubGroup, Section and
    /// Location elements. Sections whose Title is on the ignore list are left out.
    /// </summary>
    public static class MetaDataLoader
    {
        public static List<JunkGroup> LoadGroupsFromMetaFile()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            List<string> ignored = DBManager.GetIgnoreList();
            List<JunkGroup> groups = new List<JunkGroup>();

            foreach (XElement groupElement in XDocument.Load(Path.Combine(baseDir, "MetaData.xml")).Root.Elements("Group"))
            {
                JunkGroup group = new JunkGroup
                {
                    Code = (string)groupElement.Attribute("Code"),
                    Title = (string)groupElement.Attribute("Title"),
                    Description = (string)groupElement.Attribute("Description"),
                    Icon = new Uri(Path.Combine(baseDir, (string)groupElement.Attribute("Icon"))).AbsoluteUri,
                    SubGroups = new List<JunkSubGroup>()
                };
                foreach (XElement subGroupElement in groupElement.Elements("SubGroup"))
                {
                    JunkSubGroup subGroup = new JunkSubGroup
                    {
                        Title = (string)subGroupElement.Attribute("Title"),
                        Icon = new Uri(Path.Combine(baseDir, (string)subGroupElement.Attribute("Icon"))).AbsoluteUri,
                        Sections = subGroupElement.Elements("Section")
                            .Where(x => !ignored.Contains((string)x.Attribute("Title")))
                            .Select(LoadSection).ToList()
                    };
                    group.TotalLocations += subGroup.Sections.Sum(x => x.LocationCount);
                    group.SubGroups.Add(subGroup);
                }
                groups.Add(group);
            }
            return groups;
        }

        private static JunkSection LoadSection(XElement sectionElement)
        {
            return new JunkSection
            {
                Title = (string)sectionElement.Attribute("Title"),
                JunkFiles = new List<JunkFile>(),
                Locations = sectionElement.Elements("Location").Select(x => new JunkLocation
                {
                    DirPath = Environment.ExpandEnvironmentVariables((string)x.Attribute("DirPath")),
                    FileType = (string)x.Attribute("FileType") ?? "*.*",
                    Option = (SearchOption)Enum.Parse(typeof(SearchOption), (string)x.Attribute("Option") ?? "TopDirectoryOnly"),
                    IgnoreFiles = SplitList((string)x.Attribute("IgnoreFiles")),
                    IgnoreFolders = SplitList((string)x.Attribute("IgnoreFolders"))
                }).ToList()
            };
        }

        /// <summary>
        /// ".ini;.dat" gives [".ini", ".dat"]; a missing attribute gives null.
        /// </summary>
        private static List<string> SplitList(string value)
        {
            return value == null ? null : value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
