using System.IO;
using System.Text;
using System.Xml;

namespace QuasaTo
{
    /// <summary>Reads a program's .smw source file.</summary>
    class SimpleWindows
    {
        /// <summary>
        /// A .smw file is made of blocks, each from a line "[" to a line "]", with "key=value" lines
        /// inside. Each block becomes an element of /root named by its ObjTp value, with the
        /// block's other keys as attributes. Lines outside blocks and blocks without ObjTp are
        /// skipped.
        /// </summary>
        public XmlDocument ConvertSMWtoXML(string path)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("root");
            doc.AppendChild(root);
            XmlElement element = null;
            foreach (string raw in File.ReadLines(path, Encoding.GetEncoding(1252)))
            {
                string line = raw.Trim();
                if (line == "[")
                {
                    element = doc.CreateElement("block");
                    continue;
                }
                if (line == "]")
                {
                    string type = element?.GetAttribute("ObjTp");
                    if (!string.IsNullOrEmpty(type))
                    {
                        XmlElement typed = doc.CreateElement(XmlConvert.EncodeLocalName(type));
                        foreach (XmlAttribute attribute in element.Attributes)
                        {
                            if (attribute.Name != "ObjTp")
                                typed.SetAttribute(attribute.Name, attribute.Value);
                        }
                        root.AppendChild(typed);
                    }
                    element = null;
                    continue;
                }
                int idx = line.IndexOf('=');
                if (element == null || idx <= 0)
                    continue;
                element.SetAttribute(XmlConvert.EncodeLocalName(line.Substring(0, idx)), line.Substring(idx + 1));
            }
            return doc;
        }
    }
}
