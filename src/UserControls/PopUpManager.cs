using System.Windows;
using System.Windows.Controls;

namespace MiriNo.UserControls
{
    /// <summary>
    /// Shows one popup at a time: the content goes into the container panel, which the presenter
    /// lays over the window until HidePopUp.
    /// </summary>
    public class PopUpManager
    {
        private readonly ModalContentPresenter presenter;
        private readonly StackPanel container;

        public PopUpManager(ModalContentPresenter presenter, StackPanel container)
        {
            this.presenter = presenter;
            this.container = container;
        }

        public void ShowPopUpWithContent(UIElement content)
        {
            this.container.Children.Clear();
            this.container.Children.Add(content);
            this.presenter.ModalContent = this.container;
            this.presenter.ShowModalContent();
        }

        public void HidePopUp()
        {
            this.presenter.HideModalContent();
            this.container.Children.Clear();
        }
    }
}
