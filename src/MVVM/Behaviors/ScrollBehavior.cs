using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm.Native;
using TorvoTo.JallaFen.App.Views.DataTrace;

namespace TorvoTo.JallaFen.App.MVVM
{
    /// <summary>
    /// Enables more settings of items owned by <see cref="ScrollViewer"/> such as
    /// <c><see cref="AutoScrollToEnd"/></c>.
    /// More about styling SrollViewer can be found here: https://www.wpftutorial.net/modifyScrollViewersscrollbars.html
    /// </summary>
    public static class ScrollBehavior
    {
        /// <summary>
        /// Keyed by exact runtime type, so a subclass of a registered control finds no handler.
        /// </summary>
        private readonly static Dictionary<Type, IScrollable> _handlers = new Dictionary<Type, IScrollable>();

        /// <summary>
        /// Cleans <see cref="_handlers"/> by all registered event handlers.
        /// </summary>
        public static void Clear() => _handlers.Values.ForEach(handlerContainer => handlerContainer.Clear());

        /// <summary>
        /// Attached dependency property. If set to <see langword="true"/>,
        /// associated <see cref="ScrollViewer"/> will implicitly scroll to its end. 
        /// </summary>
        public readonly static DependencyProperty AutoScrollToEndProperty
            = DependencyProperty.RegisterAttached("AutoScrollToEnd",
                                                  typeof(bool),
                                                  typeof(ScrollBehavior),
                                                  new FrameworkPropertyMetadata(false, ApplyAutoScrollToEndSetting));

        /// <summary>
        /// The handlers are filled here, which runs before any property-changed callback can reach
        /// the lookup below.
        /// </summary>
        static ScrollBehavior()
        {
            // NOTE: Associate this dependency property with custom control
            _handlers[typeof(DataTraceControl)] = new ScrollViewerAdapter();
            _handlers[typeof(ListView)] = new ListViewAdapter();
        }

        public static bool GetAutoScrollToEnd(DependencyObject obj) => (bool)obj.GetValue(AutoScrollToEndProperty);

        public static void SetAutoScrollToEnd(DependencyObject obj, bool value) =>
            obj.SetValue(AutoScrollToEndProperty, value);

        private static void ApplyAutoScrollToEndSetting(DependencyObject e, DependencyPropertyChangedEventArgs i)
        {
            // Handlers work on a Visual, so non-visual targets are ignored.
            if (e is not Visual visual) return;
            Type dependencyType = e.GetType();
            // GetType gives the exact type, not a base type. Unregistered controls silently keep
            // their default scrolling.
            if (!_handlers.TryGetValue(dependencyType, out var handler)) return;
            bool value = (bool)i.NewValue;
            handler.Apply(visual, value);
        }
    }
}
