/*
 * Contract for attaching and detaching automatic scrolling on a visual.
 */
namespace TorvoTo.JallaFen.App.MVVM
{
    using System.Windows.Media;

    internal interface IScrollable
    {
        void Apply(Visual visual, bool scrollDown);

        void Clear();
    }
}
