using System.Windows;

namespace TorvoTo.JallaFen.App.MVVM.Validation
{
    /// <summary>
    /// Bindable property that can be used to validate inputs of another targets potentially
    /// by <see cref="System.Windows.Data.BindingGroup"/>.
    /// </summary>
    public class BindableProperty<T> : DependencyObject
    {
        /// <summary>
        /// Registered once per closed generic type, so each T has its own ValueProperty, defaulting
        /// to default(T).
        /// </summary>
        public static readonly DependencyProperty ValueProperty
            = DependencyProperty.Register(nameof(Value), typeof(T), typeof(BindableProperty<T>), new PropertyMetadata(default(T)));

        public T Value
        {
            get => (T)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
    }
}
