/*
 * Defines the trace grid and two scroll adapters. ScrollBehavior's static constructor maps
 * DataTraceControl and ListView to these adapters, so setting AutoScrollToEnd routes to the
 * matching one. The lookup uses the exact runtime type, so subclasses are not matched.
 */
#nullable enable
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using TorvoTo.JallaFen.App.MVVM;

namespace TorvoTo.JallaFen.App.Views.DataTrace
{
    /// <summary>
    /// Grid of received or transmitted SENT frames, fast or slow
    /// </summary>
    public partial class DataTraceControl : GridControl
    {
        public DataTraceControl()
        {
            InitializeComponent();
        }
    }

    internal class ListViewAdapter : IScrollable<ListView>
    {
        /// <summary>
        /// Both adapters scroll by moving the viewer straight to its bottom.
        /// </summary>
        protected override void Scroll(ListView sender, ScrollViewer scrollViewer) 
            => scrollViewer.ScrollToBottom();

        /// <summary>
        /// Dependency property <see cref="ItemsControl.ItemsSourceProperty"/>
        /// </summary>
        public override DependencyProperty? TargetDependencyProperty => ItemsControl.ItemsSourceProperty;
    }

    /// <summary>
    /// Unlike the list adapter, this one does not override the target property and keeps what the
    /// base type supplies.
    /// </summary>
    internal class ScrollViewerAdapter : IScrollable<DataTraceControl>
    {
        protected override void Scroll(DataTraceControl sender, ScrollViewer scrollViewer)
            => scrollViewer.ScrollToBottom();
    }
}
