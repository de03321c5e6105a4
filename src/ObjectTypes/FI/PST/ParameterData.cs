/*
 * Builds the type data of one parameter from an XML fragment: the constructor parses it and copies
 * the root element's name and dataCategory attributes into read-only properties, while callers may
 * set Format and IEC61850Name later.
 */
using System.Resources;
using System.Xml;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;

namespace DRAVEVIO.PCM.ObjectTypes.FI.PST
{
    /// <summary>
    /// Type data of one parameter, read from its commonSA:Parameter element of the application description.
    /// </summary>
    public class ParameterData : IParameterTypeData
    {
        public ParameterData(string cases, string parameterXml, ResourceManager resources, IPCMNavigatorStructureObject nso)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(parameterXml);
            // GetAttribute returns an empty string, not null, when the root lacks the attribute.
            NativeName = doc.DocumentElement.GetAttribute("name");
            Category = doc.DocumentElement.GetAttribute("dataCategory");
        }

        public string NativeName { get; private set; }
        public string Category { get; private set; }
        public string Format { get; set; }
        public string IEC61850Name { get; set; }
    }
}
