/*
 * User control wrapping a grid whose add, copy and remove buttons and the Delete key do no work
 * themselves. Each handler reads the grid's focused row and passes it as the parameter to the
 * matching command, which is bound from outside through a dependency property. When a command is
 * not set, the null-conditional call makes that action do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorvoTo.JallaFen.App.Views
{
    /// <summary>
    /// Interaction logic for TransmitGrid.xaml
    /// </summary>
    public partial class TransmitGrid : UserControl
    {
        public ICommand RemoveCmd {
            get { return (ICommand)GetValue(RemoveCmdProperty); }
            set { SetValue(RemoveCmdProperty, value); }
        }
        /// <summary>
        /// This property is registered with no metadata, so it stays null until a binding or caller
        /// sets it. The same holds for CopyCmd and AddCmd.
        /// </summary>
        public static readonly DependencyProperty RemoveCmdProperty = 
            DependencyProperty.Register(nameof(RemoveCmd), typeof(ICommand), typeof(TransmitGrid));

        public ICommand CopyCmd
        {
            get { return (ICommand)GetValue(CopyCmdProperty); }
            set { SetValue(CopyCmdProperty, value); }
        }
       public static readonly DependencyProperty CopyCmdProperty =
            DependencyProperty.Register(nameof(CopyCmd), typeof(ICommand), typeof(TransmitGrid));

        public ICommand  AddCmd
        {
            get { return (ICommand)GetValue(AddCmdProperty); }
            set { SetValue(AddCmdProperty, value); }
        }

       public static readonly DependencyProperty AddCmdProperty =
            DependencyProperty.Register(nameof(AddCmd), typeof(ICommand), typeof(TransmitGrid));

        public TransmitGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This handler sees every key reaching the control but acts only on Delete, doing the same
        /// as the remove button. It does not set e.Handled, so the key keeps routing.
        /// </summary>
        private void TransmitGrid_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                var focusedRow = gridControl.GetFocusedRow();
                RemoveCmd?.Execute(focusedRow);
            }
        }
        private void BtnRemove_OnClick(object sender, RoutedEventArgs e)
        {
            var focusedRow = gridControl.GetFocusedRow();
            RemoveCmd?.Execute(focusedRow);
        }

        private void BtnCopy_OnClick(object sender, RoutedEventArgs e)
        {
            var focusedRow = gridControl.GetFocusedRow();
            CopyCmd?.Execute(focusedRow);
        }

        private void BtnAdd_OnClick(object sender, RoutedEventArgs e)
        {
            var focusedRow = gridControl.GetFocusedRow();
            AddCmd?.Execute(focusedRow);
        }
    }
}
