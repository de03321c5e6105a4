/*
 * Writes an indented XML layout file for an IED: the constructor resolves the parent IED of the
 * given object, and WriteACTLayout emits one FunctionInstance element per function-instance child,
 * with its caption and FunctionID.
 */
using System.Xml;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities
{
    /// <summary>
    /// Writes the ACT layout of an IED: one element for each of its function instances.
    /// </summary>
    public class ACTLayoutWriter
    {
        private readonly IPCMNavigatorStructureObject iedNso;

        public ACTLayoutWriter(IPCMNavigatorStructureObject nso)
        {
            iedNso = TigerObject.GetParentIEDNso(nso);
        }

        public void WriteACTLayout(string file)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Disposing the writer at the end of the using block flushes and closes the file.
            using (XmlWriter writer = XmlWriter.Create(file, settings))
            {
                writer.WriteStartElement("ACTLayout");
                writer.WriteAttributeString("IED", iedNso.Caption);
                foreach (IPCMNavigatorStructureObject fi in ConPackUtilities.GetChildNsos(iedNso, DataStructureObjectType.DATA_STRUCTURE_OBJECT_FUNCTION_INSTANCE))
                {
                    writer.WriteStartElement("FunctionInstance");
                    writer.WriteAttributeString("Caption", fi.Caption);
                    // Children without a FunctionID property get an empty attribute instead of a
                    // failed lookup; a present value is cast to string.
                    writer.WriteAttributeString("FunctionID", fi.Dso.HasProperty("FunctionID") ? (string)fi.Dso.GetPropertyValue("FunctionID") : "");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }
}
