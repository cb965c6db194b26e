/*
 * Serializes an object to XML text with no XML declaration and no namespace attributes, the exact
 * form the tests compare against.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace UIDAILib
{
    public class XMLUtils
    {
        public string Serialize(Type type, object obj)
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps XmlSerializer from adding its
            // xsi and xsd declarations.
            namespaces.Add("", "");
            using (StringWriter writer = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(writer, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    new XmlSerializer(type).Serialize(xmlWriter, obj, namespaces);
                }
                // The XmlWriter is disposed first, which flushes it into the StringWriter before
                // the text is read.
                return writer.ToString();
            }
        }
    }
}
