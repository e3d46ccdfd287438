namespace TorvoTo.JallaFen.App.Misc
{
    using System.Windows.Media;

    internal interface IVisualScrollHandler
    {
        void Apply(Visual visual, bool scrollDown);

        void Clear();
    }
}
