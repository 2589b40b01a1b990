using System.Collections.Generic;

namespace PelraRix.Model
{
    /// <summary>
    /// A tab of a JunkGroup's detail view: its sections and their total.
    /// </summary>
    public class JunkSubGroup
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public double JunkLength { get; set; }
        public List<JunkSection> Sections { get; set; }

        public string Size
        {
            get
            {
                return Core.Utilities.BytesToString(JunkLength);
            }
        }
    }
}
