using System.Collections.Generic;
using System.Resources;
using System.Web.Services.Description;
using System.Xml.Serialization;
using System.Xml.Schema;
using SalCDK;

namespace ProxyGeneration
{
    /// <summary>
    /// Holds the service description, data dictionary and the lists of operations,
    /// services, port types and bindings used while generating a proxy.
    /// </summary>
    internal class ProxyGenerationInfo
    {
        private DataDictionary _dataDict;
        private List<GlobalOperation> _opsToConvert;
        private ServiceInfoList _servicesToConvert;
        private GlobalServiceDescription _globalServDesc;
        private ServiceDescription _servDesc;
        private List<PortTypeInfo> _portTypes;
        private List<BindingInfo> _bindings;
        private ServiceDescriptionCollection _sdCollect;

        internal ProxyGenerationInfo(ServiceDescription sd)
        {
            _servDesc = sd;
            _globalServDesc = new GlobalServiceDescription(sd);
            _dataDict = new DataDictionary();
            _opsToConvert = new List<GlobalOperation>();
            _servicesToConvert = new ServiceInfoList();
            _portTypes = new List<PortTypeInfo>();
            _bindings = new List<BindingInfo>();
            // The collection is built once here; GetOperationMessages resolves operation messages
            // through it, so messages from imported descriptions are found too.
            _sdCollect = GlobalServiceDescription.BuildServiceDescriptionCollection(sd);
        }

        #region Public Properties
        internal List<BindingInfo> Bindings
        {
            get { return _bindings; }
        }

        /// <summary>
        /// Stores the types in the web service.
        /// </summary>
        internal DataDictionary DataDict
        {
            get { return _dataDict; }
        }

        /// <summary>
        /// A list of the operations to include.
        /// </summary>
        internal List<GlobalOperation> OperationsToConvert
        {
            get { return _opsToConvert; }
            // The setter replaces the whole list, so earlier references to the old list no longer
            // see changes.
            set { _opsToConvert = value; }
        }

        /// <summary>
        /// A list of services to include.
        /// </summary>
        internal ServiceInfoList ServicesToConvert
        {
            get { return _servicesToConvert; }
        }

        internal GlobalServiceDescription GlobalServiceDesc
        {
            get { return _globalServDesc; }
        }

        internal ServiceDescription ServiceDesc
        {
            get { return _servDesc; }
        }

        internal List<PortTypeInfo> PortTypes
        {
            get { return _portTypes; }
        }

        internal ServiceDescriptionCollection ServiceDescriptionCollect
        {
            get { return _sdCollect; }
        }
        #endregion
    }
}
