namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger
{
    using System;

    /// <summary>
    /// Attribute designating that the property VALUE is enumerated, i.e., that it
    /// can only have one of a few standard values. 
    /// </summary>
    public class EnumeratedValuesAttribute : Attribute
    {
        EnumeratedValueList list;

        public EnumeratedValuesAttribute(EnumeratedValueList list) { this.list = list; }
        public EnumeratedValueList Values { get { return list; } }
    }

    /// <summary>
    /// Allowed values come from the delegate per object, not a fixed list.
    /// </summary>
    public class DynamicEnumeratedValuesAttribute : Attribute
    {
        GetDynamicEnumListContentsDelegate getter;

        public DynamicEnumeratedValuesAttribute(GetDynamicEnumListContentsDelegate getter) { this.getter = getter; }
        /// <summary>
        /// Invoked on every call, uncached, so results may vary between calls.
        /// </summary>
        public string[] GetValues(DRAVEVIO.PCM.Data.IDataStructureObject dso) { return getter(dso); }
    }
}
