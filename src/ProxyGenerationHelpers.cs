/*
 * Data holders here tie WSDL services, port types, bindings and ports to the names derived for
 * them, and a static helper gathers every service description and schema that a main WSDL reaches
 * through imports and includes. ServiceInfoList groups port types under the service that owns
 * them. PortTypeInfo collects the operations used from each port type. WarningSystem keeps one
 * process-wide list of warning messages that any caller can add to or clear.
 * GlobalServiceDescription walks imports recursively, tracking namespaces already visited, and
 * quietly skips any import or include that fails to load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services.Description;
using System.Xml;
using System.Xml.Serialization;

namespace ProxyGeneration
{
    /// <summary>
    /// Pairs a WSDL binding with its derived name and the PortTypeInfo it implements; all three are
    /// fixed at construction and exposed read-only.
    /// </summary>
    class BindingInfo
    {
        Binding _binding;
        string _tdName;
        PortTypeInfo _portType;

        internal Binding Binding
        {
            get { return _binding; }
        }

        internal String TDName
        {
            get { return _tdName; }
        }

        internal PortTypeInfo PortType
        {
            get { return _portType; }
        }

        /// <summary>
        /// Builds a new qualified name on each call from the binding name and the target namespace
        /// of the description that owns the binding, so it needs the binding to belong to a
        /// ServiceDescription.
        /// </summary>
        internal XmlQualifiedName BindingQualifiedName
        {
            get
            {
                return new XmlQualifiedName(_binding.Name, _binding.ServiceDescription.TargetNamespace);
            }
        }

        internal BindingInfo(Binding binding, string tdName, PortTypeInfo portType)
        {
            _binding = binding;
            _tdName = tdName;
            _portType = portType;
        }
    }

    /// <summary>
    /// Pairs a WSDL port with the BindingInfo it uses; both are set once by the constructor.
    /// </summary>
    class PortInfo
    {
        System.Web.Services.Description.Port _port;
        BindingInfo _binding;

        internal Port Port
        {
            get { return _port; }
        }

        internal BindingInfo Binding
        {
            get { return _binding; }
        }

        internal PortInfo(Port port, BindingInfo binding)
        {
            _binding = binding;
            _port = port;
        }
    }

    /// <summary>
    /// Holds one ServiceInfo per distinct Service object, in the order services were first added.
    /// </summary>
    class ServiceInfoList
    {
        List<ServiceInfo> _serviceInfoList = null;

        internal ServiceInfoList()
        {
            _serviceInfoList = new List<ServiceInfo>();
        }

        /// <summary>
        /// Finds the ServiceInfo for the service, or creates and stores one, then records the port
        /// type under it and returns both through the out parameters. Repeated calls for the same
        /// service and port type add the port type again.
        /// </summary>
        internal void AddServicePortTypePair(System.Web.Services.Description.Service serviceToAdd, PortType portTypeToAdd,
                                    string portTypeTDName, out ServiceInfo servInfo, out PortTypeInfo portTypeInfo)
        {
            bool foundService = false;
            servInfo = null;
            // The derived service name is computed on every call but is only used when a new
            // ServiceInfo has to be created.
            string serviceToAddTDName = proxyGenerationUtilities.MakeSalName(serviceToAdd.Name);

            foreach (ServiceInfo sInfo in _serviceInfoList)
            {
                // Matches by object reference, so two distinct Service objects with the same name
                // produce two entries.
                if (sInfo.ServiceUsed == serviceToAdd)
                {
                    servInfo = sInfo;
                    foundService = true;
                    break;
                }
            }

            if (foundService == false)
            {
                servInfo = new ServiceInfo(serviceToAdd, serviceToAddTDName, portTypeToAdd, portTypeTDName);
                // The four-argument constructor has already stored the port type at index 0, so
                // that entry is the one just added.
                portTypeInfo = servInfo[0];

                _serviceInfoList.Add(servInfo);
            }
            else
            {
                // The port type is appended to the existing service, and the newly created
                // PortTypeInfo comes back through the out parameter.
                servInfo.AddPortType(portTypeToAdd, portTypeTDName, out portTypeInfo);
            }
        }
    }

    /// <summary>
    /// Holds a service, its derived name and the port types recorded for it, in the order they were
    /// added; the indexer reads or replaces them by position.
    /// </summary>
    class ServiceInfo : IComparable<ServiceInfo>
    {
        Service _service;
        List<PortTypeInfo> _porttypes;
        string _tdName;

        internal string TDName
        { get { return _tdName; } }

        internal Service ServiceUsed
        { get { return _service; } set { _service = value; } }

        internal PortTypeInfo this[int index]
        {
            get { return _porttypes[index]; }
            set { _porttypes[index] = value; }
        }

        /// <summary>
        /// Starts with an empty port type list, unlike the next constructor, which seeds it with
        /// one entry.
        /// </summary>
        internal ServiceInfo(Service serviceUsed, string tdName)
        {
            _service = serviceUsed;
            _porttypes = new List<PortTypeInfo>();
            _tdName = tdName;
        }

        internal ServiceInfo(Service serviceUsed, string tdName, PortType portTypeUsed, string portTypeTDName)
        {
            _service = serviceUsed;
            _porttypes = new List<PortTypeInfo>();
            _porttypes.Add(new PortTypeInfo(portTypeUsed, portTypeTDName));
            _tdName = tdName;
        }

        internal void AddPortType(PortType pt, string tdName, out PortTypeInfo ptInfo)
        {
            ptInfo = new PortTypeInfo(pt, tdName);
            _porttypes.Add(ptInfo);
        }

        /// <summary>
        /// Orders by service name with String.Compare, which compares by culture rather than
        /// ordinal and places a null name first.
        /// </summary>
        int IComparable<ServiceInfo>.CompareTo(ServiceInfo serviceInfo2)
        {
            return String.Compare(_service.Name, serviceInfo2.ServiceUsed.Name);
        }
    }

    /// <summary>
    /// Holds a port type, its derived name, a flag that callers set to mark that a binding exists,
    /// and the operations chosen for it, in the order they were added.
    /// </summary>
    class PortTypeInfo
    {
        PortType _portType;
        string _tdName;
        List<GlobalOperation> _myOperations;
        bool _hasBinding;

        internal PortType PortType
        {
            get { return _portType; }
        }

        internal String TDName
        {
            get { return _tdName; }
        }

        internal XmlQualifiedName PortTypeQualifiedName
        {
            get
            {
                return new XmlQualifiedName(_portType.Name, _portType.ServiceDescription.TargetNamespace);
            }
        }

        internal Boolean HasBinding
        {
            get { return _hasBinding; }
            set { _hasBinding = value; }
        }

        internal List<GlobalOperation> UsedOperations
        {
            get { return _myOperations; }
        }

        internal PortTypeInfo(PortType pt, string tdName)
        {
            _portType = pt;
            _tdName = tdName;
            _myOperations = new List<GlobalOperation>();
        }

        internal void AddOperation(GlobalOperation op)
        {
            _myOperations.Add(op);
        }

        /// <summary>
        /// A linear search that returns the first operation whose WSDL operation name matches
        /// exactly, or null if none does.
        /// </summary>
        internal GlobalOperation FindOperation(String opName)
        {
            foreach (GlobalOperation op in _myOperations)
            {
                if (op.Operation.Name == opName)
                {
                    return op;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Collects warning text in a static list, so every caller in the process shares the same
    /// messages until Clear is called.
    /// </summary>
    public class WarningSystem
    {
        /// <summary>
        /// The getters and methods below recreate the list if it is ever null, but NumMembers reads
        /// Count without that guard.
        /// </summary>
        static List<String> _messages = new List<String>();

        static public int NumMembers
        {
            get
            {
                return _messages.Count;
            }
        }

        static public List<string> Messages
        {
            get
            {
                if (_messages == null)
                {
                    _messages = new List<String>();
                }
                return _messages;
            }
        }

        /// ------------------------------------------
        /// <function>
        ///     <name>Clear</name>
        ///     <description> Clears the list of warning messages
        ///     </description>
        ///     <inputs>
        ///     </inputs>
        /// </function>
        static public void Clear()
        {
            if (_messages == null)
            {
                _messages = new List<String>();
            }
            _messages.Clear();
        }

        static public void Add(String newMsg)
        {
            if (_messages == null)
            {
                _messages = new List<String>();
            }
            _messages.Add(newMsg);
        }
    }

    class GlobalServiceDescription
    {
        ServiceDescription _serviceDescription;


        internal GlobalServiceDescription(ServiceDescription serviceDesc)
        {
            _serviceDescription = serviceDesc;
        }

        /// <summary>
        /// Drops anything up to and including the first colon, so "tns:Order" gives "Order". A
        /// colon at index 0 keeps the whole name, and a null name gives an empty string.
        /// </summary>
        internal static string GetNameFromXMLQualifiedName(XmlQualifiedName qName)
        {
            if (qName != null)
            {
                string name = qName.Name;
                int colonIndex = name.IndexOf(':');
                
                if (colonIndex > 0)
                {
                    return name.Substring(colonIndex + 1, name.Length - colonIndex - 1);
                }
                else
                {
                    return name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Yields lazily, so the collection is walked only while the caller enumerates, visiting
        /// each description's bindings in turn.
        /// </summary>
        internal IEnumerable<Binding> GetBindingEnumerator(ServiceDescriptionCollection sdCollect)
        {
            foreach (ServiceDescription sd in sdCollect)
            {
                foreach (Binding b in sd.Bindings)
                {
                    yield return b;
                }
            }
        }

        internal IEnumerable<Service> GetServiceEnumerator(ServiceDescriptionCollection sdCollect)
        {
            foreach (ServiceDescription sd in sdCollect)
            {
                foreach (Service s in sd.Services)
                {
                    yield return s;
                }
            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        /// The BuildServiceDescriptionCollection method builds the set of service descriptions, recursively loading the imported WSDL and XSD documents.
        /// </summary>
        /// <param name="mainSD">The main service description.</param>
        ///
        internal static ServiceDescriptionCollection BuildServiceDescriptionCollection(ServiceDescription mainSD)
        {
            ServiceDescriptionCollection sdCollect = new ServiceDescriptionCollection();
            Dictionary<string, string> usedNamespaces = new Dictionary<string, string>();
         
            sdCollect.Add(mainSD);

            // Seeding the main namespace stops imports that point back to it from being loaded
            // again.
            usedNamespaces.Add(mainSD.TargetNamespace, mainSD.TargetNamespace);
            BuildServiceDescriptionCollectionRec(mainSD, sdCollect, usedNamespaces, mainSD);
            return sdCollect;
        }

        /// <summary>
        /// Depth-first: each import whose namespace has not been seen is loaded, and new
        /// descriptions are searched for their own imports in turn.
        /// </summary>
        private static void BuildServiceDescriptionCollectionRec(ServiceDescription currSD, ServiceDescriptionCollection sdCollection, Dictionary<string, string> usedNamespaces, ServiceDescription mainSD)
        {
            foreach (System.Web.Services.Description.Import imp in currSD.Imports)
            {
                ServiceDescription newSD;

                // The namespace is marked as used before loading, so a failed load is not retried
                // for another import with the same namespace.
                if (!usedNamespaces.ContainsKey(imp.Namespace))
                {
                    usedNamespaces.Add(imp.Namespace, imp.Namespace);

                    // You might get here if this is a URL to an imported XSD
                    newSD = LoadServiceDescription(imp.Location, imp.Namespace, mainSD);

                    // The contains check keeps the recursion from descending into a description
                    // already in the collection.
                    if (newSD != null && !sdCollection.Contains(newSD))
                    {
                        sdCollection.Add(newSD);

                        // recursively watch for imports
                        BuildServiceDescriptionCollectionRec(newSD, sdCollection, usedNamespaces, mainSD);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the import location as a WSDL document unless the namespace ends in ".xsd". If
        /// that read fails, it adds the location as a schema to the given description instead. On
        /// the schema path the given description is returned unchanged.
        /// </summary>
        private static ServiceDescription LoadServiceDescription(string uriName, string nsName, ServiceDescription sd)
        {
            var flagToLoadXSD = nsName.EndsWith(".XSD", StringComparison.OrdinalIgnoreCase);

            if (!flagToLoadXSD)
            {
                if (uriName.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    XmlReader wsdlReader = null;
                    try
                    {
                        // If the reader cannot be created, it stays null, the read below fails,
                        // and the schema path is taken.
                        wsdlReader = XmlReader.Create(uriName);
                    }
                    catch { }
                    
                    try
                    {
                        sd = ServiceDescription.Read(wsdlReader);
                    }
                    catch
                    {
                        // Any WSDL read failure is treated as a sign that the location holds a
                        // schema.
                        flagToLoadXSD = true;
                    }
                    finally
                    {
                        if (wsdlReader != null)
                        {
                            wsdlReader.Close();
                        }
                    }
                }
                else
                {
                    try
                    {
                        // Locations that do not start with "http" go through
                        // ServiceDescription.Read, which treats the string as a file path or URL.
                        sd = ServiceDescription.Read(uriName);
                    }
                    catch
                    {
                        flagToLoadXSD = true;
                    }
                }
            }

            if (flagToLoadXSD)
            {
                LoadXSDImport(uriName, nsName, sd);
            }
            return sd;
        }

        /// <summary>
        /// Adds the schema at the location to the description's Types schemas, keyed by the
        /// namespace string turned into a Uri; any read or Uri error is swallowed and nothing is
        /// added.
        /// </summary>
        private static void LoadXSDImport(string uriName, string nsName, ServiceDescription sd)
        {
            var xmlSchemaMngr = sd.Types.Schemas;

            if (!xmlSchemaMngr.Contains(nsName))
            {
                try
                {
                    using (var reader = XmlReader.Create(uriName))
                    {
                        var xmlSchema = System.Xml.Schema.XmlSchema.Read(reader, null);

                        xmlSchemaMngr.Add(xmlSchema, new Uri(nsName));
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Loads the schema behind each include or import of every schema in the description's
        /// Types section, so that type resolution can see them.
        /// </summary>
        internal static void ImportTypesImports(ServiceDescription sd, string hostPath, XmlResolver resolver)
        {
            XmlSchemas xmlSchemaManager = sd.Types.Schemas;
            // Without a resolver the settings stay null, and XmlReader.Create then uses its
            // default settings.
            XmlReaderSettings settings = resolver != null ? new XmlReaderSettings { XmlResolver = resolver } : null;

            foreach (System.Xml.Schema.XmlSchema xmlSchema in xmlSchemaManager)
            {
                ImportSchema(xmlSchema, hostPath, settings);
            }
        }

        /// <summary>
        /// Fills in each external reference's Schema with the document it points to, recursing when
        /// that document has its own includes. A failure on one reference is swallowed so the
        /// others are still tried.
        /// </summary>
        private static void ImportSchema(System.Xml.Schema.XmlSchema schema, string hostPath, XmlReaderSettings settings)
        {
            foreach (System.Xml.Schema.XmlSchemaExternal impSchema in schema.Includes)
            {
                try
                {
                    if (impSchema != null)
                    {
                        var uri = impSchema.SchemaLocation;
                        if (!string.IsNullOrEmpty(uri))
                        {
                            XmlReader reader = null;

                            // A location that exists as a local file is opened directly, without
                            // the resolver settings.
                            if (System.IO.File.Exists(uri))
                            {
                                reader = XmlReader.Create(uri);
                            }
                            else
                            {
                                // Relative locations are joined to the host path with "/", so host
                                // "C:/svc" and "types.xsd" give "C:/svc/types.xsd"; with a null
                                // host path the location is used as is.
                                if (!uri.StartsWith("http:") && !uri.StartsWith("https:") && hostPath != null)
                                {
                                    uri = hostPath + "/" + uri;
                                }
                                reader = XmlReader.Create(uri, settings);
                            }

                            if (reader != null)
                            {
                                impSchema.Schema = System.Xml.Schema.XmlSchema.Read(reader, null);
                                reader.Close();
                                // Recursion depth follows the include chain, and schemas that
                                // include each other in a cycle have no guard here.
                                if (impSchema.Schema.Includes.Count > 0)
                                {
                                    ImportSchema(impSchema.Schema, hostPath, settings);
                                }
                            }
                        }
                    }
                }
                catch { }
            }
        }
    }
}
