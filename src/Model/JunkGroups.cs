/*
 * Holds the junk-cleanup data a UI binds to and tells it about changes through property-change
 * events. JunkGroup carries one category's text, counters and sub-groups, but raises events only
 * for Index, IsProcessed, IsCleaned, JunkLength and Size. JunkSection shows its file list in
 * pages. PreloadedJunkFiles fills itself with up to the first three files the first time it is
 * read. AddMoreItemstoList then appends later files and raises events so the list, the remaining
 * count and the button text refresh. Both formatted sizes come from Core.Utilities.BytesToString.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;


namespace PelraRix.Model
{
    public class JunkGroup : INotifyPropertyChanged
    {
        public string Title { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public double totalsize { get; set; }
        private double _JunkLength;
        private int _Index = 0;
        private string _Size;

        public int Index
        {
            get
            {
                return _Index;
            }
            set
            {
                _Index = value;
                OnPropertyChanged("Index");
            }
        }


        /// <summary>
        /// Int counter flags start at 1 rather than 0.
        /// </summary>
        private int _IsProcessed = 1;

        public int IsProcessed
        {
            get
            {
                return _IsProcessed;
            }
            set
            {
                _IsProcessed = value;
                OnPropertyChanged("IsProcessed");
            }
        }
        private int _IsCleaned = 1;

        public int IsCleaned
        {
            get
            {
                return _IsCleaned;
            }
            set
            {
                _IsCleaned = value;
                OnPropertyChanged("IsCleaned");
            }
        }


        public double JunkLength
        {
            get
            {
                return _JunkLength;
            }
            set
            {
                _JunkLength = value;
                OnPropertyChanged("JunkLength");
            }
        }


        /// <summary>
        /// Auto-properties like this raise no PropertyChanged, so a bound view sees later changes
        /// only if something else refreshes it.
        /// </summary>
        public bool IsScanned { get; set; }
        public string Size
        {
            get
            {
                // A null or empty value is replaced by the formatted zero-byte size and stored.
                // This lazy write raises no event.
                if (string.IsNullOrEmpty(_Size))
                {
                    _Size = Core.Utilities.BytesToString(0);
                }

                return _Size;
            }
            set
            {
                _Size = value;
                OnPropertyChanged("Size");
            }
        }


        public string Icon { get; set; }
        public List<JunkSubGroup> SubGroups { get; set; }
        public int TotalLocations { get; set; }

        #region Property Change Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The delegate is copied to a local before the null check, so a handler removed between
        /// the check and the call cannot cause a null reference.
        /// </summary>
        public void OnPropertyChanged(string Name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(Name));
        }
        #endregion
    }


    public class JunkSection : INotifyPropertyChanged
    {
        private ObservableCollection<JunkFile> _PreloadedJunkFiles;

        /// <summary>
        /// This collection is created once and never reassigned, so bindings keep the same instance
        /// for the section's lifetime.
        /// </summary>
        public JunkSection()
        {
            _PreloadedJunkFiles = new ObservableCollection<JunkFile>();
        }
        public string Title { get; set; }
        /// <summary>
        /// Size is recomputed from JunkLength on every read, but setting JunkLength raises nothing,
        /// so a bound Size will not refresh by itself.
        /// </summary>
        public string Size
        {
            get
            {
                return Core.Utilities.BytesToString(JunkLength);
            }
        }

        public List<JunkLocation> Locations { get; set; }
        public List<JunkFile> JunkFiles { get; set; }

        public int RemainingCount
        {
            get
            {
                // Counts the files not yet shown, and gives 0 when JunkFiles is null or empty. For
                // example, 10 files with 3 preloaded gives 7.
                if (JunkFiles != null && JunkFiles.Count() > 0)
                {
                    return JunkFiles.Count() - _PreloadedJunkFiles.Count();
                }
                else
                {
                    return 0;
                }
            }
        }

        public string ViewMoreButtonText
        {
            get
            {
                return string.Format("View More ( {0} )", RemainingCount.ToString());
            }
        }

        public ObservableCollection<JunkFile> PreloadedJunkFiles
        {
            get
            {
                // Fills only while empty, so JunkFiles must not be null on first read. Both
                // branches take up to three: 10 files adds the first 3, and 2 files adds both. If
                // JunkFiles is empty, the fill is retried on every read.
                if (_PreloadedJunkFiles.Count() == 0)
                {
                    if (JunkFiles.Count > 3)
                    {
                        foreach (var junkfiles in JunkFiles.Take(3))
                        {
                            _PreloadedJunkFiles.Add(junkfiles);
                        }
                    }
                    else
                    {
                        foreach (var junkfiles in JunkFiles.Take(3))
                        {
                            _PreloadedJunkFiles.Add(junkfiles);
                        }
                    }
                }

                return _PreloadedJunkFiles;
            }
        }

        public double JunkLength { get; set; }

        public int LocationCount
        {
            get
            {
                if (Locations == null)
                    return 0;
                else
                    return Locations.Count;
            }
        }

        public void AddMoreItemstoList()
        {

            if (RemainingCount > 0)
            {
                // Add more items to be shown
                if (RemainingCount >= 5)
                {
                    foreach (var junkfiles in JunkFiles.Skip(_PreloadedJunkFiles.Count()).Take(1000))
                    {
                        _PreloadedJunkFiles.Add(junkfiles);
                    }
                }
                else
                {
                    foreach (var junkfiles in JunkFiles.Skip(_PreloadedJunkFiles.Count()).Take(RemainingCount))
                    {
                        _PreloadedJunkFiles.Add(junkfiles);
                    }

                }
                // The collection reports its own adds, but RemainingCount and ViewMoreButtonText
                // are computed and stay silent without these events.
                OnPropertyChanged("PreloadedJunkFiles");
                OnPropertyChanged("RemainingCount");
                OnPropertyChanged("ViewMoreButtonText");
            }

        }

        #region Property Change Events
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string Name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(Name));
        }
        #endregion
    }
}
