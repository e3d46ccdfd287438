using System.Windows;

namespace TorvoTo.JallaFen.App.Views.Windows
{
    /// <summary>
    /// Shows the text of an error nothing else handled
    /// </summary>
    public partial class UnhandledErrorWindow : Window
    {
        public UnhandledErrorWindow(string text)
        {
            InitializeComponent();
            // Set after InitializeComponent, which creates ErrorText; before it, ErrorText is
            // null.
            ErrorText.Text = text;
        }
    }
}
