using System.Collections.Generic;
using System.IO;
using System.Xml;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.SCL;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.SCL
{
    /// <summary>
    /// SCL type data of an IED of a connectivity package before 4.0.
    /// </summary>
    public class SCLTypeData_2 : ISCLTypeData
    {
        /// <summary>
        /// Makes a new temporary folder for the IED's SCL files and adds it to the folders to clean up.
        /// </summary>
        public SCLTypeData_2(IPCMNavigatorStructureObject nso, ref List<string> tempFolders, XmlDocument adDocument, XmlDocument typeDataDocument)
        {
            string folder = Path.Combine(Path.GetTempPath(), "SCL_" + nso.GuidValue.ToString("N") + "_" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            tempFolders.Add(folder);
        }
    }

    /// <summary>
    /// SCL type data of an IED of connectivity package 4.0 or later (SCL export).
    /// </summary>
    public class SCLTypeData_4 : SCLTypeData_2
    {
        public SCLTypeData_4(IPCMNavigatorStructureObject nso, ref List<string> tempFolders, XmlDocument adDocument, XmlDocument typeDataDocument)
            : base(nso, ref tempFolders, adDocument, typeDataDocument)
        {
        }
    }
}
