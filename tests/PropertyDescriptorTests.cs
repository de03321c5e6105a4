/*
 * Checks the object type's name, default type and revision, and that
 * DynamicEnumeratedValuesAttribute computes its values through its delegate from the object it is
 * given.
 */
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.ObjectTypes.FI;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger;
using DRAVEVIO.PCM.PCMInterfaces;
using Xunit;

namespace Tests
{
    public class PropertyDescriptorTests
    {
        [Fact]
        public void REM615_defaults_and_dynamic_enumerated_values()
        {
            Assert.Equal("REM615", new ProjectTree().Tiger.Name);
            Assert.Equal(REM615Type.REM615, PropertyDescriptors.DefaultType);
            Assert.Equal(REM615Revision.Rev_4_0, PropertyDescriptors.DefaultRevision);

            DataStructureObject dso = new DataStructureObject();
            dso.SetPropertyValue("Language", "EN");
            // The delegate reads Language from whatever object it receives, so the values follow
            // that object's properties.
            DynamicEnumeratedValuesAttribute attribute = new DynamicEnumeratedValuesAttribute(d => new[] { (string)d.GetPropertyValue("Language") });
            Assert.Equal(new[] { "EN" }, attribute.GetValues(dso));
        }
    }
}
