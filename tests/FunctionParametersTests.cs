/*
 * Tests the parameters that the Tiger object type returns for a function instance. The results
 * depend on the IED's setting group count, language and standard, and connectivity package
 * revision, and on the instance's FunctionID. Each test builds its own ProjectTree, changes one
 * property and compares parameter names, formats or the null result.
 */
using System;
using System.IO;
using System.Linq;
using DRAVEVIO.PCM.ObjectTypes.FI.PST;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using Xunit;

namespace Tests
{
    public class FunctionParametersTests
    {
        /// <summary>
        /// Reduces parameters to their NativeName values, so that both order and content are
        /// compared as one array.
        /// </summary>
        private static string[] Names(IParameterTypeData[] parameters)
        {
            return parameters.Select(p => p.NativeName).ToArray();
        }

        [Fact]
        public void Setting_parameters_are_given_for_each_setting_group()
        {
            ProjectTree project = new ProjectTree();

            // ProjectTree never sets NumberOfSettingGroups, so this default gives six setting
            // group copies followed by Operation.
            Assert.Equal(new[] { "StrVal_SG_1", "StrVal_SG_2", "StrVal_SG_3", "StrVal_SG_4", "StrVal_SG_5", "StrVal_SG_6", "Operation" },
                Names(project.Tiger.GetParametersUsingGuid(project.Instance)));

            ProjectTree twoGroups = new ProjectTree();
            twoGroups.Ied.Dso.SetPropertyValue("NumberOfSettingGroups", 2);
            // With two groups, only StrVal_SG_1 and StrVal_SG_2 stay before Operation.
            Assert.Equal(new[] { "StrVal_SG_1", "StrVal_SG_2", "Operation" }, Names(twoGroups.Tiger.GetParametersUsingGuid(twoGroups.Instance)));
        }

        [Fact]
        public void The_parameter_dispatcher_is_made_for_the_IED()
        {
            ProjectTree project = new ProjectTree();

            Assert.IsType<DRAVEVIO.PCM.ObjectTypes.FI.ParameterDispatcher.ParameterDispatcher>(project.Tiger.GetParameterDispatcher(project.Ied));
        }

        [Fact]
        public void An_IP_address_parameter_gets_the_dotted_format()
        {
            // A FunctionID whose function has one parameter. Assert.Single fails unless exactly
            // one is returned.
            ProjectTree project = new ProjectTree("9d2a4e11-0b7c-4c36-8f5e-7a1b3c5d9e02");

            ParameterData parameter = (ParameterData)Assert.Single(project.Tiger.GetParametersUsingGuid(project.Instance));
            Assert.Equal("IPAddress", parameter.NativeName);
            Assert.Equal("##0.##0.##0.##0", parameter.Format);
        }

        [Fact]
        public void Replaced_and_current_function_IDs_keep_only_their_parameters()
        {
            // These two IDs differ only in their last character, and each one gives its own single
            // parameter.
            ProjectTree replaced = new ProjectTree("fcd50ad1-0a9a-45da-b1fb-d5cb8e45c77b");
            ProjectTree current = new ProjectTree("fcd50ad1-0a9a-45da-b1fb-d5cb8e45c77a");

            Assert.Equal(new[] { "SPCSO1" }, Names(replaced.Tiger.GetParametersUsingGuid(replaced.Instance)));
            Assert.Equal(new[] { "Ind1" }, Names(current.Tiger.GetParametersUsingGuid(current.Instance)));
        }

        [Fact]
        public void A_language_or_standard_with_no_folder_falls_back_to_EN_IEC_with_a_warning()
        {
            ProjectTree project = new ProjectTree();
            project.Ied.Dso.SetPropertyValue("Language", "FI");
            project.Ied.Dso.SetPropertyValue("Standard", "ANSI");
            // Console is process-wide, so its writer is kept and restored in finally. A failing
            // assertion then cannot leave later output going into the StringWriter.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // FI and ANSI have no folders, yet the count is still the default seven, as it is
                // for EN/IEC.
                Assert.Equal(7, project.Tiger.GetParametersUsingGuid(project.Instance).Length);
            }
            finally
            {
                Console.SetOut(console);
            }
            // Each warning is prefixed with the instance caption and names the value that was not
            // found.
            Assert.Contains("WARNING: Instance1: Language not supported: FI.", output.ToString());
            Assert.Contains("WARNING: Instance1: Standard not supported: ANSI.", output.ToString());
        }

        [Fact]
        public void Only_a_function_instance_with_a_FunctionID_has_parameters()
        {
            ProjectTree project = new ProjectTree();
            ProjectTree noFunctionID = new ProjectTree(null);

            // The function node itself is not an instance, and the second instance has no
            // FunctionID. Both give null rather than an empty array.
            Assert.Null(project.Tiger.GetParametersUsingGuid(project.Function));
            Assert.Null(noFunctionID.Tiger.GetParametersUsingGuid(noFunctionID.Instance));
        }

        [Fact]
        public void An_IED_without_a_connectivity_package_revision_has_no_parameters_and_no_SCL_type_data()
        {
            ProjectTree project = new ProjectTree();
            // A second IED beside the first, without ConPackRevision, with its function and
            // instance reusing the first project's object types.
            NavigatorStructureObject ied = new NavigatorStructureObject(project.Kernel, "REM615_2", project.Tiger, project.Root);
            NavigatorStructureObject function = new NavigatorStructureObject(project.Kernel, "Function", project.Function.PCMObjectType, ied);
            NavigatorStructureObject instance = new NavigatorStructureObject(project.Kernel, "Instance1", project.Instance.PCMObjectType, function);
            instance.Dso.SetPropertyValue("FunctionID", ProjectTree.OvercurrentFunctionID);

            Assert.Null(project.Tiger.GetParametersUsingGuid(instance));
            // Without a revision, GetSCLTypeData also returns null for this IED.
            Assert.Null(project.Tiger.GetSCLTypeData(ied));
        }
    }
}
