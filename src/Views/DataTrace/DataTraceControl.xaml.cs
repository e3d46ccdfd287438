using System.Windows;
using System.Windows.Controls;
using TorvoTo.JallaFen.App.MVVM;

namespace TorvoTo.JallaFen.App.Views.DataTrace
{
    internal class ListViewAdapter : IScrollable<ListView>
    {
        protected override void Scroll(ListView sender, ScrollViewer scrollViewer) 
            => scrollViewer.ScrollToBottom();

        /// <summary>
        /// Dependency property <see cref="ItemsControl.ItemsSourceProperty"/>
        /// </summary>
        public override DependencyProperty? TargetDependencyProperty => ItemsControl.ItemsSourceProperty;
    }
}
