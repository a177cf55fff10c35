/*
 * Wraps a DataContractSerializer for one type and, when writing a whole object, adds xmlns
 * declarations from a caller-supplied list to the root element. Reading and the separate write
 * steps pass straight through to the inner serializer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;

namespace Bundesliga.Infrastructure
{
    public class DataContractSerializerNamespace : XmlObjectSerializer
    {
        private readonly DataContractSerializer _serializer;
        private readonly List<string> _namespaces;

        public DataContractSerializerNamespace(Type type, List<string> namespaces)
        {
            _serializer = new DataContractSerializer(type);
            _namespaces = namespaces;
        }


        public override void WriteStartObject(XmlDictionaryWriter writer, object graph)
        {
            _serializer.WriteStartObject(writer, graph);
        }

        public override void WriteObjectContent(XmlDictionaryWriter writer, object graph)
        {
            _serializer.WriteObjectContent(writer, graph);
        }

        public override void WriteEndObject(XmlDictionaryWriter writer)
        {
            _serializer.WriteEndObject(writer);
        }

        /// <summary>
        /// Writes the root start tag, then one declaration per list entry with generated prefixes
        /// x1, x2, … in list order, then the content and end tag. The declarations must be written
        /// before any content, because attributes directly follow the start tag. For ["a", "b"] the
        /// root gets xmlns:x1="a" xmlns:x2="b", and a null list adds none.
        /// </summary>
        public override void WriteObject(XmlDictionaryWriter writer, object graph)
        {
            WriteStartObject(writer, graph);
            if (_namespaces != null)
            {
                for (int i = 0; i < _namespaces.Count; i++)
                {
                    writer.WriteAttributeString("xmlns", $"x{i + 1}", "", _namespaces[i]);
                }
            }
            WriteObjectContent(writer, graph);
            WriteEndObject(writer);
        }

        public override object ReadObject(XmlDictionaryReader reader, bool verifyObjectName)
        {
            return _serializer.ReadObject(reader, verifyObjectName);
        }

        public override bool IsStartObject(XmlDictionaryReader reader)
        {
            return _serializer.IsStartObject(reader);
        }
    }
}
