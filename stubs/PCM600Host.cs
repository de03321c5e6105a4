// Stand-in for the PCM600 host: the plain classes that the example and the tests build a project
// tree with (kernel, configuration data server, navigator, structure objects with a property bag),
// and the verbs that the host shows in an object's menu.
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces.CDSInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.NavigatorInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Plugin;

namespace DRAVEVIO.PCM.PCMInterfaces
{
    /// <summary>A menu entry of an object; Invoke does what the host does when a user picks it.</summary>
    public class PCMVerb
    {
        private readonly EventHandler<PCMVerbEventArgs> handler;

        public PCMVerb(string caption, EventHandler<PCMVerbEventArgs> handler) { Caption = caption; this.handler = handler; }
        public string Caption { get; private set; }
        public void Invoke(IPCMNavigatorStructureObject nso) { handler(this, new PCMVerbEventArgs(nso)); }
    }

    public class PCMVerbCollection : List<PCMVerb> { }

    public class PCMObjectType : IPCMObjectType
    {
        public PCMObjectType(string name, DataStructureObjectType type) { Name = name; Type = type; }
        public string Name { get; private set; }
        public DataStructureObjectType Type { get; private set; }
    }

    public class DataStructureObject : IDataStructureObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public bool HasProperty(string name) { return properties.ContainsKey(name); }
        public object GetPropertyValue(string name) { return properties[name]; }
        public void SetPropertyValue(string name, object value) { properties[name] = value; }
    }

    public class NavigatorStructureObject : IPCMNavigatorStructureObject
    {
        public NavigatorStructureObject(IPCMKernel kernel, string caption, IPCMObjectType objectType, IPCMNavigatorStructureObject parent)
        {
            Kernel = kernel;
            Caption = caption;
            PCMObjectType = objectType;
            Parent = parent;
            GuidValue = Guid.NewGuid();
            Dso = new DataStructureObject();
            Children = new List<IPCMNavigatorStructureObject>();
            if (parent != null)
                parent.Children.Add(this);
        }

        public string Caption { get; private set; }
        public Guid GuidValue { get; private set; }
        public IPCMObjectType PCMObjectType { get; private set; }
        public IDataStructureObject Dso { get; private set; }
        public IPCMKernel Kernel { get; private set; }
        public IPCMNavigatorStructureObject Parent { get; private set; }
        public IList<IPCMNavigatorStructureObject> Children { get; private set; }
    }

    public class ConfigurationDataServer : IPCMConfigurationDataServer
    {
        public event CDSResyncControlsEventHandler CDSResyncControlsEvent;

        /// <summary>Raises the resync event, as the host does after the configuration data changed.</summary>
        public void Resync()
        {
            if (CDSResyncControlsEvent != null)
                CDSResyncControlsEvent(this, EventArgs.Empty);
        }
    }

    public class Kernel : IPCMKernel, IPCMNavigator
    {
        private readonly Dictionary<DataStructureType, NavigatorStructure> structures = new Dictionary<DataStructureType, NavigatorStructure>();

        public Kernel() { ConfigurationDataServer = new ConfigurationDataServer(); }

        public ConfigurationDataServer ConfigurationDataServer { get; private set; }
        public IPCMNavigator Navigator { get { return this; } }

        public object GetServiceTool(string name)
        {
            return name == "ConfigurationDataServer" ? ConfigurationDataServer : null;
        }

        /// <summary>Makes the root object of a structure of the project.</summary>
        public NavigatorStructureObject CreateRoot(DataStructureType type, string caption)
        {
            NavigatorStructureObject root = new NavigatorStructureObject(this, caption, new PCMObjectType(caption, DataStructureObjectType.PROJECT), null);
            structures[type] = new NavigatorStructure(root);
            return root;
        }

        public IPCMNavigatorStructure GetStructure(DataStructureType type) { return structures[type]; }

        private class NavigatorStructure : IPCMNavigatorStructure
        {
            private readonly IPCMNavigatorStructureObject root;

            public NavigatorStructure(IPCMNavigatorStructureObject root) { this.root = root; }
            public IPCMNavigatorStructureObject GetRoot() { return root; }
        }
    }
}
