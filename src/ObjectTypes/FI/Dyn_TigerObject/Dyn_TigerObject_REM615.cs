/*
 * Holds the REM615 name and IED type constants and exposes the default type and revision, both
 * read from one shared instance and cast to REM615-specific types.
 */
namespace DRAVEVIO.PCM.ObjectTypes.FI
{
    using DRAVEVIO.PCM.ObjectTypes.FI.Tiger;

    /// <summary>
    /// Class with all Property Descriptors
    /// </summary>
    public class PropertyDescriptors : PropertyDescriptorsREM615
    {
        public const string Name    = "REM615";
        public const string IedType = "REM615";
        private static string buildTest;
        private static PropertyDescriptors _desc;

        static PropertyDescriptors()
        {
            // The static constructor fills _desc before any static member is first used, so both
            // accessors below read this same instance.
            _desc = new PropertyDescriptors();
            buildTest = Dyn_TigerObject.REM615Name;
        }

        public static REM615Type DefaultType { get { return (REM615Type)_desc.GetDefaultType(); } }
        public static REM615Revision DefaultRevision { get { return (REM615Revision)_desc.GetDefaultRevision(); } }
    }
}
