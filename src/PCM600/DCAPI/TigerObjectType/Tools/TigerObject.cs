/*
 * Supplies the Tiger object type's SCL type data, transaction and IEDUM dispatchers, project hooks
 * and per-IED document verbs. SCL type data objects are built from two XML document caches keyed
 * by NSO GUID. They share l_SclDispTempFolders, a list of temporary folders passed by reference,
 * so the type data can record folders it creates. Each request for a transaction dispatcher first
 * deletes the folders in that list, starts a new list and clears the NSO's cached documents so
 * they are not reused. Project open resets CRW state on this type's IEDs. GetDocumentVerbs finds
 * manuals and helper executables in a Documents folder two levels above the assembly, preferring
 * language- and standard-specific folders over a common English IEC folder.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Media;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.SCL;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.NavigatorInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Plugin;
using DRAVEVIO.PCM.PCMInterfaces.Tools;
using DRAVEVIO.PCM.PCMInterfaces.Tools.CRW;
using DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.GDEInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.GDEInterfaces.GDECapability;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;
using DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces.SMTCapability;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.CRW;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.SCL;

using DRAVEVIO.PCM.Tools.ACTInterfaces;
using DRAVEVIO.PCM.Tools.ICMInterfaces;
using DRAVEVIO.PCM.Tools.LCT;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.Utility.Logging;

using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities;
using ConPackUtilities = DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.IEDUM;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger;
namespace DRAVEVIO.PCM.ObjectTypes.FI
{
	/// <summary>
	/// Tiger 3.0 Tools API
	/// </summary>
	public partial class TigerObject : GlobalizedObject, 
		DRAVEVIO.PCM.ObjectTypes.FI.Tiger.IPropertyDescriptorBroker,
		DRAVEVIO.PCM.PCMInterfaces.IPCMObjectType_v3, 
		DRAVEVIO.PCM.PCMInterfaces.IPCMStructureHooks,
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
		//Tiger v3.2 local HMI capability implementation
		DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces.SMTCapability.IPCMSMTCapabilityBroker,
		DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling.IPCMPaDSMemoryHandling,
		DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces.IPCMEventListDispatcherBroker,
		//Tiger 4.0 Graphical Display Capability Interface
		DRAVEVIO.PCM.PCMInterfaces.Tools.GDEInterfaces.GDECapability.IPCMGDECapabilityBroker,
		DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling.IPCMCDSMemoryHandling

	{
        // Builds version 2 SCL type data for the NSO from the two cached documents stored under
        // its GUID. The temp-folder list is passed by ref, so the type data object works on the
        // same list that DeleteSCLDispatcherTempFiles later empties.
        private ISCLTypeData GetV2SCLTypeData(IPCMNavigatorStructureObject nso)
        {
            return new DRAVEVIO.PCM.ObjectTypes.FI.Tiger.SCL.SCLTypeData_2(nso,ref l_SclDispTempFolders,ad_documents[nso.GuidValue], ad_type_data_documents[nso.GuidValue]);
        }

        //4.0 SCl Export feature

        private ISCLTypeData GetV4SCLTypeData(IPCMNavigatorStructureObject nso)
        {
            // Same construction as GetV2SCLTypeData but with the version 4 type data class. The
            // cache dictionaries are indexed directly, so both must exist when this is called.
            return new DRAVEVIO.PCM.ObjectTypes.FI.Tiger.SCL.SCLTypeData_4(nso, ref l_SclDispTempFolders, ad_documents[nso.GuidValue], ad_type_data_documents[nso.GuidValue]);
        }
		#region TigerSCLDispatcher temp folder cleanup
		// Deletes each recorded temp folder recursively, skipping folders that no longer exist,
		// then drops the list.
		private void DeleteSCLDispatcherTempFiles()
		{
			// Any exception, including one from a null list, is swallowed. A failure on one folder
			// ends the loop, leaving later folders on disk, but the list is still set to null
			// below.
			try
			{
				foreach (string s in l_SclDispTempFolders)
				{
					if (Directory.Exists(s))
						Directory.Delete(s, true);
				}
			}
			catch
			{}
			// A new list must be assigned before the field is used again, as
			// GetTransactionDispatcher does straight after calling this.
			l_SclDispTempFolders = null;
		}
		#endregion

		#region Implementation of ITransactionDispatcherBroker

		public DRAVEVIO.PCM.PCMInterfaces.Tools.CRW.ITransactionDispatcher GetTransactionDispatcher(IPCMNavigatorStructureObject nso)
		{
			// Each new transaction first discards temp folders left by earlier SCL dispatch work.
			DeleteSCLDispatcherTempFiles();
			// This fresh list is what GetV2SCLTypeData and GetV4SCLTypeData hand by reference to
			// the type data they build.
			l_SclDispTempFolders = new List<string>();

            // Do not reuse the XML document, regenerate it when need be.			
            if (ad_documents != null && ad_documents.ContainsKey(nso.GuidValue))
                ad_documents[nso.GuidValue] = null;
            // Entries are set to null rather than removed, so the GUID key stays while its
            // document is not reused. The null checks let this run after Unload_ad_documents has
            // discarded the whole cache.
            if (ad_type_data_documents != null && ad_type_data_documents.ContainsKey(nso.GuidValue))
                ad_type_data_documents[nso.GuidValue] = null;

			// The returned dispatcher is not bound to the NSO; the NSO is used here only to clear
			// its cached documents.
			return new TransactionDispatcher();
		}

		public IIEDUMDispatcher GetIEDUMDispatcher()
		{
			// A new dispatcher is created on every call; no instance is kept.
			return new IEDUMDispatcher();
		}

		public DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.IIEDUMTypeDataBroker GetIEDUMTypeDataBroker()
		{
			return new IEDUMTypeDataBroker();
		}

		#endregion

		#region unload xmldocument 

		/// <summary>
		/// Allows garbage collection to unload the cached XmlDocument 
		/// if it is not needed anymore.
		/// </summary>
		public void Unload_ad_documents(IPCMNavigatorStructureObject nso)
		{
			// With an NSO, only that GUID's entries are removed and other IEDs keep their cached
			// documents.
			if (nso != null)
			{
				// If a NSO is specified, remove its related entries.
				ad_documents[nso.GuidValue] = null;
				ad_type_data_documents[nso.GuidValue] = null;
				ad_documents.Remove(nso.GuidValue);
				ad_type_data_documents.Remove(nso.GuidValue);
			}
			else
			{
				// Otherwise if a loaded IED was closed,
				// clear all cached XmlDocuments.
				ad_documents = null;
				// Both dictionaries are replaced by null, not emptied, so later users must test
				// for null, as GetTransactionDispatcher does.
				ad_type_data_documents = null;
			}
		}

		#endregion

		#region Implementation of IPCMProjectHooks

		/// <summary>
		/// Project close
		/// </summary>
		/// <param name="serverName"></param>
		/// <param name="projectName"></param>
		/// <param name="projectGuidValue"></param>
		/// <param name="phase"></param>
		public void ProjectClose(string serverName, string projectName, string projectGuidValue, DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
		{
			//Unused
		}

		/// <summary>
		/// Project copy
		/// </summary>
		/// <param name="sourceServerName"></param>
		/// <param name="sourceProjectName"></param>
		/// <param name="sourceProjectGuidValue"></param>
		/// <param name="targetServerName"></param>
		/// <param name="targetProjectName"></param>
		/// <param name="targetProjectGuidValue"></param>
		/// <param name="phase"></param>
		public void ProjectCopy(string sourceServerName, string sourceProjectName, string sourceProjectGuidValue, string targetServerName, string targetProjectName, string targetProjectGuidValue, DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
		{
			//Unused
		}

		/// <summary>
		/// Project create
		/// </summary>
		/// <param name="serverName"></param>
		/// <param name="projectName"></param>
		/// <param name="projectGuidValue"></param>
		/// <param name="phase"></param>
		public void ProjectCreate(string serverName, string projectName, string projectGuidValue, DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
		{
			//Unused
		}

		/// <summary>
		/// Project delete
		/// </summary>
		/// <param name="serverName"></param>
		/// <param name="projectName"></param>
		/// <param name="projectGuidValue"></param>
		/// <param name="phase"></param>
		public void ProjectDelete(string serverName, string projectName, string projectGuidValue, DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
		{
			//Unused
		}

		/// <summary>
		/// Project export
		/// </summary>
		/// <param name="dataLocation"></param>
		/// <param name="serverName"></param>
		/// <param name="projectName"></param>
		/// <param name="projectGuidValue"></param>
		public void ProjectExport(string dataLocation, string serverName, string projectName, string projectGuidValue)
		{
			//Unused
		}

		/// <summary>
		/// Project import
		/// </summary>
		/// <param name="dataLocation"></param>
		/// <param name="serverName"></param>
		/// <param name="projectName"></param>
		/// <param name="projectGuidValue"></param>
		public void ProjectImport(string dataLocation, string serverName, string projectName, string projectGuidValue)
		{
			//Unused
		}


		/// <summary>
		/// Project move
		/// </summary>
		/// <param name="sourceServerName"></param>
		/// <param name="targetServerName"></param>
		/// <param name="projectName"></param>
		/// <param name="projectGuidValue"></param>
		/// <param name="phase"></param>
		public void ProjectMove(string sourceServerName, string targetServerName, string projectName, string projectGuidValue, DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
		{

			//Unused
		}

		/// <summary>
		/// Project open
		/// </summary>
		/// <param name="serverName"></param>
		/// <param name="projectName"></param>
		/// <param name="projectGuidValue"></param>
		/// <param name="phase"></param>
		public void ProjectOpen(string serverName, string projectName, string projectGuidValue, DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
		{
			// Make sure all redundant IED CRW "Ready to copy" flags are set to false
			if(phase == HookPhase.Post)
			{
				// Work happens only in the Post phase; nothing is done for other phases.
				IPCMNavigatorStructureObject projectRootNso = null;
				// This initial list is replaced by the result of GetChildNsos below.
				List<IPCMNavigatorStructureObject> nsoList = new List<IPCMNavigatorStructureObject>();

				// The configuration data server is fetched from the kernel by service name and
				// cast, and cds_CDSResyncControlsEvent is attached on every Post-phase open.
				IPCMConfigurationDataServer cdsToolbox = (IPCMConfigurationDataServer) kernel.GetServiceTool("ConfigurationDataServer");
				cdsToolbox.CDSResyncControlsEvent += new CDSResyncControlsEventHandler(cds_CDSResyncControlsEvent);
			
				// IED NSOs are collected from below the root of the configuration structure.
				projectRootNso = kernel.Navigator.GetStructure(DataStructureType.ConfigStruct).GetRoot();

				nsoList = ConPackUtilities.ConPackUtilities.GetChildNsos(projectRootNso, DataStructureObjectType.IED);
				foreach (IPCMNavigatorStructureObject nso in nsoList)
				{
					// Only IEDs whose object type name matches this object type are changed; IEDs
					// of other types are left alone.
					if (nso.PCMObjectType.Name == this.Name)
					{
						// Clears the CRW ongoing flag on each matching IED as the project opens.
						ConPackUtilities.ConPackUtilities.SetCRWOngoing(nso, false);
						// ConPackRevision is written only where the DSO already has that property,
						// setting it to connpackVersion; the property is never created here.
						if (nso.Dso.HasProperty("ConPackRevision"))
							nso.Dso.SetPropertyValue("ConPackRevision", connpackVersion);
					}
				}
			}
		}

		/// <summary>
		/// Defines the documents and helper tools available for IED NSOs.
		/// </summary>
		/// <param name="nso"></param>
		/// <returns></returns>
		public PCMDocumentVerbCollection GetDocumentVerbs(IPCMNavigatorStructureObject nso){

			// Verbs are added in a fixed order: the manuals, then the AR helper, then label
			// printing. Files that are not found get no verb.
			PCMDocumentVerbCollection documentVerbList = new PCMDocumentVerbCollection();

			#region local Param

			#region Get Tools folder path
			string fileLocationLocal = null;			   // local tools path location
			string fileLocationCommon = "Documents";	// common folder file path
			string fileLocationStandard = "Documents";	// standard folder file path

			fileLocationLocal = Path.GetDirectoryName(this.GetType().Assembly.Location);
			// Goes two levels above the assembly's folder. For an assembly at <root>\A\B\x.dll,
			// GetDirectoryName gives <root>\A\B, GetParent gives <root>\A, and .Parent gives
			// <root>.
			fileLocationLocal = Directory.GetParent(fileLocationLocal).Parent.FullName;
			char[] delimiters = @"\".ToCharArray();
			string[] aaTemp = fileLocationLocal.Split(delimiters);
			#endregion

			// Passed unchanged as the last argument of the AR helper command string.
			int maxLength = 154;
			// The common folder is always <root>\Documents\EN\IEC.
			fileLocationCommon = Path.Combine(Path.Combine(Path.Combine(fileLocationLocal, fileLocationCommon),"EN"),"IEC");// Common files location
			// Language and standard come from the NSO, giving
			// <root>\Documents\<language>\<standard>. If that folder is missing, the language's
			// IEC folder is tried, and then the common folder is used whether or not it exists.
			fileLocationStandard = Path.Combine(Path.Combine(Path.Combine(fileLocationLocal, fileLocationStandard), ConPackUtilities.ConPackUtilities.GetLanguage(nso)), ConPackUtilities.ConPackUtilities.GetStandard(nso));
			if(!Directory.Exists(fileLocationStandard))
			{
				fileLocationStandard = Path.Combine(Path.Combine(Path.Combine(fileLocationLocal, "Documents"), ConPackUtilities.ConPackUtilities.GetLanguage(nso)), "IEC");
				if(!Directory.Exists(fileLocationStandard))
					fileLocationStandard = fileLocationCommon;
			}
			string arHelperPath = null;		
			string labelPrintPath = null;

			string dnpPointListFile = null;
			string iec103PointListFile = null;
			string modbusPointListFile = null;	
			string technicalManualFile = null;

			//setup file path of the required files.
			try
			{
				string[] aaFile;
				#region AR Helper
				//Getting AR Helper path
				aaFile = Directory.GetFiles(fileLocationStandard);
				foreach(string tempStr in aaFile)
				{
					// The standard folder is scanned once for both helpers. Names are matched by
					// prefix, with a case-insensitive .exe extension; if several files match, the
					// last one listed wins.
					if(Path.GetFileName(tempStr).StartsWith("AutoReclosingHelp") && String.Compare(Path.GetExtension(tempStr),".exe",true)==0)
						arHelperPath = tempStr;
					if(Path.GetFileName(tempStr).StartsWith("LabelPrint") && String.Compare(Path.GetExtension(tempStr),".exe",true)==0)
						labelPrintPath = tempStr;
				}
				// Each helper falls back to the common folder on its own, so one can come from the
				// standard folder and the other from the common folder.
				if(arHelperPath == null)
				{
					aaFile = Directory.GetFiles(fileLocationCommon);
					foreach(string tempStr in aaFile)
					{
						if(Path.GetFileName(tempStr).StartsWith("AutoReclosingHelp") && String.Compare(Path.GetExtension(tempStr),".exe",true)==0)
							arHelperPath = tempStr;
					}
				}
				if(labelPrintPath == null)
				{
					aaFile = Directory.GetFiles(fileLocationCommon);
					foreach(string tempStr in aaFile)
					{
						if(Path.GetFileName(tempStr).StartsWith("LabelPrint") && String.Compare(Path.GetExtension(tempStr),".exe",true)==0)
							labelPrintPath = tempStr;
					}
				}
				#endregion

			}
			catch (Exception err)
			{
				// Directory.GetFiles throws for a missing folder. The error is reported here;
				// paths already found are kept and the rest stay null.
				new PCMToolMessage("Getting AR Helper path failed. " + err.Message, Category.Error);
			}
			#endregion
			#region Local Function
			#region Documents
			// An exception from any call ends this block silently, so documents after that point
			// get no verb.
			try
			{
				// Each call adds a verb only when the file exists in the standard folder or,
				// failing that, in the common folder.
				AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "615 Series Installation Manual_K.pdf", "installationManual");
				AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "615 Series DNP 3.0 Communication Protocol Manual_D.pdf", "dnpManual");
				AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "615 Series IEC 60870-5-103 Communication Protocol Manual_D.pdf", "iec103Manual");
				AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "615 Series Modbus Communication Protocol Manual_K.pdf", "modbusManual");
				AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "615 Series Operation Manual_F.pdf", "operationManual");
				AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "REM615 4.0 IEC Application Manual_E.pdf", "applicationManual");
				// The technical manual's path is kept because the AR helper verb passes it as an
				// argument.
				technicalManualFile = AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "615 Series Technical Manual_F.pdf", "technicalManual");
				dnpPointListFile = AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "REM615 4.0 IEC DNP3 Point List Manual_C.pdf", "dnpPointList");
				iec103PointListFile = AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "REM615 4.0 IEC 60870-5-103 Point List Manual_C.pdf", "iec103PointList");
				modbusPointListFile = AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "REM615 4.0 IEC Modbus Point List Manual_C.pdf", "modbusPointList");
				AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "615 Series IEC 61850 Engineering Guide_G.pdf", "iec61850EngineeringGuide");
				AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "615 Series Engineering Manual_C.pdf", "iecEngineeringManual");
				AddDocumentVerb(documentVerbList, fileLocationStandard, fileLocationCommon, "RE_615 Parameters_1MRS756606F.htm", "parameterList");
			}
			catch
			{}
			#endregion
			#region AR Helper
			// File.Exists returns false for a null path, so no verb is added when the helper was
			// not found.
			if (File.Exists(arHelperPath))
			{
				PCMDocumentVerb arHelperVerb = new PCMDocumentVerb(resourceManager.GetString("arHelper"), arHelperPath);
				// With a technical manual, the command is the helper path, a question mark, the
				// quoted manual path, a space and 154, such as AutoReclosingHelp.exe?"<folder>\615
				// Series Technical Manual_F.pdf" 154. Without one, the bare helper path is used.
				if (!String.IsNullOrEmpty(technicalManualFile))
					arHelperVerb = new PCMDocumentVerb(resourceManager.GetString("arHelper"), arHelperPath + "?\"" + technicalManualFile + "\" " + maxLength);
				documentVerbList.Add(arHelperVerb);
			}
			#endregion
			#region Label Printing
			string productCode = null;
			// Starts empty, so an order code of 14 characters or fewer yields a verb with the bare
			// executable path and no argument.
			string productCodeLeft = "";

			if (File.Exists(labelPrintPath))
			{
				PCMDocumentVerb labelPrintingVerb;
				try
				{
					if (nso.Dso.HasProperty("OrderCode") && (nso.Dso.GetPropertyValue("OrderCode") != null))
					{
						productCode = ((nso.Dso.GetPropertyValue("OrderCode")).ToString());						
						// For a code longer than 14 characters, the argument is a question mark
						// and a quoted path in the helper's folder, named by the characters at
						// indexes 3 and 13. For example, ABCDEFGHIJKLMNO gives DN.
						if (productCode.Length > 14)
						{							
							productCodeLeft = productCodeLeft + "?\"";
							productCodeLeft = productCodeLeft + Path.GetDirectoryName(labelPrintPath) + Path.DirectorySeparatorChar;
							productCodeLeft = productCodeLeft + productCode.Substring(3, 1);
							productCodeLeft = productCodeLeft + productCode.Substring(13, 1);
							productCodeLeft = productCodeLeft + "\"";
						}
					}
					else
					{
						// Without an OrderCode property, or with a null value, the quoted name is
						// default instead.
						productCodeLeft = productCodeLeft + "?\"";
						productCodeLeft = productCodeLeft + Path.GetDirectoryName(labelPrintPath) + Path.DirectorySeparatorChar;
						productCodeLeft = productCodeLeft + "default";
						productCodeLeft = productCodeLeft + "\"";
					}
				}
				catch
				{
					// Any exception while reading the order code also falls back to the default
					// argument.
					productCodeLeft = productCodeLeft + "?\"";
					productCodeLeft = productCodeLeft + Path.GetDirectoryName(labelPrintPath) + Path.DirectorySeparatorChar;
					productCodeLeft = productCodeLeft + "default";
					productCodeLeft = productCodeLeft + "\"";
				}

				// The command is the executable path followed directly by the argument; the
				// question mark inside the argument is the only separator.
				labelPrintingVerb = new PCMDocumentVerb(resourceManager.GetString("labelPrinting"), labelPrintPath + productCodeLeft);
				documentVerbList.Add(labelPrintingVerb);
			}
			#endregion
			#endregion

			return documentVerbList;
		}

		/// <summary>
		/// Adds a document verb for the file found in the standard folder,
		/// or otherwise in the common folder.
		/// </summary>
		/// <returns>The path of the added file, or null if none was found.</returns>
		private string AddDocumentVerb(PCMDocumentVerbCollection documentVerbList, string fileLocationStandard, string fileLocationCommon, string fileName, string resourceName)
		{
			// The standard folder wins when both folders hold the file; the common folder is
			// checked only when the file is missing there.
			string filePath = Path.Combine(fileLocationStandard, fileName);
			if (!File.Exists(filePath))
			{
				filePath = Path.Combine(fileLocationCommon, fileName);
				if (!File.Exists(filePath))
					return null;
			}
			// The verb's label is the localized string looked up by resourceName.
			documentVerbList.Add(new PCMDocumentVerb(resourceManager.GetString(resourceName), filePath));
			// Returning the path lets GetDocumentVerbs reuse it, as for the technical manual; null
			// means no verb was added.
			return filePath;
		}
		#endregion

		

 
   }
}
