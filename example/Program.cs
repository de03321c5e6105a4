/*
 * Builds a project tree in memory: a project root, an IED whose object type is the TigerObject
 * itself, and a function with one instance under that IED. It then sets the IED properties that
 * the plug-in reads through ConPackUtilities. Each plug-in call receives the IED or one of its
 * children, so the plug-in finds the IED by walking Parent links. The temporary SCL folders are
 * counted on disk between calls. Dispose runs before GetVerbs, which still works because GetVerbs
 * keeps no state.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.ObjectTypes.FI;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools;

namespace Example
{
    /// <summary>
    /// Does PCM600's part: builds a project with one REM615 IED, loads the object type with the
    /// kernel, opens the project and prints the result of each call. With a verb's caption as its
    /// argument, it runs that verb of the IED instead.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The Windows Forms windows that RunVerb may run a message loop for expect a
        /// single-threaded apartment thread.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Kernel kernel = new Kernel();
            // CreateRoot also registers the root under ConfigStruct, so
            // kernel.GetStructure(ConfigStruct).GetRoot() returns this object later.
            NavigatorStructureObject root = kernel.CreateRoot(DataStructureType.ConfigStruct, "Example project");
            TigerObject tiger = new TigerObject(kernel);
            // Passing tiger as the object type is what makes GetParentIEDNso stop here, because
            // TigerObject.Type returns IED. The constructor also adds the new node to
            // root.Children.
            NavigatorStructureObject ied = new NavigatorStructureObject(kernel, "REM615_1", tiger, root);
            // ConPackRevision picks both the AD folder name ("3.0") and the SCL type data version:
            // major 3 is below 4, so GetSCLTypeData takes the V2 branch.
            ied.Dso.SetPropertyValue("OrderCode", "HAMBAEAGABA1BNA11F");
            ied.Dso.SetPropertyValue("ConPackRevision", "3.0");
            ied.Dso.SetPropertyValue("Language", "EN");
            ied.Dso.SetPropertyValue("Standard", "IEC");
            // GetIEDProperty returns this value through ToString, so 6 comes back as "6" and
            // GetNumberOfSettingGroups parses it to 6.
            ied.Dso.SetPropertyValue("NumberOfSettingGroups", 6);
            ied.Dso.SetPropertyValue("CRWOngoing", true);
            NavigatorStructureObject function = new NavigatorStructureObject(kernel, "PHLPTOC", new PCMObjectType("Function", DataStructureObjectType.DATA_STRUCTURE_OBJECT_FUNCTION), ied);
            function.Dso.SetPropertyValue("guidPairs", "");
            // The instance's parent is the function, whose parent is the IED.
            // GetParentIEDNso(instance) therefore climbs two levels to reach REM615_1.
            NavigatorStructureObject instance = new NavigatorStructureObject(kernel, "PHLPTOC1", new PCMObjectType("Function instance", DataStructureObjectType.DATA_STRUCTURE_OBJECT_FUNCTION_INSTANCE), function);
            instance.Dso.SetPropertyValue("FunctionID", "3b0f7c52-6d1e-4f0a-9a57-1c2e8d4b6a01");
            instance.Dso.SetPropertyValue("FunctionRevision", "1.0");

            PrintIED("Before ProjectOpen", ied);
            // Passes the machine name, the project caption and the root GUID in the default
            // hyphenated form, for the Post phase of the hook.
            tiger.ProjectOpen(Environment.MachineName, root.Caption, root.GuidValue.ToString(), HookPhase.Post);
            PrintIED("After ProjectOpen", ied);

            // With an argument, only the verb runs and the method returns; the listings and
            // Dispose below are skipped.
            if (args.Length > 0)
            {
                RunVerb(tiger, ied, args[0]);
                return;
            }

            Console.WriteLine("Parameters of " + instance.Caption + ":");
            foreach (IParameterTypeData parameter in tiger.GetParametersUsingGuid(instance))
                Console.WriteLine("  " + parameter.NativeName + " (" + parameter.Category + ")");
            Console.WriteLine("Parameter dispatcher: " + tiger.GetParameterDispatcher(ied));

            Console.WriteLine("Documents:");
            foreach (PCMDocumentVerb document in tiger.GetDocumentVerbs(ied))
                Console.WriteLine("  " + document.Caption + ": " + document.Path);

            // The folder count right after GetSCLTypeData shows whether that call left a temporary
            // folder for this IED on disk.
            Console.WriteLine("SCL type data: " + tiger.GetSCLTypeData(ied).GetType().Name + ", temporary folders: " + SCLTempFolderCount(ied));
            Console.WriteLine("Transaction dispatcher: " + tiger.GetTransactionDispatcher(ied) + ", temporary folders: " + SCLTempFolderCount(ied));
            // The calls from here on run after the SCL calls above, so their console output comes
            // after both folder counts.
            tiger.Unload_ad_documents(ied);
            Console.WriteLine("IED update manager: " + tiger.GetIEDUMDispatcher() + ", " + tiger.GetIEDUMTypeDataBroker());
            // Dispose calls DeleteSCLDispatcherTempFiles. GetVerbs still works afterwards because
            // it only reads resource strings.
            tiger.Dispose();

            Console.WriteLine("Verbs:");
            foreach (PCMVerb verb in tiger.GetVerbs(ied))
                Console.WriteLine("  " + verb.Caption);

            Console.WriteLine("Property descriptors: " + PropertyDescriptors.Name + ", " + PropertyDescriptors.DefaultType + ", " + PropertyDescriptors.DefaultRevision);
        }

        private static void PrintIED(string title, IPCMNavigatorStructureObject ied)
        {
            Console.WriteLine(title + ": " + ied.Caption + " (" + ied.PCMObjectType.Name + ")");
            // The host's property bag indexes a dictionary directly, so a name that was never set
            // would throw KeyNotFoundException. Every one of these names is set in Main before the
            // first call.
            foreach (string name in new[] { "OrderCode", "ConPackRevision", "Language", "Standard", "NumberOfSettingGroups", "CRWOngoing" })
                Console.WriteLine("  " + name + " = " + ied.Dso.GetPropertyValue(name));
        }

        private static int SCLTempFolderCount(IPCMNavigatorStructureObject ied)
        {
            // Format "N" gives the 32 hex digits without hyphens, which matches the
            // SCL_<guid>_<random> folder names made by the SCLTypeData_2 constructor. Only this
            // IED's folders are counted.
            return Directory.GetDirectories(Path.GetTempPath(), "SCL_" + ied.GuidValue.ToString("N") + "_*").Length;
        }

        /// <summary>
        /// Picks the verb from the IED's menu, and keeps a message loop while the window it opened is open.
        /// </summary>
        private static void RunVerb(TigerObject tiger, IPCMNavigatorStructureObject ied, string caption)
        {
            // The captions come from localized resources, so the argument must match the text for
            // the current UI culture.
            foreach (PCMVerb verb in tiger.GetVerbs(ied))
            {
                // String inequality here is ordinal and case-sensitive, so a different case or
                // extra spaces miss the verb.
                if (verb.Caption != caption)
                    continue;
                verb.Invoke(ied);
                // If the verb opened a window, Application.Run on the first open form blocks until
                // that form closes. If it opened no window, the method returns at once.
                if (Application.OpenForms.Count > 0)
                    Application.Run(Application.OpenForms[0]);
                // Only the first verb with a matching caption runs.
                return;
            }
            Console.WriteLine("No verb " + caption);
        }
    }
}
