using PelraRix.Common;

namespace PelraRix.Core
{
    internal class DiskInfo
    {
        // Class created to store all of the info about each logical volume we analyze. Based
        // on DriveInfo.

        public string diskLabel { get; set; }
        public double totalSpace { get; set; }
        public double freeSpace { get; set; }
        public string Image { get; set; }

        /// <summary>
        /// Display strings are formatted by BytesToString. SizeInfo reads free space first, then
        /// total.
        /// </summary>
        public string totalspace { get { return Utilities.BytesToString(totalSpace); } }
        public string freespace { get { return Utilities.BytesToString(freeSpace); } }
        public string SizeInfo { get { return freespace + " / " + totalspace; } }
    }
}
