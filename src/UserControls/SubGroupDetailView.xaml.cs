/*
 * Displays one junk subgroup: its title, its size substituted into the description text, and its
 * sections listed largest first. Row buttons act on the bound section or file by expanding a
 * section's item list, revealing a file in Explorer, or adding a section to the ignore list and
 * dropping it from the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

using PelraRix.Model;
using PelraRix.Common;
using System.Diagnostics;
using System.IO;

namespace PelraRix.UserControls
{
    /// <summary>
    /// Interaction logic for SubGroupDetailView.xaml
    /// </summary>
    public partial class SubGroupDetailView : UserControl
    {
        /// <summary>
        /// Backing list for lvSections; it stays null when the subgroup has no sections or when the
        /// parameterless constructor is used.
        /// </summary>
        public ObservableCollection<JunkSection> junkSections { get; set; }

        public SubGroupDetailView()
        {
            InitializeComponent();
        }

        public SubGroupDetailView(JunkSubGroup subGroup)
        {
            InitializeComponent();
            LoadControl(subGroup);
        }

        void LoadControl(JunkSubGroup subGroup)
        {
            txtSubGrpName.Text = subGroup.Title;
            // Replaces every ## placeholder in the description text supplied by the XAML with the
            // subgroup's size text.
            txtSubGrpDesc.Text = txtSubGrpDesc.Text.Replace("##", subGroup.Size);
            if (subGroup.Sections != null)
            {
                junkSections = new ObservableCollection<JunkSection>();
                lvSections.ItemsSource = junkSections;
                // Sorted by JunkLength descending, so sections with lengths 5, 20 and 12 show as
                // 20, 12, 5.
                foreach (JunkSection section in subGroup.Sections.OrderByDescending(x=>x.JunkLength))
                {
                    junkSections.Add(section);
                }
            }
        }

        private void btnViewMore_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // Each row's button carries its bound item as DataContext, which is how the handler
            // finds the section or file to act on.
            JunkSection section = btn.DataContext as JunkSection;
            section.AddMoreItemstoList();
        }

        private void btnViewFile_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            JunkFile file = btn.DataContext as JunkFile;

            string winDir = Environment.GetEnvironmentVariable("windir");
            // An empty windir falls back to the default Windows folder, and a trailing backslash
            // is ensured so explorer.exe can be appended directly.
            if (string.IsNullOrEmpty(winDir.Trim()))
            {
                winDir = @"C:\Windows\";
            }
            if (!winDir.EndsWith(@"\"))
            {
                winDir += @"\";
            }
            if (File.Exists(file.FilePath))
            {
                // /select opens Explorer at the containing folder with the file highlighted, and
                // the path is quoted so spaces in it survive.
                Process.Start(new ProcessStartInfo(winDir + "explorer.exe")
                {
                    Arguments = "/select, \"" + file.FilePath + "\"",
                    WindowStyle = ProcessWindowStyle.Normal,
                    WorkingDirectory = winDir
                });
            }
            else
            {
                CustomMessageBox.Show("File not found.", "ST Cleaner", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnAddToIgnore_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            JunkSection section = btn.DataContext as JunkSection;
            // The section leaves the view only when the database accepts it, and Items.Refresh
            // then redraws the list.
            if (DBManager.AddToIgnoreList(section.Title, false, true))
            {
                junkSections.Remove(section);
                lvSections.Items.Refresh();
            }
            else
            {
                CustomMessageBox.Show("Unable to add this item into ignore list.", "ST Cleaner", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
