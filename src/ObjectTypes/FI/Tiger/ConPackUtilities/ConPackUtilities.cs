using System.Collections.Generic;
using System.IO;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities
{
    /// <summary>
    /// The connectivity package version of an IED.
    /// </summary>
    public class OrderCodeVersionInfo
    {
        /// <summary>
        /// The text as stored on the IED, e.g. "3.0"; used both as a folder name and for its major
        /// number.
        /// </summary>
        public string ConPack_Version;
    }

    /// <summary>
    /// Helpers reading the install layout and the IED properties of the connectivity package.
    /// </summary>
    public static class ConPackUtilities
    {
        public static OrderNumber OrderNumber;

        /// <summary>
        /// The application designs directory: the plug-in lies two folders below the install root.
        /// </summary>
        public static string GetDescriptionFileDirectory(IPCMNavigatorStructureObject nso)
        {
            string pcmDir = Path.GetDirectoryName(typeof(ConPackUtilities).Assembly.Location);
            // Two levels above the plug-in folder: C:\Install\Bin\Plugins\x.dll gives C:\Install,
            // so C:\Install\Application Designs. With fewer than two levels above a drive root,
            // Parent is null and this throws.
            pcmDir = Directory.GetParent(pcmDir).Parent.FullName;
            return Path.Combine(pcmDir, TigerObject.APPLICATION_DESIGNS_PATH);
        }

        /// <summary>
        /// The IED's connectivity package version, or null when the IED has none.
        /// </summary>
        public static OrderCodeVersionInfo GetOrderCodeVersionInfo(IPCMNavigatorStructureObject nso)
        {
            // A null default tells a missing revision apart; any stored value is taken through
            // ToString.
            string version = GetIEDProperty(nso, "ConPackRevision", null);
            if (version == null)
                return null;
            OrderCodeVersionInfo info = new OrderCodeVersionInfo();
            info.ConPack_Version = version;
            return info;
        }

        public static string GetLanguage(IPCMNavigatorStructureObject nso)
        {
            return GetIEDProperty(nso, "Language", "EN");
        }

        public static string GetStandard(IPCMNavigatorStructureObject nso)
        {
            return GetIEDProperty(nso, "Standard", "IEC");
        }

        /// <summary>
        /// The application description: &lt;description dir&gt;/&lt;version&gt;/&lt;IED object type&gt;_AD.xml,
        /// or null when the IED has no connectivity package version.
        /// </summary>
        public static string GetADFilePath(IPCMNavigatorStructureObject nso)
        {
            IPCMNavigatorStructureObject iedNso = TigerObject.GetParentIEDNso(nso);
            OrderCodeVersionInfo info = GetOrderCodeVersionInfo(nso);
            // Also covers an nso under no IED: GetIEDProperty then gives the null default, so
            // iedNso is never dereferenced while null.
            if (info == null)
                return null;
            return Path.Combine(Path.Combine(GetDescriptionFileDirectory(nso), info.ConPack_Version), iedNso.PCMObjectType.Name + "_AD.xml");
        }

        /// <summary>
        /// The nearest ancestor of the given type, or null.
        /// </summary>
        public static IPCMNavigatorStructureObject GetParentNso(IPCMNavigatorStructureObject nso, DataStructureObjectType type)
        {
            // Starts at the parent, so nso itself never matches; reaching the root without a match
            // gives null.
            for (IPCMNavigatorStructureObject parent = nso.Parent; parent != null; parent = parent.Parent)
            {
                if (parent.PCMObjectType.Type == type)
                    return parent;
            }
            return null;
        }

        /// <summary>
        /// Every descendant of the given type.
        /// </summary>
        public static List<IPCMNavigatorStructureObject> GetChildNsos(IPCMNavigatorStructureObject nso, DataStructureObjectType type)
        {
            List<IPCMNavigatorStructureObject> nsos = new List<IPCMNavigatorStructureObject>();
            foreach (IPCMNavigatorStructureObject child in nso.Children)
            {
                // Depth-first, a child before its descendants; a match's own descendants are still
                // searched, and nso itself is left out.
                if (child.PCMObjectType.Type == type)
                    nsos.Add(child);
                nsos.AddRange(GetChildNsos(child, type));
            }
            return nsos;
        }

        public static void SetCRWOngoing(IPCMNavigatorStructureObject nso, bool value)
        {
            // Throws NullReferenceException when nso lies under no IED.
            TigerObject.GetParentIEDNso(nso).Dso.SetPropertyValue("CRWOngoing", value);
        }

        /// <summary>
        /// A property of the nso's IED as text, or the default when the IED has none.
        /// </summary>
        internal static string GetIEDProperty(IPCMNavigatorStructureObject nso, string name, string defaultValue)
        {
            IPCMNavigatorStructureObject iedNso = TigerObject.GetParentIEDNso(nso);
            // HasProperty first, so a missing name gives the default before GetPropertyValue is
            // reached; a null value gives it too.
            if (iedNso == null || !iedNso.Dso.HasProperty(name) || iedNso.Dso.GetPropertyValue(name) == null)
                return defaultValue;
            // Non-string values come back as their ToString: int 6 gives "6", true gives "True".
            return iedNso.Dso.GetPropertyValue(name).ToString();
        }
    }
}
