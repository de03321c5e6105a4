/*
 * Tests the IED's verbs, the order code lookup and the ACT layout writer. Fault records is invoked
 * and its open form is checked. OrderNumber is prepared in steps before order codes are matched to
 * configurations, and the layout writer's XML file is read back and checked.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DRAVEVIO.FI.FaultRecordTool;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities;
using DRAVEVIO.PCM.PCMInterfaces;
using Xunit;

namespace Tests
{
    public class VerbTests
    {
        [Fact]
        public void Fault_records_opens_the_tool_with_the_EN_IEC_folder_when_the_language_has_none()
        {
            ProjectTree project = new ProjectTree();
            // XX has no language folder, so the tool is expected to open with EN/IEC.
            project.Ied.Dso.SetPropertyValue("Language", "XX");
            PCMVerbCollection verbs = project.Tiger.GetVerbs(project.Ied);
            // Exactly two verbs, in this order, so verbs[0] is Fault records.
            Assert.Equal(new[] { "Fault records", "Save ACT layout" }, verbs.Select(v => v.Caption));

            // The form stays open after Invoke returns, so it is found through
            // Application.OpenForms and closed at the end.
            verbs[0].Invoke(project.Ied);

            faultForm1 form = Application.OpenForms.OfType<faultForm1>().Single();
            string descriptionDirectory = Path.Combine(ConPackUtilities.GetDescriptionFileDirectory(project.Ied), "4.0");
            Assert.Equal("REM615_1", form.Text);
            // The first control holds the description directory, a newline, then the Language
            // Support path with literal backslashes.
            Assert.Equal(descriptionDirectory + "\n" + Path.Combine(descriptionDirectory, @"Language Support\EN\IEC\"), form.Controls[0].Text);
            form.Close();
        }

        [Fact]
        public void The_order_code_chooses_the_configuration_of_a_known_version()
        {
            ProjectTree project = new ProjectTree();
            OrderNumber orderNumber = new OrderNumber();
            // Loads the product types, the code document, the versions and the options, in this
            // order, before any lookup.
            orderNumber.Init_ProductTypes(project.Ied);
            orderNumber.Xml_LoadProductTypeCodesDoc(project.Ied);
            orderNumber.Xml_ReadOrderCode_Versions();
            orderNumber.InitOptions(project.Ied);

            // These codes differ in one character and choose different layouts.
            Assert.Equal("REM615_Conf_A_Layout", orderNumber.GetConfiguration_of_OrderCode(project.Ied, "HAMAAEAGABA1BNA11F").LayoutFile);
            Assert.Equal("REM615_Conf_B_Layout", orderNumber.GetConfiguration_of_OrderCode(project.Ied, "HAMBAEAGABA1BNA11F").LayoutFile);
            // A code matching no configuration gives null rather than throwing.
            Assert.Null(orderNumber.GetConfiguration_of_OrderCode(project.Ied, "HAMBAEAGABA1BNA11Z"));
        }

        [Fact]
        public void The_ACT_layout_lists_the_function_instances_of_the_IED()
        {
            ProjectTree project = new ProjectTree();
            NavigatorStructureObject second = new NavigatorStructureObject(project.Kernel, "Instance2", new PCMObjectType("Function instance", DataStructureObjectType.DATA_STRUCTURE_OBJECT_FUNCTION_INSTANCE), project.Function);
            second.Dso.SetPropertyValue("FunctionID", "fcd50ad1-0a9a-45da-b1fb-d5cb8e45c77a");
            // A temp file is used for the writer's output and deleted once the file is loaded.
            string file = Path.GetTempFileName();

            // The writer gets one instance but lists every function instance of its IED.
            new ACTLayoutWriter(project.Instance).WriteACTLayout(file);

            XmlDocument layout = new XmlDocument();
            layout.Load(file);
            File.Delete(file);
            Assert.Equal("REM615_1", layout.DocumentElement.GetAttribute("IED"));
            // One child element per instance in creation order, each with Caption and FunctionID.
            Assert.Equal(new[] { "Instance1 " + ProjectTree.OvercurrentFunctionID, "Instance2 fcd50ad1-0a9a-45da-b1fb-d5cb8e45c77a" },
                layout.DocumentElement.ChildNodes.Cast<XmlElement>().Select(e => e.GetAttribute("Caption") + " " + e.GetAttribute("FunctionID")));
        }
    }
}
