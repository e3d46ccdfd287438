namespace TorvoTo.JallaFen.App.Properties
{
    public class Settings
    {
        public static Settings Default { get; } = new Settings();

        /// <summary>
        /// Data nibbles of a fast frame at most
        /// </summary>
        public int MaxNibbleCount => 8;
    }
}
