/*
 * Nibble ordering, Normal or Reversed, with a byte as the underlying type.
 */
namespace TorvoTo.JallaFen.Api.Misc
{
    public enum NibbleOrder : byte
    {
        Normal,
        Reversed
    }
}
