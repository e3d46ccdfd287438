/*
 * Persists configuration objects as XML files with two serializer pairs. The
 * DataContractSerializer methods do the file work on the thread pool and turn any exception into
 * null or false. The XmlSerializer methods run synchronously and let exceptions reach the caller.
 * A file written by one pair is read back by the matching pair.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace TorvoTo.JallaFen.App.Configuration
{
    /// <summary>
    /// Reads and writes configurations as XML files
    /// </summary>
    public static class ConfigurationManager
    {
        /// <summary>
        /// Reads the configuration with a DataContractSerializer; null when the file cannot be read
        /// </summary>
        public static async Task<T> LoadConfigDataContractAsync<T>(string path) where T : class
        {
            try
            {
                // Task.Run moves the blocking file open and deserialization off the caller's
                // thread, and any exception thrown inside it surfaces at this await and lands in
                // the catch below.
                return await Task.Run(() =>
                {
                    using (FileStream stream = File.OpenRead(path))
                    {
                        // A missing file, malformed XML or content of another type all throw here
                        // and end as null, so callers cannot tell these cases apart.
                        return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
                    }
                });
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the configuration with a DataContractSerializer; false when the file cannot be written
        /// </summary>
        public static async Task<bool> SaveConfigDataContractAsync<T>(T configuration, string path)
        {
            try
            {
                await Task.Run(() =>
                {
                    // File.Create replaces any existing file as soon as writing starts.
                    using (FileStream stream = File.Create(path))
                    {
                        new DataContractSerializer(typeof(T)).WriteObject(stream, configuration);
                    }
                });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the async variants, a missing file or bad XML throws straight to the caller.
        /// </summary>
        public static T LoadConfig<T>(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void SaveConfig<T>(T configuration, string path)
        {
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, configuration);
            }
        }
    }
}
