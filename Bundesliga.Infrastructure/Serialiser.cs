/*
 * Extension helpers that turn objects into XML text, files or streams and back, using three
 * formats. These are XmlSerializer text XML, DataContractSerializer XML in text or binary form,
 * and protobuf-net messages with or without a length prefix. File helpers open or create the file
 * and hand over to the stream or string helpers, and text round trips go through StringUtils in
 * UTF-8. A writer and reader must agree on format and type, so a file from
 * SerializeDataContractToFileBinary is read with DeserizalizeDataContractFromFileBinary. WriteItem
 * embeds objects as Item elements inside a document the caller is already writing.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Collections.Generic;
using ProtoBuf;

namespace Bundesliga.Infrastructure
{
    public static class Serialiser
    {
        /// <summary>
        /// Default attribute names that the three-argument WriteItem passes for the type name and
        /// the target.
        /// </summary>
        public const string TYPE = "type";
        public const string TARGET = "target";
        /// <summary>
        /// Uses obj's runtime type, so a null obj throws before anything is written. The XmlWriter
        /// is disposed before the buffer is read so that its pending output is flushed, and the
        /// bytes are then decoded as UTF-8.
        /// </summary>
        public static string Serialize(this object obj)
        {
            using (var memStream = new MemoryStream())
            {
               

                var textWriter = new StreamWriter(memStream);
                var settings = new XmlWriterSettings { Encoding = Encoding.UTF8, Indent = true };
                using (var xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    var serializer = new XmlSerializer(obj.GetType());
                    serializer.Serialize(xmlWriter, obj);
                }

                return Encoding.UTF8.GetString(memStream.ToArray());
            }
        }

        /// <summary>
        /// Appends obj's serialized form, root element included, at the writer's current position,
        /// so callers can nest it inside elements they have opened.
        /// </summary>
        public static void AddSerializedData(this XmlWriter writer, object obj)
        {
            var serializer = new XmlSerializer(obj.GetType());
            serializer.Serialize(writer, obj);
        }

        /// <summary>
        /// Wraps obj in an Item element, and a null obj writes nothing at all. The attribute names
        /// come from type and target. Both attributes are written only when those names and
        /// targetName are all non-empty, and the type attribute holds the assembly-qualified name
        /// of obj's runtime type. Example: WriteItem(w, item, "Home") gives &lt;Item type="{full
        /// name}, {assembly name}" target="Home"&gt; with the serialized item inside.
        /// </summary>
        public static void WriteItem<T>(this XmlWriter writer, T obj, string targetName, string type, string target)
        {
            if (obj == null)
                return;
            
            writer.WriteStartElement("Item");
            if (!string.IsNullOrEmpty(targetName) && !string.IsNullOrEmpty(type)
                && !string.IsNullOrEmpty(target))
            {
                writer.WriteAttributeString(type, obj.GetType().FullName +
                    ", " + obj.GetType().Assembly.FullName);
                writer.WriteAttributeString(target, targetName);
            }

            AddSerializedData(writer, obj);

            writer.WriteEndElement();
        }

        public static void WriteItem<T>(this XmlWriter writer, T obj, string target)
        {
            WriteItem(writer, obj, target, TYPE, TARGET);

        }

        /// <summary>
        /// Uses the static type T rather than the runtime type that Serialize(object) uses.
        /// </summary>
        public static void Serialize<T>(this Stream stream, T content)
        {
           var serializer = new XmlSerializer(typeof(T));
           serializer.Serialize(stream, content);
           
        }
        
          /// <summary>
          /// Creates or truncates the file, writes it through the Stream overload, then closes it.
          /// </summary>
          public static void Serialize<T>(this string fileName, T content)
        {
            using (var fs = new FileStream(fileName,
                                              FileMode.Create, FileAccess.Write))
            {
               Serialize(fs,content);
            }

        }

        /// <summary>
        /// Builds the serializer for TBase with obj's runtime type registered as an extra type. The
        /// root element is therefore that of TBase while the derived members still serialize. obj
        /// is expected to be a TBase or a subclass of it.
        /// </summary>
        public static string SerializeAsBaseClass<TBase>(this object obj) where TBase:class
        {
            using (var memStream = new MemoryStream())
            {
                var textWriter = new StreamWriter(memStream);

                var settings = new XmlWriterSettings {Encoding = Encoding.UTF8, Indent = true};
                using (var xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    var serializer = new XmlSerializer(typeof(TBase), new[] { obj.GetType() });
                    serializer.Serialize(xmlWriter, obj);
                }

                return Encoding.UTF8.GetString(memStream.ToArray());
            }
        }

        /// <summary>
        /// The file holds indented UTF-8 XML of obj's runtime type, and DeserizalizeFromFile reads
        /// it back given that same type.
        /// </summary>
        public static void SerializeToFile(this string fileName, Object obj)
        {
            var s = Serialize(obj);

            StringUtils.StringToFile(fileName, s);
        }


        public static object DeserizalizeFromFile(this string fileName, Type type)
        {
            return StringUtils.StringFromFile(fileName).Deserialize(type);
        }

        /// <summary>
        /// Produces binary XML in the DataContract form using obj's runtime type. The writer is
        /// disposed before ToArray so that its buffered bytes are already in the stream.
        /// </summary>
        public static byte[] SerializeDataContractBinary<T>(this T obj)
        {
            using (var ms = new MemoryStream())
            {
                using (var writer = XmlDictionaryWriter.CreateBinaryWriter(ms))
                {
                    var serializer = new DataContractSerializer(obj.GetType());
                    serializer.WriteObject(writer, obj);
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// fs is a Stream, so this call resolves to the Stream overload of Deserialize rather than
        /// the string one.
        /// </summary>
        public static T DeserializeFile<T>(this string fileName)
        {
            using (var fs = new FileStream(fileName,
                                      FileMode.Open, FileAccess.Read))
            {
               return Deserialize<T>(fs);
            }

        }

        /// <summary>
        /// The string is re-encoded as UTF-8 and read with DTD processing prohibited, so input
        /// carrying a DTD throws instead of being parsed.
        /// </summary>
        public static T Deserialize<T>(this string str)
        {
            var byteArray = Encoding.UTF8.GetBytes(str);
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream(byteArray))
            {
                var reader = new XmlTextReader(stream);
                reader.DtdProcessing = DtdProcessing.Prohibit;

                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Non-generic form of Deserialize&lt;T&gt;(string) for callers that only have a Type at
        /// run time; the caller casts the result.
        /// </summary>
        public static object Deserialize(this string str, Type type)
        {
            var byteArray = Encoding.UTF8.GetBytes(str);
            var serializer = new XmlSerializer(type);
            using (var stream = new MemoryStream(byteArray))
            {
                var reader = new XmlTextReader(stream);
                reader.DtdProcessing = DtdProcessing.Prohibit;

                return serializer.Deserialize(reader);
            }
        }

        public static T Deserialize<T>(this Stream stream)
        {
            var serializer = new XmlSerializer(typeof(T));

            return (T)serializer.Deserialize(stream);
        }

        public static T DeserizalizeFromFile<T>(this string fileName)
        {
            return StringUtils.StringFromFile(fileName).Deserialize<T>();
        }

        /// <summary>
        /// Writes indented UTF-8 DataContract XML using the static type T, so the file is read back
        /// with DeserizalizeDataContractFromFile&lt;T&gt; for the same T.
        /// </summary>
        public static void SerializeDataContractToFile<T>(this string fileName, T obj)
        {
            using (var fs = new FileStream(fileName,
                                       FileMode.Create, FileAccess.Write))
            {
                
                var settings =  new XmlWriterSettings {Encoding = Encoding.UTF8, Indent = true};
                using (var xmlWriter = XmlWriter.Create(fs, settings))
                {
                    var serializer = new DataContractSerializer(typeof(T));
                    serializer.WriteObject(xmlWriter, obj);
                }
            }

        }

        /// <summary>
        /// Like the two-argument overload, but writes through DataContractSerializerNamespace, so
        /// the root element also declares each entry of namespaces under the prefixes x1, x2, ….
        /// </summary>
        public static void SerializeDataContractToFile<T>(this string fileName, T obj, List<string> namespaces)
        {
            using (var fs = new FileStream(fileName,
                                       FileMode.Create, FileAccess.Write))
            {

                var settings = new XmlWriterSettings { Encoding = Encoding.UTF8, Indent = true };
                using (var xmlWriter = XmlWriter.Create(fs, settings))
                {
                    var serializer = new DataContractSerializerNamespace(typeof(T), namespaces);
                    serializer.WriteObject(xmlWriter, obj);
                }
            }

        }

        public static T DeserizalizeDataContractFromFile<T>(this string fileName)
        {
            using (var fs = new FileStream(fileName,
                                      FileMode.Open, FileAccess.Read))
            {
                using (var reader = XmlReader.Create(fs))
                {
                    var serializer = new DataContractSerializer(typeof(T));

                    return (T)serializer.ReadObject(reader);
                }
            }

        }


        public static void SerializeDataContractBinary<T>(this T obj, Stream destination)
        {
            var serializer = new DataContractSerializer(obj.GetType());
            using (var writer = XmlDictionaryWriter.CreateBinaryWriter(destination))
            {
                serializer.WriteObject(writer, obj);
            }
        }

        /// <summary>
        /// Max quotas lift the binary reader's default limits on depth, string length and array
        /// size, so large graphs are not rejected.
        /// </summary>
        public static T DeserializeDataContractBinary<T>(this Stream source)
        {
            var serializer = new DataContractSerializer(typeof(T));

            using (var reader = XmlDictionaryReader.CreateBinaryReader(source, XmlDictionaryReaderQuotas.Max))
            {
                return (T)serializer.ReadObject(reader);
            }
        }


        public static void SerializeDataContractToFileBinary(this string fileName, object obj)
        {
            using (var fs = new FileStream(fileName,
                                       FileMode.Create, FileAccess.ReadWrite))
            {

                obj.SerializeDataContractBinary(fs);

            }

        }

        public static T DeserizalizeDataContractFromFileBinary<T>(this string fileName)
        {
            using (var fs = new FileStream(fileName,
                                      FileMode.Open))
            {

                return fs.DeserializeDataContractBinary<T>();


            }

        }

        /// <summary>
        /// The length prefix lets several messages share one stream. They are read back one at a
        /// time with the prefixed DeserializeDataContractProtoBuf using the same PrefixStyle.
        /// </summary>
        public static void SerializeDataContractProtoBuf<T>(this T obj, Stream destination, PrefixStyle prefixStyle)
        {
            ProtoBuf.Serializer.SerializeWithLengthPrefix(destination, obj, prefixStyle);
        }
        
        public static void SerializeDataContractProtoBuf<T>(this T obj, Stream destination)
        {
            ProtoBuf.Serializer.Serialize(destination, obj);
        }

        public static void SerializeDataContractToFileProtoBuf<T>(this string fileName, T obj)
        {
            using (var fs = new FileStream(fileName,
                                       FileMode.Create, FileAccess.Write))
            {

                obj.SerializeDataContractProtoBuf(fs);
                
            }

        }

        /// <summary>
        /// Reads an unprefixed message and treats everything up to the end of the stream as that
        /// one message. It therefore pairs with the unprefixed writer and the protobuf file
        /// helpers.
        /// </summary>
        public static T DeserializeDataContractProtoBuf<T>(this Stream source)
        {
            return ProtoBuf.Serializer.Deserialize<T>(source);
        }

        public static T DeserializeDataContractProtoBuf<T>(this Stream source, PrefixStyle prefixStyle)
        {
            return ProtoBuf.Serializer.DeserializeWithLengthPrefix<T>(source, prefixStyle);
        }

        public static T DeserizalizeDataContractFromFileProtoBuf<T>(this string fileName)
        {
            using (var fs = new FileStream(fileName,
                                      FileMode.Open, FileAccess.Read))
            {
                return fs.DeserializeDataContractProtoBuf<T>();
            }

        }
    }
}
