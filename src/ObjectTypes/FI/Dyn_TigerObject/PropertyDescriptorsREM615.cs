namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger
{
    /// <summary>
    /// The generated names of the Tiger object types.
    /// </summary>
    public static class Dyn_TigerObject
    {
        public const string REM615Name = "REM615";
    }

    /// <summary>
    /// The enumerated value lists that an EnumeratedValuesAttribute can name.
    /// </summary>
    public enum EnumeratedValueList
    {
        REM615Type,
        REM615Revision
    }

    /// <summary>
    /// Gives the values that a property of the data structure object can take.
    /// </summary>
    public delegate string[] GetDynamicEnumListContentsDelegate(DRAVEVIO.PCM.Data.IDataStructureObject dso);

    /// <summary>
    /// Broker of the property descriptors of an object type.
    /// </summary>
    public interface IPropertyDescriptorBroker
    {
    }
}
namespace DRAVEVIO.PCM.ObjectTypes.FI
{
    public enum REM615Type
    {
        REM615
    }

    public enum REM615Revision
    {
        Rev_4_0
    }

    /// <summary>
    /// The REM615 property descriptors: the type and revision of a new REM615 IED.
    /// </summary>
    public class PropertyDescriptorsREM615
    {
        public object GetDefaultType()
        {
            return REM615Type.REM615;
        }

        public object GetDefaultRevision()
        {
            return REM615Revision.Rev_4_0;
        }
    }
}
