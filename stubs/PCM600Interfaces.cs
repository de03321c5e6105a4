// Stand-in for the PCM600 host: the interfaces, enums and small types that the REM615 object type
// declares or uses. An interface declares only the members that the plug-in or the example call
// through it; the others stay empty.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.Data
{
    public interface IDataStructureObject
    {
        bool HasProperty(string name);
        object GetPropertyValue(string name);
        void SetPropertyValue(string name, object value);
    }
}

namespace DRAVEVIO.PCM.Data.EnumTypes
{
    public enum DataStructureObjectType { PROJECT, IED, DATA_STRUCTURE_OBJECT_FUNCTION, DATA_STRUCTURE_OBJECT_FUNCTION_INSTANCE, DATA_STRUCTURE_OBJECT_FUNCTION_TEMPLATE }
    public enum DataStructureType { ConfigStruct }
}

namespace DRAVEVIO.PCM.PCMInterfaces
{
    using DRAVEVIO.PCM.Data;
    using DRAVEVIO.PCM.Data.EnumTypes;
    using DRAVEVIO.PCM.PCMInterfaces.Plugin;

    public interface IPCMNavigatorStructureObject
    {
        string Caption { get; }
        Guid GuidValue { get; }
        IPCMObjectType PCMObjectType { get; }
        IDataStructureObject Dso { get; }
        IPCMKernel Kernel { get; }
        IPCMNavigatorStructureObject Parent { get; }
        IList<IPCMNavigatorStructureObject> Children { get; }
    }

    public interface IPCMObjectType
    {
        string Name { get; }
        DataStructureObjectType Type { get; }
    }
    public interface IPCMObjectType_v2 { }
    public interface IPCMObjectType_v3 { }
    public interface IPCMStructureHooks { }
    public interface IPCMProjectHooks { }
    public interface IPCMLocalization { }
    public interface IPCMLocalization_v2 { }
    public interface IPCMLocalization_v3 { }

    public enum HookPhase { Pre, Post }

    public class PCMVerbEventArgs : EventArgs
    {
        public PCMVerbEventArgs(IPCMNavigatorStructureObject nso) { Nso = nso; }
        public IPCMNavigatorStructureObject Nso { get; private set; }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Plugin
{
    using DRAVEVIO.PCM.PCMInterfaces.NavigatorInterfaces;

    public interface IPCMKernel
    {
        object GetServiceTool(string name);
        IPCMNavigator Navigator { get; }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.NavigatorInterfaces
{
    public interface IPCMNavigator { IPCMNavigatorStructure GetStructure(DRAVEVIO.PCM.Data.EnumTypes.DataStructureType type); }
    public interface IPCMNavigatorStructure { IPCMNavigatorStructureObject GetRoot(); }
}

namespace DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces
{
    public delegate void CDSResyncControlsEventHandler(object sender, EventArgs e);
    public interface IPCMConfigurationDataServer { event CDSResyncControlsEventHandler CDSResyncControlsEvent; }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer
{
    public interface IParameterTypeData
    {
        string NativeName { get; }
        string Category { get; }
    }
    public interface IPCMParameterTypeDataBroker { }
    public interface IPCMParameterTypeDataInterfaceVersionBroker { }
    public static class ParameterFunction { public const string CATEGORY_SETTING = "Setting"; }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools
{
    public interface IPCMDocumentViewer { }

    public class PCMDocumentVerb
    {
        public PCMDocumentVerb(string caption, string path) { Caption = caption; Path = path; }
        public string Caption { get; private set; }
        /// <summary>The document's path, or the helper's command line.</summary>
        public string Path { get; private set; }
    }

    public class PCMDocumentVerbCollection : List<PCMDocumentVerb> { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.PST
{
    public interface IPCMParameterDispatcher { }
    public interface IPCMParameterDispatcherBrokerWithIedNso { }
    public interface IPCMParameterDispatcherInterfaceVersionBroker { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces
{
    public interface IPCMSignalMonitoringDispatcherBroker { }
    public interface IPCMEventListDispatcherBroker { }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces { public interface IPCMDRDispatcherBroker { } }
namespace DRAVEVIO.PCM.PCMInterfaces.Tools.CRW
{
    public interface IPCMTransactionDispatcherBroker { }
    public interface ITransactionDispatcher { }
}
namespace DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM
{
    public interface IIEDUMDispatcherBroker { }
    public interface IIEDUMDispatcher { }
    public interface IIEDUMTypeDataBroker { }
}
namespace DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces.SMTCapability { public interface IPCMSMTCapabilityBroker { } }
namespace DRAVEVIO.PCM.PCMInterfaces.Tools.GDEInterfaces.GDECapability { public interface IPCMGDECapabilityBroker { } }
namespace DRAVEVIO.PCM.PCMInterfaces.Connectivity
{
    public interface ISCLDispatcherBroker { }
    public interface ISCLTypeDataBroker { }
}
namespace DRAVEVIO.PCM.PCMInterfaces.Connectivity.SCL { public interface ISCLTypeData { } }
namespace DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS
{
    public interface IPCMCDSDispatcherBroker { }
    public interface IPCMCDSTypeDataBroker { }
}
namespace DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling
{
    public interface IPCMPaDSMemoryHandling { }
    public interface IPCMCDSMemoryHandling { }
}
namespace DRAVEVIO.PCM.PCMInterfaces.Communication { public interface IPCMCommunicationMode_v2 { } }
namespace DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces { public interface ICMTBrokers { } }
namespace DRAVEVIO.PCM.PCMConfigurationWizard { public interface IPCMConfigurationWizardBroker { } }
namespace DRAVEVIO.PCM.ObjectTypes
{
    public interface IPCMParameterForCommunicationBroker { }
    public interface IPCMLanguageMappingBroker { }
    public interface IPCMGetLanguageMappedParameterDataBroker { }
    public interface IPCMMenuForCommunicationBroker { }
}
namespace DRAVEVIO.PCM.Tools.ACTInterfaces { public interface IPCMACTDispatcherBroker { } }
namespace DRAVEVIO.PCM.Tools.LCT { public interface ILCTDispatcherBroker { } }
namespace DRAVEVIO.PCM.Tools.ICMInterfaces { public interface ICMBroker { } }

namespace DRAVEVIO.PCM.Utility.Logging
{
    public enum Category { ERROR, WARNING, Error }
}

namespace DRAVEVIO.PCM.Utility.Exceptions
{
    using DRAVEVIO.PCM.Utility.Logging;

    /// <summary>A message for the host's output window; this stand-in writes it to the console.</summary>
    public class PCMToolMessage
    {
        public PCMToolMessage(string message, Category category)
        {
            Console.WriteLine(category.ToString().ToUpperInvariant() + ": " + message);
        }

        public PCMToolMessage(string message, Category category, string toolName, string objectName)
        {
            Console.WriteLine(category.ToString().ToUpperInvariant() + ": " + objectName + ": " + message);
        }
    }
}
