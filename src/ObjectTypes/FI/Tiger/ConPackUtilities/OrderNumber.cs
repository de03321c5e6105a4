using System.Collections.Generic;
using System.IO;
using System.Xml;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities
{
    /// <summary>
    /// A configuration of a product type, chosen by the 4th character of the order code.
    /// </summary>
    public class OptionSetConfiguration
    {
        public string LayoutFile;
    }

    /// <summary>
    /// The order code of an IED, read against the product type codes of the connectivity package.
    /// </summary>
    public class OrderNumber
    {
        private string productType;
        private XmlDocument productTypeCodesDoc;
        private readonly List<string> orderCodeVersions = new List<string>();
        private readonly Dictionary<string, OptionSetConfiguration> configurations = new Dictionary<string, OptionSetConfiguration>();
        private string orderCode;

        public void Init_ProductTypes(IPCMNavigatorStructureObject nso)
        {
            productType = TigerObject.GetParentIEDNso(nso).PCMObjectType.Name;
        }

        public void Xml_LoadProductTypeCodesDoc(IPCMNavigatorStructureObject nso)
        {
            productTypeCodesDoc = new XmlDocument();
            productTypeCodesDoc.XmlResolver = null;
            productTypeCodesDoc.Load(Path.Combine(ConPackUtilities.GetDescriptionFileDirectory(nso), "ProductTypeCodes.xml"));
        }

        /// <summary>
        /// Reads the order code versions of the product type: the last character of the code.
        /// </summary>
        public void Xml_ReadOrderCode_Versions()
        {
            foreach (XmlElement version in ProductTypeNode().SelectNodes("OrderCodeVersion"))
                orderCodeVersions.Add(version.GetAttribute("code"));
        }

        /// <summary>
        /// Reads the configurations of the product type: the 4th character of the code.
        /// </summary>
        public void InitOptions(IPCMNavigatorStructureObject nso)
        {
            foreach (XmlElement option in ProductTypeNode().SelectNodes("Configuration"))
            {
                OptionSetConfiguration configuration = new OptionSetConfiguration();
                configuration.LayoutFile = option.GetAttribute("LayoutFile");
                configurations[option.GetAttribute("code")] = configuration;
            }
        }

        public void Set(string code)
        {
            orderCode = code;
        }

        public string Get()
        {
            return orderCode;
        }

        /// <summary>
        /// The configuration of the order code, or null when the code's version is not one read.
        /// </summary>
        public OptionSetConfiguration GetConfiguration_of_OrderCode(IPCMNavigatorStructureObject nso, string code)
        {
            if (code == null || code.Length < 4 || !orderCodeVersions.Contains(code.Substring(code.Length - 1)))
                return null;
            OptionSetConfiguration configuration;
            configurations.TryGetValue(code.Substring(3, 1), out configuration);
            return configuration;
        }

        private XmlNode ProductTypeNode()
        {
            return productTypeCodesDoc.SelectSingleNode("/ProductTypeCodes/ProductType[@name='" + productType + "']");
        }
    }
}
