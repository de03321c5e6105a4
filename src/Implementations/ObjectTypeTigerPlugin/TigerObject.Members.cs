/*
 * Holds a TigerObject's state: the kernel, the cached application description documents and type
 * data documents, the temporary SCL folders and the parameter cache. GetSCLTypeData finds the AD
 * file through ConPackUtilities, loads it and its sibling type data file once per nso GUID, and
 * then chooses the type data version by the major connectivity package version. A configuration
 * resync empties the parameter cache, and Dispose removes the temporary SCL dispatcher files.
 * GetParentIEDNso is shared with ConPackUtilities and OrderNumber, which use it to reach the IED's
 * properties and object type name from any node below it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.SCL;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Plugin;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities;
using DRAVEVIO.FI.FaultRecordTool;

namespace DRAVEVIO.PCM.ObjectTypes.FI
{
    /// <summary>
    /// The state of the object type, its identity and the verbs of its IEDs.
    /// </summary>
    public partial class TigerObject
    {
        /// <summary>
        /// ConPackUtilities.GetDescriptionFileDirectory appends this folder to the install root
        /// that lies two folders above the plug-in assembly.
        /// </summary>
        public const string APPLICATION_DESIGNS_PATH = "Application Designs";
        public const string AD_RES_PATH = "ADResources";
        /// <summary>
        /// Used only when the IED has no NumberOfSettingGroups property or its value is null.
        /// </summary>
        private const int DEFAULT_NUMBER_OF_SETTING_GROUPS = 6; // the 615 series' count

        private readonly IPCMKernel kernel;
        private faultForm1 fault;
        private readonly string connpackVersion = "4.0";

        // function parameters read from the AD, by IED and function GUID
        private readonly Dictionary<Guid, Dictionary<string, List<IParameterTypeData>>> collectedParameters = new Dictionary<Guid, Dictionary<string, List<IParameterTypeData>>>();
        /// <summary>
        /// The key is the GUID of whichever nso was passed to GetSCLTypeData, not necessarily the
        /// IED's. Calls made with different nodes of one IED therefore cache separate copies.
        /// </summary>
        internal Dictionary<Guid, XmlDocument> ad_documents = new Dictionary<Guid, XmlDocument>();
        /// <summary>
        /// Uses the same keys as ad_documents; each entry is the _TypeData.xml file found next to
        /// that key's AD file.
        /// </summary>
        internal Dictionary<Guid, XmlDocument> ad_type_data_documents = new Dictionary<Guid, XmlDocument>();
        /// <summary>
        /// The SCLTypeData_2 constructor appends each temporary folder it creates to the list it
        /// receives by ref.
        /// </summary>
        internal List<string> l_SclDispTempFolders = new List<string>();

        // timing counters of the AD reading
        private long fileReadTime;
        private long parameterReaderReading;
        private long parameterTypeDataReading;
        private long parameterLooperCount;
        private long parameterInnerLooperCount;

        public TigerObject(IPCMKernel kernel)
        {
            this.kernel = kernel;
        }

        public string Name
        {
            // When this object serves as an IED's object type, this name is the file prefix of
            // <Name>_AD.xml and <Name>_TypeData.xml.
            get { return PropertyDescriptors.Name; }
        }

        public DataStructureObjectType Type
        {
            // GetParentIEDNso compares against this value, so an nso whose object type is this
            // class counts as an IED.
            get { return DataStructureObjectType.IED; }
        }

        /// <summary>
        /// The verbs of an IED's menu.
        /// </summary>
        public PCMVerbCollection GetVerbs(IPCMNavigatorStructureObject nso)
        {
            // A new collection is built on each call from resource strings only, so it does not
            // depend on Dispose or on any cache.
            PCMVerbCollection verbs = new PCMVerbCollection();
            verbs.Add(new PCMVerb(resourceManager.GetString("faultRecords"), faultVerb_Click));
            verbs.Add(new PCMVerb(resourceManager.GetString("saveACTLayout"), act_layout_save_Click));
            return verbs;
        }

        /// <summary>
        /// The IED itself, or the IED that the nso lies under.
        /// </summary>
        public static IPCMNavigatorStructureObject GetParentIEDNso(IPCMNavigatorStructureObject nso)
        {
            if (nso.PCMObjectType.Type == DataStructureObjectType.IED)
                return nso;
            // Walks up through Parent links and returns null when no ancestor is an IED, as for
            // the project root.
            return ConPackUtilities.GetParentNso(nso, DataStructureObjectType.IED);
        }

        private static bool IsIPAddress(string nativeName)
        {
            // This is a case-insensitive substring test: "Port1IPAddress" and "ipaddress" both
            // match, and null gives false.
            return nativeName != null && nativeName.IndexOf("IPAddress", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private int GetNumberOfSettingGroups(IPCMNavigatorStructureObject nso)
        {
            // int.Parse throws FormatException if the stored value's text is not an integer.
            return int.Parse(ConPackUtilities.GetIEDProperty(nso, "NumberOfSettingGroups", DEFAULT_NUMBER_OF_SETTING_GROUPS.ToString()));
        }

        /// <summary>
        /// The configuration data were resynchronized: read the function parameters again when next asked.
        /// </summary>
        private void cds_CDSResyncControlsEvent(object sender, EventArgs e)
        {
            // Emptying the dictionary, rather than replacing it, keeps the readonly field. The
            // next parameter request reads the AD again.
            collectedParameters.Clear();
        }

        #region ISCLTypeDataBroker Members

        public ISCLTypeData GetSCLTypeData(IPCMNavigatorStructureObject nso)
        {
            // These fields are internal and writable, so they may have been set to null; the
            // method recreates them before use.
            if (ad_documents == null)
                ad_documents = new Dictionary<Guid, XmlDocument>();
            if (ad_type_data_documents == null)
                ad_type_data_documents = new Dictionary<Guid, XmlDocument>();

            string adFilePath = ConPackUtilities.GetADFilePath(nso);
            // A null path means the nso has no IED or the IED has no ConPackRevision. In that case
            // nothing is loaded, and the IED lookup at 213 is never reached without an IED.
            if (adFilePath == null)
                return null;
            // A document is loaded only when its key is missing or holds null. If LoadDocument
            // throws, no entry is stored and the next call tries again.
            if (!ad_documents.ContainsKey(nso.GuidValue) || ad_documents[nso.GuidValue] == null)
                ad_documents[nso.GuidValue] = LoadDocument(adFilePath);
            if (!ad_type_data_documents.ContainsKey(nso.GuidValue) || ad_type_data_documents[nso.GuidValue] == null)
                ad_type_data_documents[nso.GuidValue] = LoadDocument(Path.Combine(Path.GetDirectoryName(adFilePath), GetParentIEDNso(nso).PCMObjectType.Name + "_TypeData.xml"));

            // The major version is the text before the first dot: "3.0" gives 3 (V2), and "4.0" or
            // "10.1" give V4. A non-numeric major part makes int.Parse throw.
            if (int.Parse(ConPackUtilities.GetOrderCodeVersionInfo(nso).ConPack_Version.Split('.')[0]) >= 4)
                return GetV4SCLTypeData(nso);
            return GetV2SCLTypeData(nso);
        }

        private static XmlDocument LoadDocument(string path)
        {
            XmlDocument document = new XmlDocument();
            // Without a resolver, DTDs and external entities that the XML refers to are not
            // fetched.
            document.XmlResolver = null;
            // Load throws for a missing file or malformed XML. Either way the exception reaches
            // GetSCLTypeData's caller.
            document.Load(path);
            return document;
        }

        #endregion

        public void Dispose()
        {
            DeleteSCLDispatcherTempFiles();
        }
    }
}
