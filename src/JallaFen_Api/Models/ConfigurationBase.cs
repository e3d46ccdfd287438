/*
 * Makes deep copies of configuration models by writing the instance into an in-memory stream with
 * a DataContractSerializer of its runtime type and reading it back as a new object graph.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace TorvoTo.JallaFen.App.Models
{
    /// <summary>
    /// Configuration base model for sent settings
    /// </summary>
    [Serializable]
    [XmlRootAttribute("Settings")]
    public class ConfigurationBase : ICloneable
    {
        public object Clone()
        {
            MemoryStream input = new MemoryStream();
            DataContractSerializer serializer = new DataContractSerializer(GetType(), new DataContractSerializerSettings { MaxItemsInObjectGraph = int.MaxValue, IgnoreExtensionDataObject = false, PreserveObjectReferences = true });
            serializer.WriteObject(input, this);
            // Rewinds the stream to the start; without it ReadObject would start reading at the
            // end of the written data.
            input.Position = 0;

            var clone = serializer.ReadObject(input);
            input.Close();

            return clone;
        }
    }
}
