using System.Collections.Generic;

namespace TorvoTo.JallaFen.Api.ThirdParty
{
    /// <summary>
    /// Dictionary that a DataContractSerializer writes and reads as a collection of key/value pairs
    /// </summary>
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
