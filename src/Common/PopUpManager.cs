using System.Windows;
using System.Windows.Controls;
using PelraRix.UI.Extension;

namespace PelraRix.Common
{
    /// <summary>
    /// Shows one popup at a time in the panel that is the presenter's ModalContent.
    /// </summary>
    public class PopUpManager
    {
        private readonly ModalContentPresenter _presenter;
        private readonly Panel _panel;

        public PopUpManager(ModalContentPresenter presenter, Panel panel)
        {
            _presenter = presenter;
            _panel = panel;
        }

        public void ShowPopUpWithContent(UIElement content)
        {
            _panel.Children.Clear();
            _panel.Children.Add(content);
            _presenter.IsModal = true;
        }

        public void HidePopUp()
        {
            _presenter.IsModal = false;
            _panel.Children.Clear();
        }
    }
}
