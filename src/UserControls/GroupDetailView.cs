/*
 * Shows one junk group: its title, its icon, and one tab per subgroup, each hosting a
 * SubGroupDetailView. The description's "##" is replaced with the group's size. The close button
 * raises the bubbling CancelAction routed event for an ancestor to handle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using PelraRix.Common;
using PelraRix.Updater.UI;
using System.Windows.Media.Imaging;

namespace PelraRix.UserControls
{
    public partial class GroupDetailView
    {
        /// <summary>
        /// CLR wrapper so handlers can be attached with ordinary += and -= syntax.
        /// </summary>
        public event RoutedEventHandler CancelActionEventHandler
        {
            add { AddHandler(CancelActionEvent, value); }
            remove { RemoveHandler(CancelActionEvent, value); }
        }

        /// <summary>
        /// Bubble routing lets handlers on any ancestor element receive the event.
        /// </summary>
        public static readonly RoutedEvent CancelActionEvent =
            EventManager.RegisterRoutedEvent("CancelAction",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GroupDetailView));
        
        public GroupDetailView(Model.JunkGroup group)
        {
            InitializeComponent();
            LoadView(group);
        }

        private void LoadView(Model.JunkGroup group)
        {
            txtGrpName.Text = group.Title;

            // Load group icon
            var img = new BitmapImage();
            img.BeginInit();
            // Uri(string) requires group.Icon to be an absolute URI, or it throws.
            img.UriSource = new Uri(group.Icon);
            img.EndInit();
            imgGroup.Source = img;

            // A null SubGroups list produces no tabs.
            if (group.SubGroups != null)
            {
                TabItem item;
                SubGroupDetailView view;

                foreach (var subGroup in group.SubGroups)
                {
                    // FindResource throws if either resource key is not found.
                    item = new TabItem
                        {
                            Tag = subGroup.Icon,
                            Style = Application.Current.FindResource("BlueTabItemStyle") as Style,
                            Header = subGroup.Title,
                            HeaderTemplate =
                                tbSubgroup.FindResource("TabItemHeader") as DataTemplate
                        };

                    view = new SubGroupDetailView(subGroup);
                    item.Content = view;
                    tbSubgroup.Items.Add(item);
                }
            }

            // Example: "## found" with Size "12 MB" becomes "12 MB found".
            txtGrpDesc.Text = txtGrpDesc.Text.Replace("##", group.Size);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Raise CancelAction event to parent
            var newEventArgs = new RoutedEventArgs(CancelActionEvent);
            RaiseEvent(newEventArgs);
        }
    }
}
