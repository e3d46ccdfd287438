// Stands in for the DevExpress component GridControl (DevExpress.Xpf.Grid), written on plain WPF.
// It shows a snapshot of DataSource, taken anew after change notifications of it, so that sources raising
// notifications for many items at once (which a WPF CollectionView rejects) can be shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : DataGrid
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            nameof(DataSource), typeof(IEnumerable), typeof(GridControl), new PropertyMetadata(null, OnDataSourceChanged));

        public static readonly DependencyProperty FilterCriteriaProperty = DependencyProperty.Register(
            nameof(FilterCriteria), typeof(CriteriaOperator), typeof(GridControl), new PropertyMetadata(null, OnFilterCriteriaChanged));

        private readonly Snapshot rows = new Snapshot();
        private bool refreshPending;

        public GridControl()
        {
            CanUserAddRows = false;
            CanUserDeleteRows = false;
            DataController = new GridDataController(this);
            ItemsSource = rows;
        }

        /// <summary>
        /// Collection whose items the grid shows
        /// </summary>
        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        /// <summary>
        /// Criteria the shown rows meet; null shows all rows
        /// </summary>
        public CriteriaOperator FilterCriteria
        {
            get => (CriteriaOperator)GetValue(FilterCriteriaProperty);
            set => SetValue(FilterCriteriaProperty, value);
        }

        public GridDataController DataController { get; }

        public object GetFocusedRow()
        {
            return SelectedItem;
        }

        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (GridControl)d;
            if (e.OldValue is INotifyCollectionChanged oldSource)
                oldSource.CollectionChanged -= grid.DataSource_CollectionChanged;
            if (e.NewValue is INotifyCollectionChanged newSource)
                newSource.CollectionChanged += grid.DataSource_CollectionChanged;
            grid.rows.Load(grid.DataSource);
        }

        private static void OnFilterCriteriaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GridControl)d).Items.Filter = e.NewValue is CriteriaOperator criteria ? new Predicate<object>(criteria.Fit) : null;
        }

        /// <summary>
        /// Takes the snapshot anew once the notifications queued on the dispatcher are handled
        /// </summary>
        private void DataSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (refreshPending || e.NewItems?.Count == 0)
                return;

            refreshPending = true;
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                refreshPending = false;
                rows.Load(DataSource);
            }));
        }

        private class Snapshot : List<object>, INotifyCollectionChanged
        {
            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public void Load(IEnumerable source)
            {
                Clear();
                if (source != null)
                    AddRange(source.Cast<object>());
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
