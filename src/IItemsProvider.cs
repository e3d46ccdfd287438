/*
 * Contract for supplying items by their total count and by index ranges.
 */
namespace TorvoTo.JallaFen.App
{
    using System.Collections.Generic;

    public interface IItemsProvider<T>
    {
        int FetchCount();

        IList<T> FetchRange(int startIndex, int count);
    }
}
