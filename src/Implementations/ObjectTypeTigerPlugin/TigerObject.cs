/*
 * Part of the IED object type: verb handlers that save an ACT layout file or open a fault record
 * window, a factory for parameter dispatchers, and a reader that builds parameter type data for a
 * function from its application description XML. The reader first resolves the function ID from
 * the function's properties, remapping a few fixed IDs. It then checks a per-IED cache in
 * `collectedParameters`. On a miss it scans the XML with a file-based resource manager chosen by
 * language and standard, collects the parameters under each `commonSA:Node` guid, and caches them
 * for the IED. Timing and loop counters are added to fields that persist across calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.FI.FaultRecordTool;

namespace DRAVEVIO.PCM.ObjectTypes.FI
{
    /// <summary>
    /// Implementation object for IEDs
    /// </summary>
    public partial class TigerObject : GlobalizedObject,
                                        DRAVEVIO.PCM.ObjectTypes.FI.Tiger.IPropertyDescriptorBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.IPCMObjectType_v3,
                                        DRAVEVIO.PCM.PCMInterfaces.IPCMObjectType_v2,
                                        DRAVEVIO.PCM.PCMInterfaces.IPCMObjectType,
                                        DRAVEVIO.PCM.PCMInterfaces.IPCMStructureHooks,
                                        System.IDisposable,
                                        DRAVEVIO.PCM.PCMInterfaces.Tools.PST.IPCMParameterDispatcherBrokerWithIedNso,
                                        DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IPCMParameterTypeDataBroker, 
                                        DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IPCMParameterTypeDataInterfaceVersionBroker, 
                                        DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces.IPCMSignalMonitoringDispatcherBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces.IPCMDRDispatcherBroker,
                                        DRAVEVIO.PCM.PCMConfigurationWizard.IPCMConfigurationWizardBroker,
                                        DRAVEVIO.PCM.ObjectTypes.IPCMParameterForCommunicationBroker,
                                        DRAVEVIO.PCM.ObjectTypes.IPCMLanguageMappingBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.Tools.PST.IPCMParameterDispatcherInterfaceVersionBroker,
                                        DRAVEVIO.PCM.Tools.ACTInterfaces.IPCMACTDispatcherBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS.IPCMCDSDispatcherBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS.IPCMCDSTypeDataBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.Communication.IPCMCommunicationMode_v2,
                                        DRAVEVIO.PCM.Tools.LCT.ILCTDispatcherBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.ICMTBrokers,
                                        DRAVEVIO.PCM.PCMInterfaces.Connectivity.ISCLDispatcherBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.Connectivity.ISCLTypeDataBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.Tools.CRW.IPCMTransactionDispatcherBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.IIEDUMDispatcherBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.IPCMProjectHooks,
                                        DRAVEVIO.PCM.Tools.ICMInterfaces.ICMBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.Tools.IPCMDocumentViewer,
                                        DRAVEVIO.PCM.ObjectTypes.IPCMGetLanguageMappedParameterDataBroker,
                                        DRAVEVIO.PCM.ObjectTypes.IPCMMenuForCommunicationBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.IPCMLocalization_v3,
                                        DRAVEVIO.PCM.PCMInterfaces.IPCMLocalization_v2,
                                        DRAVEVIO.PCM.PCMInterfaces.IPCMLocalization,
                                        DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces.SMTCapability.IPCMSMTCapabilityBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling.IPCMPaDSMemoryHandling,
                                        DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces.IPCMEventListDispatcherBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.Tools.GDEInterfaces.GDECapability.IPCMGDECapabilityBroker,
                                        DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling.IPCMCDSMemoryHandling

    {
        #region manual tests
        // Saves the ACT layout of the selected IED to a file the user picks, suggesting a name
        // derived from the order code configuration. Any exception is shown to the user in a
        // message box rather than thrown.
        private void act_layout_save_Click(object sender, DRAVEVIO.PCM.PCMInterfaces.PCMVerbEventArgs e)
        {
            try
            {
                IPCMConfigurationDataServer cds = ((IPCMConfigurationDataServer)e.Nso.Kernel.GetServiceTool("ConfigurationDataServer"));

                // The shared `OrderNumber` is built once and reused by later calls. Its init steps
                // run in this order before `Set` loads this IED's "OrderCode" property. If it
                // already exists, the order code it holds is reused as is.
                if (ConPackUtilities.OrderNumber == null)
                {
                    ConPackUtilities.OrderNumber = new OrderNumber();
                    ConPackUtilities.OrderNumber.Init_ProductTypes(e.Nso);
                    ConPackUtilities.OrderNumber.Xml_LoadProductTypeCodesDoc(e.Nso);
                    ConPackUtilities.OrderNumber.Xml_ReadOrderCode_Versions();
                    ConPackUtilities.OrderNumber.InitOptions(e.Nso);
                    ConPackUtilities.OrderNumber.Set(e.Nso.Dso.GetPropertyValue("OrderCode").ToString());
                }


                OptionSetConfiguration configStem = ConPackUtilities.OrderNumber.GetConfiguration_of_OrderCode(e.Nso, ConPackUtilities.OrderNumber.Get());
                // The suggested path is description directory, then ConPack version, then layout
                // file name plus "_saved.xml". For example, a `LayoutFile` of "Layout" gives
                // "<dir>\<version>\Layout_saved.xml".
                string df = Path.Combine(Path.Combine(ConPackUtilities.GetDescriptionFileDirectory(e.Nso), ConPackUtilities.GetOrderCodeVersionInfo(e.Nso).ConPack_Version), configStem.LayoutFile) + "_saved.xml";

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = "Save ACT layout file";
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(df);
                // An existing saved file is preselected. Otherwise the dialog opens in that
                // directory with no file name.
                if (File.Exists(df)) saveFileDialog.FileName = df; else saveFileDialog.FilterIndex = 0;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities.ACTLayoutWriter w = new DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities.ACTLayoutWriter(e.Nso);
                    w.WriteACTLayout(saveFileDialog.FileName);
                    w = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        // Opens the fault record form for the IED without blocking. Its design and language
        // folders are resolved relative to the install location.
        private void faultVerb_Click(object sender, DRAVEVIO.PCM.PCMInterfaces.PCMVerbEventArgs e)
        {
            string pcmDir = string.Empty;
            string pcmOCVspecificDir = string.Empty;
            string languagePath = string.Empty;
            OrderCodeVersionInfo ocvInfo = ConPackUtilities.GetOrderCodeVersionInfo(e.Nso);
            pcmDir = Path.GetDirectoryName(this.GetType().Assembly.Location);
            // Goes two levels above the assembly's folder. For example, an assembly in C:\A\B\C
            // gives C:\A.
            pcmDir = Directory.GetParent(pcmDir).Parent.FullName;
            pcmOCVspecificDir = Path.Combine(Path.Combine(pcmDir, APPLICATION_DESIGNS_PATH), ocvInfo.ConPack_Version);
            // The language folder is "Language Support\<language>\<standard>" under the
            // version-specific design folder. If that folder does not exist, EN\IEC is used
            // instead.
            languagePath = Path.Combine(Path.Combine(Path.Combine(pcmOCVspecificDir, @"Language Support\"), ConPackUtilities.GetLanguage(e.Nso)), ConPackUtilities.GetStandard(e.Nso));
            if (!Directory.Exists(languagePath))
            {
                languagePath = Path.Combine(pcmOCVspecificDir, @"Language Support\EN\IEC\");
            }
            // The form is kept in the `fault` field and opened modeless, so this method returns at
            // once. A second click replaces the field while the earlier form stays open.
            fault = new faultForm1(e.Nso, pcmOCVspecificDir, languagePath);
            fault.FormClosed += new FormClosedEventHandler(fault_FormClosed);
            fault.Show();
        }

        // Detaches the handler and disposes the closed form, then clears the field.
        private void fault_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (fault != null)
            {
                fault.FormClosed -= fault_FormClosed;
                fault.Dispose();
            }
            fault = null;
        }
        #endregion

        #region IPCMParameterDispatcherBrokerWithIedNso Members

        // Returns a new dispatcher for each call. Nothing is shared between the returned
        // instances.
        public IPCMParameterDispatcher GetParameterDispatcher(IPCMNavigatorStructureObject nso)
        {
            return new ParameterDispatcher.ParameterDispatcher(nso);
        }
        #endregion

        /// <summary>
        /// Gets the parameters from an IED.
        /// </summary>
        /// <param name="nso">PCMNavigatorstructure object</param>
        /// <returns>Array of parameter data</returns>
        public IParameterTypeData[] GetParametersUsingGuid(IPCMNavigatorStructureObject nso)
        {
            XmlTextReader x = null;
            System.Resources.ResourceManager r = null;
            string functionID = "";
            string functionRev = "";
            string guid = "";
            string rootFuncname = "";
            string output = "";
            string functionUniqueName = "";
            Guid iedNsoGuid;
            bool functionIDReplaced = false;
            bool functionIDCurrent = false;
            // Used when the IED has no "ConPackRevision" property. It decides whether the final ID
            // remapping below applies.
            int conpackver = 3;
            long elapsedTicks;
            // The cache key is the guid of the IED that owns this object, so all functions of one
            // IED share one cache entry.
            IPCMNavigatorStructureObject iedNso = GetParentIEDNso(nso);
            iedNsoGuid = iedNso.GuidValue;

            // Only function instances and function templates have parameters here. Any other
            // object type returns null.
            if (nso.PCMObjectType.Type == DataStructureObjectType.DATA_STRUCTURE_OBJECT_FUNCTION_INSTANCE || nso.PCMObjectType.Type == DataStructureObjectType.DATA_STRUCTURE_OBJECT_FUNCTION_TEMPLATE)
            {
                try
                {
                    if (nso.Dso.HasProperty("FunctionID")) functionID = (string)nso.Dso.GetPropertyValue("FunctionID");
                    if (nso.Dso.HasProperty("FunctionRevision")) functionRev = (string)nso.Dso.GetPropertyValue("FunctionRevision");
                    // Only the major part of the revision is kept. For example, "4.2.1" gives 4. A
                    // non-numeric value throws and is handled by the outer catch.
                    if (iedNso.Dso.HasProperty("ConPackRevision")) conpackver = int.Parse(iedNso.Dso.GetPropertyValue("ConPackRevision").ToString().Split('.')[0]);
                    try
                    {
                        DateTime readingStartTime = DateTime.Now;
                        // Only IDs containing a hyphen are checked. Each of three fixed IDs is
                        // mapped to its paired ID and sets `functionIDReplaced`. A paired ID given
                        // directly sets `functionIDCurrent` instead. Both forms then look up the
                        // same key, but the flags select different parameter filters further down.
                        if (functionID.Contains("-"))
                        {
                            if (string.Compare(functionID, "fcd50ad1-0a9a-45da-b1fb-d5cb8e45c77b", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                functionID = "fcd50ad1-0a9a-45da-b1fb-d5cb8e45c77a";
                                functionIDReplaced = true;
                            }
                            else if (string.Compare(functionID, "fcd50ad1-0a9a-45da-b1fb-d5cb8e45c77a", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                functionIDCurrent = true;
                            }
                            else if (string.Compare(functionID, "c7ee2203-c65b-48e1-af21-051aa98faa5b", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                functionID = "c7ee2203-c65b-48e1-af21-051aa98faa5c";
                                functionIDReplaced = true;
                            }
                            else if (string.Compare(functionID, "c7ee2203-c65b-48e1-af21-051aa98faa5c", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                functionIDCurrent = true;
                            }
                            else if (string.Compare(functionID, "d5463fda-20ce-41b2-8709-d64ef1dcff2b", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                functionID = "d5463fda-20ce-41b2-8709-d64ef1dcff26";
                                functionIDReplaced = true;
                            }
                            else if (string.Compare(functionID, "d5463fda-20ce-41b2-8709-d64ef1dcff26", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                functionIDCurrent = true;
                            }
                            else if (conpackver<3 && string.Compare(functionID, "0a60e4a7-17be-4af0-aec9-66fb493a06c6", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                // For ConPack major revisions below 3, this one ID is mapped to
                                // another without setting either flag, so its parameters are not
                                // filtered.
                                functionID = "d487d9ed-aff5-4305-9986-59066d538113";
                            }
                        }
                        // Adds the time spent on ID resolution to the running `fileReadTime`
                        // total.
                        elapsedTicks = DateTime.Now.Ticks;
                        elapsedTicks -= readingStartTime.Ticks;
                        fileReadTime += elapsedTicks;
                    }
                    catch { }
                    // A cached list is returned only for unflagged IDs. For a flagged ID, the
                    // stored list under the shared key may have been built with the other filter
                    // ("Ind" or "SPCSO"). So the IED's whole cache is cleared, as it is on a miss,
                    // and the file is read again.
                    if (collectedParameters.ContainsKey(iedNsoGuid))
                    {
                        if (collectedParameters[iedNsoGuid].ContainsKey(functionID) && !(functionIDReplaced || functionIDCurrent))
                        {
                            return collectedParameters[iedNsoGuid][functionID].ToArray();
                        }
                        else
                            collectedParameters[iedNsoGuid].Clear();
                    }
                }
                catch
                {
                    // Failures while reading the properties are logged as an error, and execution
                    // continues with whatever ID was read so far.
                    new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(resourceManager.GetString("invalidProperties"), DRAVEVIO.PCM.Utility.Logging.Category.ERROR);
                }
                // Without a function ID there is no key to return, so the file is not read.
                if (string.IsNullOrEmpty(functionID))
                    return null;

                string path = ConPackUtilities.GetADFilePath(nso);
                string localizedResourcePath = "";
                OrderCodeVersionInfo ocvInfo = ConPackUtilities.GetOrderCodeVersionInfo(nso);
                // If no order code version info is found, the path stays empty, so the existence
                // check below fails and a warning is logged.
                if (ocvInfo != null)
                    localizedResourcePath = Path.Combine(Path.Combine(Path.Combine(ConPackUtilities.GetDescriptionFileDirectory(nso), ocvInfo.ConPack_Version), "Language Support"), ConPackUtilities.GetLanguage(nso));
                
                if (!Directory.Exists(localizedResourcePath))
                {
                    new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(resourceManager.GetString("languageNotSupported") + ": " + ConPackUtilities.GetLanguage(nso) + ". " + resourceManager.GetString("defaulting"), DRAVEVIO.PCM.Utility.Logging.Category.WARNING, "", nso.Caption);
                    // Falls back to the English folder of the same ConPack version. With no
                    // version info, the path remains empty.
                    if (ocvInfo != null)
                        localizedResourcePath = Path.Combine(Path.Combine(Path.Combine(ConPackUtilities.GetDescriptionFileDirectory(nso), ocvInfo.ConPack_Version), "Language Support"), "EN");
                }

                // The standard is the next folder level. For example, "...\Language Support\DE"
                // plus "IEC" gives "...\Language Support\DE\IEC".
                localizedResourcePath = Path.Combine(localizedResourcePath, ConPackUtilities.GetStandard(nso));
                if (!Directory.Exists(localizedResourcePath))
                {
                    new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(resourceManager.GetString("standardNotSupported") + ": " + ConPackUtilities.GetStandard(nso) + ". " + resourceManager.GetString("defaulting"), DRAVEVIO.PCM.Utility.Logging.Category.WARNING, "", nso.Caption);
                    // Replaces only the last folder with "IEC". For example, a missing
                    // "...\DE\ANSI" becomes "...\DE\IEC". This fallback path is not checked again.
                    localizedResourcePath = Path.Combine(Directory.GetParent(localizedResourcePath).FullName, "IEC");
                }
                
                // Both the description XML and the "<AD_RES_PATH>.resources" file must exist.
                // Otherwise an invalid path error is logged and null is returned.
                if (File.Exists(path) && File.Exists(Path.Combine(localizedResourcePath, AD_RES_PATH + ".resources")))
                {
                    try
                    {
                        x = new XmlTextReader(path);
                        // With no resolver, the reader does not fetch external DTDs or entities
                        // referenced by the file.
                        x.XmlResolver = null;
                    }
                    catch (Exception ex)
                    {
                        new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(resourceManager.GetString("invalidXMLFile") + ex.Message, DRAVEVIO.PCM.Utility.Logging.Category.ERROR);
                        return null;
                    }

                    try
                    {
                        // Resource lookups use the neutral "<AD_RES_PATH>.resources" file in the
                        // chosen folder. The `ParameterData` objects use it to resolve localized
                        // texts.
                        r = ResourceManager.CreateFileBasedResourceManager(AD_RES_PATH, localizedResourcePath, null);
                    }
                    catch (Exception ex)
                    {
                        new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(resourceManager.GetString("invalidResourceFile") + ex.Message, DRAVEVIO.PCM.Utility.Logging.Category.ERROR);
                        return null;
                    }
                    List<IParameterTypeData> parameters = new List<IParameterTypeData>();
                    if (r != null)
                    {
                        DateTime start = DateTime.Now;
                        // A single forward pass over the XML. It tracks the current function name
                        // and node guid, and collects parameters for each node it meets.
                        while (x.Read())
                        {
                            parameterLooperCount++;
                            // Reading stops at the first node named "Services", whether start or
                            // end, so anything after it is ignored.
                            if (string.Compare(x.LocalName, "Services", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                break;
                            }
                            // The start tag's next node is its text. The part after the last
                            // underscore becomes the function's unique name.
                            if (x.Prefix.Equals("commonSA") && x.LocalName.Equals("Name") && x.NodeType != XmlNodeType.EndElement)
                            {
                                x.Read();
                                rootFuncname = x.Value;
                                // For example, "XYZ_Settings" gives "Settings". A name with no
                                // underscore is kept whole, because `LastIndexOf` returns -1.
                                functionUniqueName = rootFuncname.Substring(rootFuncname.LastIndexOf("_") + 1);
                            }
                            if (x.Prefix.Equals("commonSA") && x.LocalName.Equals("Node") && x.NodeType != XmlNodeType.EndElement)
                            {
                                // If a node has no guid attribute, the guid from the previous node
                                // is kept and its parameters are stored under it.
                                if (x.GetAttribute("guid") != null)
                                {
                                    // Spaces, parentheses, commas and slashes are removed. For
                                    // example, "(12 34,56)" becomes "123456".
                                    guid = x.GetAttribute("guid");
                                    if (guid.Contains(" "))
                                    {
                                        guid = guid.Replace(" ", "");
                                    }
                                    if (guid.Contains("("))
                                    {
                                        guid = guid.Replace("(", "");
                                    }
                                    if (guid.Contains(")"))
                                    {
                                        guid = guid.Replace(")", "");
                                    }
                                    if (guid.Contains(","))
                                    {
                                        guid = guid.Replace(",", "");
                                    }
                                    if (guid.Contains("/"))
                                    {
                                        guid = guid.Replace("/", "");
                                    }
                                }
                                // Nodes of a function whose unique name is "Settings" can be
                                // redirected to another guid. This uses the parent FUNCTION
                                // object's "guidPairs" property.
                                if (!string.IsNullOrEmpty(functionUniqueName) && string.Compare(functionUniqueName, "Settings", StringComparison.InvariantCultureIgnoreCase) == 0)
                                {
                                    string guidPairs = string.Empty;
                                    IPCMNavigatorStructureObject fi = ConPackUtilities.GetParentNso(nso, DataStructureObjectType.DATA_STRUCTURE_OBJECT_FUNCTION);
                                    if (fi != null)
                                    {
                                        if (fi.Dso.HasProperty("guidPairs") && fi.Dso.GetPropertyValue("guidPairs") != null)
                                        {
                                            guidPairs = fi.Dso.GetPropertyValue("guidPairs").ToString();
                                            if (!string.IsNullOrEmpty(guidPairs))
                                            {
                                                if (guidPairs.Contains(guid + ","))
                                                {
                                                    // The pairs are written as "a,b:c,d". For a guid
                                                    // "c", the first segment containing it is "c,d", so
                                                    // "d" is used.
                                                    string[] gPairs = guidPairs.Split(':');
                                                    for (int i = 0; i < gPairs.Length; ++i)
                                                    {
                                                        if (gPairs[i].Contains(guid))
                                                        {
                                                            string[] pairedGuids = gPairs[i].Split(',');
                                                            guid = pairedGuids[1];
                                                            // The unique name is cleared once a pair is used.
                                                            // Later nodes are then no longer checked against the
                                                            // guid pairs until the next name element.
                                                            functionUniqueName = string.Empty;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The list holds only the parameters of the current node. The
                                // cache receives a copy of its items, so clearing it here does not
                                // affect stored entries.
                                parameters.Clear();
                                bool noNeedToRead = false;
                                // Reads the node's parameters until the end of
                                // `commonSA:Parameters`, any `commonSA:Object` tag, or the end of
                                // the file.
                                while (true)
                                {
                                    noNeedToRead = false;
                                    parameterInnerLooperCount++;
                                    if (x.Prefix.Equals("commonSA") && x.LocalName.Equals("Parameters") && x.NodeType == XmlNodeType.EndElement)
                                    {
                                        break;
                                    }
                                    if (x.Prefix.Equals("commonSA") && x.LocalName.Equals("Object"))
                                    {
                                        break;
                                    }
                                    if (x.Prefix.Equals("commonSA") && x.LocalName.Equals("Parameter") && x.NodeType != XmlNodeType.EndElement)
                                    {
                                        string cases = x.GetAttribute("cases");
                                        // `ReadOuterXml` already moves the reader past the
                                        // element. The flag stops the extra `Read` below, which
                                        // would otherwise skip the following node.
                                        string parameterXml = x.ReadOuterXml();
                                        noNeedToRead = true;
                                        output = "";
                                        // Every Celsius unit attribute gets an absolute
                                        // temperature conversion attribute added.
                                        parameterXml = parameterXml.Replace("unit=\"°C\"", "unit=\"°C\" unitConversion=\"absolutetemperature\"");
                                        PST.ParameterData pd = new PST.ParameterData(cases, parameterXml,r, nso);
                                        PST.ParameterData pd2 = null;
                                        // The IEC 61850 name is always the native name from the
                                        // XML.
                                        pd.IEC61850Name = pd.NativeName;
                                        // Parameters whose native name is an IP address are given
                                        // a dotted four-field display format.
                                        if (IsIPAddress(pd.NativeName))
                                        {
                                            pd.Format = "##0.##0.##0.##0";
                                        }
                                        // Setting parameters are stored once per setting group,
                                        // and only as the group copies; the base parameter is not
                                        // added. With zero groups, the setting contributes
                                        // nothing.
                                        if (pd.Category == ParameterFunction.CATEGORY_SETTING)
                                        {
                                            int SGCount = GetNumberOfSettingGroups(nso);
                                            for (int i = 1; i < SGCount + 1; ++i)
                                            {
                                                pd2 = null;
                                                // Every occurrence of the native name in the XML
                                                // gets "_SG_<group>" appended. For example, "Pickup"
                                                // in group 2 becomes "Pickup_SG_2".
                                                output = parameterXml.Replace(pd.NativeName, pd.NativeName + "_SG_" + i);
                                                int f = 0;
                                                // Puts `groupNumber="i"` before each
                                                // "dataCategory=". For group 1 the insert is 16
                                                // characters, so the found text moves to f+16. The
                                                // step of 27 lands inside it, and the next search
                                                // finds only later occurrences. This holds for
                                                // groups with up to 12 digits.
                                                while ((f = output.IndexOf("dataCategory=", f)) != -1)
                                                {
                                                    output = output.Insert(f, "groupNumber=\"" + i + "\" ");
                                                    f += "dataCategory=".Length + 1 + "groupNumber=".Length + 1;
                                                }
                                                DateTime startTime = DateTime.Now;
                                                pd2 = new PST.ParameterData(cases, output, r, nso);
                                                elapsedTicks = DateTime.Now.Ticks;
                                                elapsedTicks -= startTime.Ticks;
                                                parameterReaderReading += elapsedTicks;
                                                pd2.IEC61850Name = pd2.NativeName;

                                                parameters.Add(pd2);
                                            }
                                        }
                                        else
                                        {
                                            // For remapped IDs, non-setting parameters are
                                            // filtered. The "current" ID keeps names containing
                                            // "Ind", the replaced ID keeps names containing
                                            // "SPCSO", and all other IDs keep everything.
                                            if (functionIDCurrent)
                                            {
                                                if (pd.IEC61850Name.Contains("Ind"))
                                                    parameters.Add(pd);
                                            }
                                            else if (functionIDReplaced)
                                            {
                                                if (pd.IEC61850Name.Contains("SPCSO"))
                                                    parameters.Add(pd);
                                            }
                                            else
                                                parameters.Add(pd);
                                        }
                                    }
                                    // Advances only when no parameter was consumed. A failed read
                                    // ends the node and the outer loop.
                                    if (!noNeedToRead)
                                    {
                                        if (!x.Read())
                                        {
                                            break;
                                        }
                                    }
                                }
                                // Nodes with parameters are stored under their guid for this IED,
                                // and appended if the guid was already seen. A node guid equal to
                                // the function ID is what the final lookup returns.
                                if (parameters.Count > 0)
                                {
                                    if (!collectedParameters.ContainsKey(iedNsoGuid))
                                        collectedParameters.Add(iedNsoGuid, new Dictionary<string, List<IParameterTypeData>>());
                                    if (collectedParameters[iedNsoGuid].ContainsKey(guid))
                                    {
                                        collectedParameters[iedNsoGuid][guid].AddRange(parameters);
                                    }
                                    else
                                    {
                                        collectedParameters[iedNsoGuid].Add(guid, new List<IParameterTypeData>());
                                        collectedParameters[iedNsoGuid][guid].AddRange(parameters);
                                    }
                                    if (functionUniqueName.Contains("_"))
                                    {
                                        string keyf = functionUniqueName.Substring(0, functionUniqueName.LastIndexOf('_'));
                                        string key = guid + "+" + keyf;
                                        if (collectedParameters[iedNsoGuid].ContainsKey(key))
                                        {
                                            collectedParameters[iedNsoGuid][key].AddRange(parameters);
                                        }
                                        else
                                        {
                                            collectedParameters[iedNsoGuid].Add(key, new List<IParameterTypeData>());
                                            collectedParameters[iedNsoGuid][key].AddRange(parameters);
                                        }
                                    }
                                }

                            }

                        }
                        // The reader is closed only on this path, after the scan. The total scan
                        // time is added to `parameterTypeDataReading`.
                        r = null;
                        x.Close();
                        elapsedTicks = DateTime.Now.Ticks;
                        elapsedTicks -= start.Ticks;
                        parameterTypeDataReading += elapsedTicks;
                        if (collectedParameters.ContainsKey(iedNsoGuid) && collectedParameters[iedNsoGuid].ContainsKey(functionID))
                            return collectedParameters[iedNsoGuid][functionID].ToArray();
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    new DRAVEVIO.PCM.Utility.Exceptions.PCMToolMessage(resourceManager.GetString("invalidPath"), DRAVEVIO.PCM.Utility.Logging.Category.ERROR);
                    return null;
                }
            }
            else
            {
                return null;
            }
            // Reached when the scan found no node whose guid matches the function ID, so nothing
            // is returned even if other nodes were cached.
            return null;
        }
    }
}
