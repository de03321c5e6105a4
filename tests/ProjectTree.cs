/*
 * Builds a fresh Kernel and a Root, IED, Function and Instance chain for each test, so that no
 * test sees another's properties. The IED starts at revision 4.0 with EN and IEC, and tests change
 * these on Dso after construction.
 */
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.ObjectTypes.FI;
using DRAVEVIO.PCM.PCMInterfaces;

namespace Tests
{
    /// <summary>
    /// A project as PCM600 hands it to the object type: one REM615 IED, one function, one function instance.
    /// </summary>
    internal class ProjectTree
    {
        /// <summary>
        /// The default FunctionID, which the parameter and ACT layout tests expect back.
        /// </summary>
        public const string OvercurrentFunctionID = "3b0f7c52-6d1e-4f0a-9a57-1c2e8d4b6a01";

        public readonly Kernel Kernel = new Kernel();
        public readonly NavigatorStructureObject Root;
        public readonly TigerObject Tiger;
        public readonly NavigatorStructureObject Ied;
        public readonly NavigatorStructureObject Function;
        public readonly NavigatorStructureObject Instance;

        /// <summary>
        /// Passing null leaves FunctionID unset, which gives an instance without one.
        /// </summary>
        public ProjectTree(string functionID = OvercurrentFunctionID)
        {
            Root = Kernel.CreateRoot(DataStructureType.ConfigStruct, "Project");
            // The Tiger object is both the object type under test and the type of the IED node
            // below.
            Tiger = new TigerObject(Kernel);
            Ied = new NavigatorStructureObject(Kernel, "REM615_1", Tiger, Root);
            // The tests rely on this revision for SCLTypeData_4 and for the 4.0 description
            // folder.
            Ied.Dso.SetPropertyValue("ConPackRevision", "4.0");
            Ied.Dso.SetPropertyValue("Language", "EN");
            Ied.Dso.SetPropertyValue("Standard", "IEC");
            Function = new NavigatorStructureObject(Kernel, "Function", new PCMObjectType("Function", DataStructureObjectType.DATA_STRUCTURE_OBJECT_FUNCTION), Ied);
            Instance = new NavigatorStructureObject(Kernel, "Instance1", new PCMObjectType("Function instance", DataStructureObjectType.DATA_STRUCTURE_OBJECT_FUNCTION_INSTANCE), Function);
            if (functionID != null)
                Instance.Dso.SetPropertyValue("FunctionID", functionID);
        }
    }
}
