/*
 * Shows a modal dialog in which the user picks a ConfigurationType, which is returned on OK and
 * null otherwise. Each change of the dependency property is copied into the
 * ConfigurationTypeComparer converter held in the window resources.
 */
using System.Windows;
using TorvoTo.JallaFen.App.Misc;
using TorvoTo.JallaFen.App.MVVM.Converters;

namespace TorvoTo.JallaFen.App.Views.Dialogs
{
    /// <summary>
    /// Asks which parts of the device configuration to use
    /// </summary>
    public partial class SelectConfigDialog : Window
    {
        public static readonly DependencyProperty ConfigurationTypeProperty = DependencyProperty.Register(
            nameof(ConfigurationType), typeof(ConfigurationType), typeof(SelectConfigDialog), new PropertyMetadata(ConfigurationType.None, OnConfigurationTypeChanged));

        public SelectConfigDialog()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since the change callback reads a resource that is
            // loaded from the XAML; because All differs from the None default, this assignment
            // triggers that callback.
            ConfigurationType = ConfigurationType.All;
        }

        public ConfigurationType ConfigurationType
        {
            get => (ConfigurationType)GetValue(ConfigurationTypeProperty);
            set => SetValue(ConfigurationTypeProperty, value);
        }

        /// <summary>
        /// The chosen parts, null when the user cancels
        /// </summary>
        public static ConfigurationType? ShowConfigDialog()
        {
            var dialog = new SelectConfigDialog { Owner = Application.Current.MainWindow };
            // A window closed without OK makes ShowDialog return false, which gives null.
            return dialog.ShowDialog() == true ? dialog.ConfigurationType : null;
        }

        private static void OnConfigurationTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var dialog = (SelectConfigDialog)d;
            ((ConfigurationTypeComparerConverter)dialog.Resources["ConfigurationTypeComparer"]).TargetConfigurationType = (ConfigurationType)e.NewValue;
        }

        private void OkClicked(object sender, RoutedEventArgs e)
        {
            // Closes the window so that ShowDialog returns true.
            DialogResult = true;
        }
    }
}
