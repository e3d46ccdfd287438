using System.ComponentModel;

namespace TorvoTo.JallaFen.App.Utils
{
    /// <summary>
    /// Property change of an item of a <see cref="FullyObservableCollection{T}"/>
    /// </summary>
    public class ItemPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public ItemPropertyChangedEventArgs(string propertyName) : base(propertyName)
        {
        }
    }
}
