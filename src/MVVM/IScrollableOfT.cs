/*
 * Keeps items controls scrolled: Apply hooks a control's item collection, plus one dependency
 * property when a subclass names it, so every change finds the control's first ScrollViewer in its
 * visual tree and hands it to the subclass's Scroll. For each control, a dictionary holds an
 * action that undoes exactly the hooks Apply made. A repeated Apply drops the old hooks before
 * adding new ones, and passing false only drops them. Clear undoes the hooks of every control
 * still registered.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TorvoTo.JallaFen.App.MVVM
{
    /// <summary>
    /// Scrolls an items control of type T whenever its <see cref="TargetDependencyProperty"/> or its items change
    /// </summary>
    public abstract class IScrollable<T> : IScrollable where T : ItemsControl
    {
        /// <summary>
        /// Holds one entry per hooked control, which stays referenced here until Unhook or Clear
        /// removes it.
        /// </summary>
        private readonly Dictionary<T, Action> unhooks = new Dictionary<T, Action>();

        /// <summary>
        /// Property of the control whose changes also cause a scroll; none by default
        /// </summary>
        public virtual DependencyProperty? TargetDependencyProperty => null;

        protected abstract void Scroll(T sender, ScrollViewer scrollViewer);

        public void Apply(Visual visual, bool scrollDown)
        {
            if (visual is not T sender)
                return;

            // Removing the earlier hooks first keeps handlers from piling up when Apply runs again
            // on the same control.
            Unhook(sender);
            if (!scrollDown)
                return;

            EventHandler propertyChanged = (_, _) => Scroll(sender);
            NotifyCollectionChangedEventHandler itemsChanged = (_, _) => Scroll(sender);
            DependencyPropertyDescriptor? descriptor = TargetDependencyProperty == null ? null : DependencyPropertyDescriptor.FromProperty(TargetDependencyProperty, typeof(T));
            descriptor?.AddValueChanged(sender, propertyChanged);
            ((INotifyCollectionChanged)sender.Items).CollectionChanged += itemsChanged;
            unhooks[sender] = () =>
            {
                descriptor?.RemoveValueChanged(sender, propertyChanged);
                ((INotifyCollectionChanged)sender.Items).CollectionChanged -= itemsChanged;
            };
            // Scrolls once right away, so the control is positioned before any change arrives.
            Scroll(sender);
        }

        public void Clear()
        {
            foreach (Action unhook in unhooks.Values)
            {
                unhook();
            }
            unhooks.Clear();
        }

        private void Unhook(T sender)
        {
            if (unhooks.Remove(sender, out Action? unhook))
                unhook();
        }

        private void Scroll(T sender)
        {
            ScrollViewer? scrollViewer = FindScrollViewer(sender);
            if (scrollViewer != null)
                Scroll(sender, scrollViewer);
        }

        private static ScrollViewer? FindScrollViewer(DependencyObject parent)
        {
            // This is a depth-first search: each child, then its whole subtree, is checked before
            // the next sibling, and the first ScrollViewer found wins.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                ScrollViewer? scrollViewer = child as ScrollViewer ?? FindScrollViewer(child);
                if (scrollViewer != null)
                    return scrollViewer;
            }
            return null;
        }
    }
}
