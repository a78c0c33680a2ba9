/*
 * Turns objects into XML strings and back with XmlSerializer. Serialize writes a compact fragment:
 * no XML declaration, no indentation and no added newlines. Deserialize reads the whole string as
 * one document of type T and casts the result; malformed input makes XmlSerializer throw
 * InvalidOperationException.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace MileNor.Core.Helpers
{
    public static class XMLHelper
    {
        public static T Deserialize<T>(string input) where T : class
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));

            using (StringReader sr = new StringReader(input))
            {
                return (T)ser.Deserialize(sr);
            }
        }

        public static string Serialize<T>(T value) where T : class
        {
            // An empty qualified name as the only entry stops the serializer from adding its
            // default xsi and xsd namespace declarations to the root element.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces([XmlQualifiedName.Empty]);
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = false,
                NewLineOnAttributes = false,
                NewLineHandling = NewLineHandling.None,
                OmitXmlDeclaration = true
            };

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

            using (StringWriter textWriter = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    xmlSerializer.Serialize(xmlWriter, value, ns);
                    return textWriter.ToString();
                }
            }
        }
    }
}
