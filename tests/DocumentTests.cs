/*
 * Tests which document verbs the IED gets from files under the install root's Documents folder.
 * Each test writes empty files into a language and standard folder or into the common EN/IEC
 * folder, asks the Tiger object type for its document verbs, and checks each verb's path by its
 * caption. xUnit makes a new instance for every test, so the constructor's check and Dispose's
 * recursive delete run around each one.
 */
using System;
using System.IO;
using System.Linq;
using DRAVEVIO.PCM.ObjectTypes.FI;
using DRAVEVIO.PCM.PCMInterfaces.Tools;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Puts documents into &lt;install root&gt;/Documents, as an installation does, and removes them again.
    /// </summary>
    public class DocumentTests : IDisposable
    {
        /// <summary>
        /// Goes two levels up from the folder holding the TigerObject assembly: for
        /// root/bin/Debug/x.dll, GetParent gives root/bin, Parent gives root, and the result is
        /// root/Documents.
        /// </summary>
        private readonly string documents = Path.Combine(Directory.GetParent(Path.GetDirectoryName(typeof(TigerObject).Assembly.Location)).Parent.FullName, "Documents");
        private readonly string common;

        public DocumentTests()
        {
            // Dispose deletes this tree recursively, so a Documents folder that already exists
            // fails the test here rather than being removed afterwards.
            Assert.False(Directory.Exists(documents), documents + " is in the way");
            common = Path.Combine(documents, "EN", "IEC");
        }

        public void Dispose()
        {
            Directory.Delete(documents, true);
        }

        /// <summary>
        /// Creates the folder if needed, writes an empty file and returns its full path, which the
        /// tests compare against verb paths.
        /// </summary>
        private string Put(string folder, string name)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, name), "");
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// Single throws when no verb or more than one verb has the caption, so the lookup also
        /// checks that the caption is unique.
        /// </summary>
        private static string PathOf(PCMDocumentVerbCollection verbs, string caption)
        {
            return verbs.Single(v => v.Caption == caption).Path;
        }

        [Fact]
        public void Manuals_come_from_the_language_IEC_folder_or_else_the_common_folder()
        {
            // With Language DE and Standard ANSI, the operation manual is found in DE/IEC. The
            // installation manual exists only in the common folder and is taken from there.
            string operation = Put(Path.Combine(documents, "DE", "IEC"), "615 Series Operation Manual_F.pdf");
            string installation = Put(common, "615 Series Installation Manual_K.pdf");
            ProjectTree project = new ProjectTree();
            project.Ied.Dso.SetPropertyValue("Language", "DE");
            project.Ied.Dso.SetPropertyValue("Standard", "ANSI");

            PCMDocumentVerbCollection verbs = project.Tiger.GetDocumentVerbs(project.Ied);

            // Only the two files written here give verbs.
            Assert.Equal(2, verbs.Count);
            Assert.Equal(operation, PathOf(verbs, "Operation Manual"));
            Assert.Equal(installation, PathOf(verbs, "Installation Manual"));
        }

        [Fact]
        public void The_AR_helper_and_label_printing_get_their_arguments()
        {
            string technical = Put(common, "615 Series Technical Manual_F.pdf");
            string arHelper = Put(common, "AutoReclosingHelp.exe");
            string labelPrint = Put(common, "LabelPrint.exe");
            ProjectTree project = new ProjectTree();
            project.Ied.Dso.SetPropertyValue("OrderCode", "HAMBAEAGABA1BNA11F");
            // This second project never gets an OrderCode.
            ProjectTree noOrderCode = new ProjectTree();

            PCMDocumentVerbCollection verbs = project.Tiger.GetDocumentVerbs(project.Ied);

            // The helper's path is followed by '?', then the quoted technical manual path and a
            // fixed trailing argument.
            Assert.Equal(arHelper + "?\"" + technical + "\" 154", PathOf(verbs, "Auto-Reclosing Helper"));
            // Label printing gets a quoted subfolder of the common folder. It is BN for this order
            // code and default when there is no order code.
            Assert.Equal(labelPrint + "?\"" + common + Path.DirectorySeparatorChar + "BN\"", PathOf(verbs, "Label Printing"));
            Assert.Equal(labelPrint + "?\"" + common + Path.DirectorySeparatorChar + "default\"", PathOf(noOrderCode.Tiger.GetDocumentVerbs(noOrderCode.Ied), "Label Printing"));
        }
    }
}
