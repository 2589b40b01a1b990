using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace PelraRix.UI.Extension
{
    /// <summary>
    /// Shows Content, and while IsModal is set, ModalContent over it on a shaded layer that takes
    /// all input.
    /// </summary>
    [ContentProperty("Content")]
    public class ModalContentPresenter : Grid
    {
        private readonly ContentPresenter _content = new ContentPresenter();
        private readonly ContentPresenter _modalContent = new ContentPresenter();
        private readonly Border _modalLayer;

        public ModalContentPresenter()
        {
            _modalLayer = new Border
            {
                Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)),
                Child = _modalContent,
                Visibility = Visibility.Collapsed
            };
            Children.Add(_content);
            Children.Add(_modalLayer);
        }

        public object Content
        {
            get { return _content.Content; }
            set { _content.Content = value; }
        }

        public object ModalContent
        {
            get { return _modalContent.Content; }
            set { _modalContent.Content = value; }
        }

        public bool IsModal
        {
            get { return _modalLayer.Visibility == Visibility.Visible; }
            set { _modalLayer.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }
    }
}
