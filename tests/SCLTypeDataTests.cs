/*
 * Tests GetSCLTypeData and the per-IED caches it fills: a temp folder and two XML documents keyed
 * by the IED's GuidValue. GetTransactionDispatcher deletes the folders and drops the documents.
 * Unload_ad_documents removes one IED's entries, or the whole cache when given null, and the next
 * call loads them again. Tests that do not call the dispatcher end with Dispose.
 */
using System.IO;
using System.Xml;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.SCL;
using Xunit;

namespace Tests
{
    public class SCLTypeDataTests
    {
        [Fact]
        public void The_transaction_dispatcher_deletes_the_SCL_folders_and_drops_the_AD_documents()
        {
            ProjectTree project = new ProjectTree();

            // The first call creates one temp folder and loads the ApplicationDescription and
            // TypeData documents.
            Assert.IsType<SCLTypeData_4>(project.Tiger.GetSCLTypeData(project.Ied));
            string folder = Assert.Single(project.Tiger.l_SclDispTempFolders);
            Assert.True(Directory.Exists(folder));
            Assert.Equal("ApplicationDescription", project.Tiger.ad_documents[project.Ied.GuidValue].DocumentElement.LocalName);
            Assert.Equal("TypeData", project.Tiger.ad_type_data_documents[project.Ied.GuidValue].DocumentElement.LocalName);

            // Apart from returning the dispatcher, this call deletes the folder, empties the
            // folder list and makes both documents read as null.
            Assert.NotNull(project.Tiger.GetTransactionDispatcher(project.Ied));

            Assert.False(Directory.Exists(folder));
            Assert.Empty(project.Tiger.l_SclDispTempFolders);
            Assert.Null(project.Tiger.ad_documents[project.Ied.GuidValue]);
            Assert.Null(project.Tiger.ad_type_data_documents[project.Ied.GuidValue]);
        }

        [Fact]
        public void A_revision_before_4_gets_the_version_2_type_data()
        {
            ProjectTree project = new ProjectTree();
            // A revision below 4 gives SCLTypeData_2. Both caches hold empty documents for the IED
            // before the call.
            project.Ied.Dso.SetPropertyValue("ConPackRevision", "3.1");
            project.Tiger.ad_documents[project.Ied.GuidValue] = new XmlDocument();
            project.Tiger.ad_type_data_documents[project.Ied.GuidValue] = new XmlDocument();

            Assert.IsType<SCLTypeData_2>(project.Tiger.GetSCLTypeData(project.Ied));
            // Dispose is called here because the transaction dispatcher, which otherwise clears
            // the caches, is not used.
            project.Tiger.Dispose();
        }

        [Fact]
        public void Unloaded_AD_documents_are_loaded_again()
        {
            ProjectTree project = new ProjectTree();
            project.Tiger.GetSCLTypeData(project.Ied);
            XmlDocument first = project.Tiger.ad_documents[project.Ied.GuidValue];

            // Unloading one IED removes its key, so the next call loads a new document object.
            project.Tiger.Unload_ad_documents(project.Ied);
            Assert.False(project.Tiger.ad_documents.ContainsKey(project.Ied.GuidValue));
            project.Tiger.GetSCLTypeData(project.Ied);
            Assert.NotSame(first, project.Tiger.ad_documents[project.Ied.GuidValue]);

            // Null unloads every IED and sets the dictionary to null. The next call creates it
            // again.
            project.Tiger.Unload_ad_documents(null);
            Assert.Null(project.Tiger.ad_documents);
            project.Tiger.GetSCLTypeData(project.Ied);
            Assert.NotNull(project.Tiger.ad_type_data_documents[project.Ied.GuidValue]);
            project.Tiger.Dispose();
        }
    }
}
