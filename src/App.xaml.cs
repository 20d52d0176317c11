using System.Windows;

namespace MiriNo
{
    /// <summary>
    /// Interaction logic for App.xaml. MainWindow.xaml has no x:Class, so StartupUri cannot
    /// create the window: it is created here and shown.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            MainWindow window = new MainWindow();
            window.Show();
        }
    }
}
