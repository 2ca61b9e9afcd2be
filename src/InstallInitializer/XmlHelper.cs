using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Threading.Tasks;

namespace Ixtelin.Evnelia.InstallPackage
{
    /// <summary>
    ///  Xml helper class.
    /// </summary>
    public static class XmlHelper
    {
        #region Serialize method

        /// <summary>
        /// Serialize the object to a string.
        /// </summary>
        /// <param name="objectToSerialize">The serialized object.</param>
        /// <returns>The serialized string.</returns>
        public static string Serialize(Object objectToSerialize)
        {
            using (StringWriter writer = new StringWriter())
            {
                // set namespace.
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops xmlns:xsi and xmlns:xsd
                // from being written on the root.
                ns.Add(string.Empty, string.Empty);

                // Uses the runtime type, so a derived object keeps its own members and root name.
                // A null argument throws here.
                XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());

                serializer.Serialize(writer, objectToSerialize, ns);

                // StringWriter reports UTF-16, so the XML declaration in this string names utf-16.
                return writer.ToString();
            }
            
        }

        /// <summary>
        /// Serialize the object to a string.
        /// </summary>
        /// <param name="objectToSerialize">The serialized object</param>
        /// <returns>The serialized string.</returns>
        public async static Task<string> SerializeAsync(Object objectToSerialize)
        {
            // Only moves the synchronous call onto a task from Task.Factory. The serializer does
            // no asynchronous I/O.
            return await Task<string>.Factory.StartNew(() => Serialize(objectToSerialize));
        }

        /// <summary>
        /// Serialize the object to a file.
        /// </summary>
        /// <param name="filePath">The serialized file path.</param>
        /// <param name="objectToSerialize">The serialized object.</param>
        public static void Serialize(string filePath, Object objectToSerialize)
        {
            using (FileStream fs = File.Open(filePath, FileMode.Create, FileAccess.Write))
            {
                // FileMode.Create truncates an existing file first, so an exception during
                // serialization leaves it empty or partial. Disposing the XmlTextWriter also
                // closes fs.
                Serialize(fs, objectToSerialize);
            }
        }

        /// <summary>
        /// Serialize the object to a file.
        /// </summary>
        /// <param name="filePath">The serialized file path.</param>
        /// <param name="objectToSerialize">The serialized object.</param>
        /// <returns>Async task.</returns>
        public async static Task SerializeAsync(string filePath, Object objectToSerialize)
        {
            await Task.Factory.StartNew(() => Serialize(filePath, objectToSerialize));
        }

        /// <summary>
        /// Serialize the object to a stream.
        /// </summary>
        /// <param name="stream">The file stream.</param>
        /// <param name="objectToSerialize">The serialized object.</param>
        public static void Serialize(Stream stream, Object objectToSerialize)
        {
            //指定XmlTextWriter 类的新实例应使用指定的Encoding 写入到指定的流。
            using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8))
            {
                // set indentation. 
                writer.Indentation = 2;

                // allow newlines.
                writer.Formatting = Formatting.Indented;

                // modify namespace settings so that attributes xmlns:xsi and xmlns:xsd are not written
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add(string.Empty, string.Empty);

                // Inform the serializer of the object to serialize
                XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());

                // Serializes the object to the file
                serializer.Serialize(writer, objectToSerialize, ns);
            }

        }

        /// <summary>
        /// Serialize the object to a stream.
        /// </summary>
        /// <param name="stream">The file stream.</param>
        /// <param name="objectToSerialize">The serialized object.</param>
        /// <returns>Async task.</returns>
        public async static Task SerializeAsync(Stream stream, Object objectToSerialize)
        {
            // The writer closes the stream when disposed, so the caller cannot use it after this
            // task finishes.
            await Task.Factory.StartNew(() => Serialize(stream, objectToSerialize));
        }

        #endregion

        #region Deserialize method
        /// <summary>
        /// Deserializes a string to an object
        /// </summary>
        /// <typeparam name="T">The deserialized object type.</typeparam>
        /// <param name="xmlString">The string contains deserialized content.</param>
        /// <returns>Deserialized object.</returns>
        public static T Deserialize<T>(string xmlString)
        {
            using (StringReader reader = new StringReader(xmlString))
            {
                // Deserialize to the object
                XmlSerializer serializer = new XmlSerializer(typeof(T));

                // Throws InvalidOperationException when the XML is malformed or its root element
                // does not match T.
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Deserializes a string to an object
        /// </summary>
        /// <typeparam name="T">The deserialized object type.</typeparam>
        /// <param name="xmlString">The string contains deserialized content.</param>
        /// <returns>Deserialized object.</returns>
        public async static Task<T> DeserializeAsync<T>(string xmlString)
        {
            return await Task<T>.Factory.StartNew(() => Deserialize<T>(xmlString));
        }

        /// <summary>
        /// Deserialize the file to an object
        /// </summary>
        /// <typeparam name="T">The deserialized object type.</typeparam>
        /// <param name="stream">File stream.</param>
        /// <returns>Deserialized object.</returns>
        public static T Deserialize<T>(Stream stream)
        {
            // Reading starts at the stream's current position. Disposing the reader also closes
            // the stream.
            using (var reader = new StreamReader(stream))
            {
                // StreamReader honours a byte-order mark, so UTF-8 or UTF-16 files with one decode
                // correctly. Without one, UTF-8 is assumed.
                string xmlString = reader.ReadToEnd();

                return Deserialize<T>(xmlString);
            }
        }

        /// <summary>
        /// Deserialize the file to an object
        /// </summary>
        /// <typeparam name="T">The deserialized object type.</typeparam>
        /// <param name="stream">File stream.</param>
        /// <returns>Deserialized object.</returns>
        public async static Task<T> DeserializeAsync<T>(Stream stream)
        {
            // Only the read is asynchronous. Parsing runs synchronously after it.
            using (var reader = new StreamReader(stream))
            {
                string xmlString = await reader.ReadToEndAsync();

                return Deserialize<T>(xmlString);
            }
        }

        /// <summary>
        /// Deserialize the file to an object
        /// </summary>
        /// <typeparam name="T">The deserialized object type.</typeparam>
        /// <param name="filePath">The deserialized file path.</param>
        /// <returns>Deserialized object.</returns>
        public static T DeserializeFromFile<T>(string filePath)
        {
            // FileShare.Read lets other readers open the file at the same time, but attempts to
            // open it for writing fail while it is open.
            using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Deserialize<T>(fs);
            }

        }

        /// <summary>
        /// Deserialize the file to an object
        /// </summary>
        /// <typeparam name="T">The deserialized object type.</typeparam>
        /// <param name="filePath">The deserialized file path.</param>
        /// <returns>Deserialized object.</returns>
        public async static Task<T> DeserializeFromFileAsync<T>(string filePath)
        {
            return await Task<T>.Factory.StartNew(() => DeserializeFromFile<T>(filePath));
        }

        #endregion
    }
}
