/*
 * Turns a WSDL service description into generated client proxy source and a matching configuration
 * file. LoadServiceDescription parses the WSDL and stores it in a ProxyGenerationInfo.
 * GetAllOperations lists the request-response and one-way operations of every loaded description.
 * BuildProxyForWebService takes the chosen operations and writes, in order, interface classes per
 * port type, type proxies, binding classes with one generated function per operation, and factory
 * classes per service, then saves the file and writes the configuration. Each stage reads the
 * PortTypes and Bindings lists the earlier stages filled in _proxyGenerationInfo, so the calls
 * must run load, list, build, and any failure surfaces as a TDWSException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System.Web.Services.Discovery;
using System.Web.Services.Description;
using SalCDK;

namespace ProxyGeneration
{
    /// <summary>
    /// Drives proxy generation for one loaded WSDL; a single instance carries the parsed
    /// description and the generation state between calls.
    /// </summary>
    public class ProxyGeneratorController
    {
        #region Member Variables
        /// <summary>
        /// Null until LoadServiceDescription succeeds; each load replaces it, which also drops the
        /// port type and binding lists built by an earlier generation run.
        /// </summary>
        private ProxyGenerationInfo _proxyGenerationInfo;
        #endregion

        /// <summary>
        /// Base URL of an HTTP WSDL location, passed on when imported schemas are resolved; null
        /// for file locations and for URLs the rule in LoadServiceDescription does not match.
        /// </summary>
        private string hostPath;
        private XmlResolver xmlResolver;

        #region Constructors
        #endregion

        #region Operations
        /// <summary>
        /// The root description that was loaded, read through _proxyGenerationInfo, so it fails
        /// before LoadServiceDescription has run.
        /// </summary>
        internal ServiceDescription ServiceDescriptionForGeneration
        {
            get { return _proxyGenerationInfo.ServiceDesc; }
        }

        /// <summary>
        /// Shared generation state: selected operations, port types, bindings and the data
        /// dictionary used for the type proxies.
        /// </summary>
        internal ProxyGenerationInfo ProxyGenInfo
        {
            get { return _proxyGenerationInfo; }
        }

        /// <summary>
        /// Always throws: wraps the cause in a TDWSException tagged with this class, the failing
        /// method and the operation name (empty when no operation applies), so callers never
        /// continue after calling it.
        /// </summary>
        void ThrowTDWSException(string message,
                                Exception innerException,
                                string sourceFcn,
                                string operationName)
        {
            TDWSException pge = new TDWSException(message, innerException);

            pge.SourceFcn = sourceFcn;
            pge.SourceClass = "ProxyGeneratorController";
            pge.OperationName = operationName;

            throw pge;
        }

        /// <summary>
        /// Parses the WSDL at uri through the given resolver and prepares the generation state; any
        /// failure, including a bad path or malformed XML, is rethrown as a TDWSException with the
        /// original as inner exception.
        /// </summary>
        public void LoadServiceDescription(Uri uri, XmlResolver resolver)
        {

            try
            {
                // Cleared first so a host path from an earlier HTTP load is not reused for a file
                // load.
                hostPath = null;

                // For a local file the process working directory is changed to the WSDL folder;
                // this affects the whole process and stays in effect after the method returns.
                if (uri.IsFile)
                {

                    FileInfo wsdlFile = new FileInfo(uri.LocalPath);

                    // We must set thecurrent directory to the WSDL dir so that relative paths within the WSDL point to the correct location
                    System.Environment.CurrentDirectory = wsdlFile.DirectoryName; 
                }
                else
                {
                    string wsdlPath = uri.AbsoluteUri;
                    if (wsdlPath != null && wsdlPath.StartsWith("http:") && wsdlPath.EndsWith("wsdl", StringComparison.OrdinalIgnoreCase))
                    {
                        hostPath = wsdlPath.Substring(0, wsdlPath.LastIndexOf('/'));
                    }
                }

                // The resolver supplies the stream for both file and HTTP locations, so the caller
                // decides how remote content is fetched.
                Stream stream = (Stream)resolver.GetEntity(uri, null, typeof(Stream));

                // CloseInput makes the reader close the resolver's stream when the using block
                // ends.
                using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = true }))
                {
                    ServiceDescription serviceDesc = ServiceDescription.Read(reader);
                    _proxyGenerationInfo = new ProxyGenerationInfo(serviceDesc);
                    // Runs after the info object is built, because ServiceDescriptionForGeneration
                    // reads through it; imported schemas are loaded with the host path and
                    // resolver chosen above.
                    GlobalServiceDescription.ImportTypesImports(this.ServiceDescriptionForGeneration, hostPath, resolver);
                }
            }
            catch (Exception ex)
            {
                ThrowTDWSException("Unable to load the WSDL file.", ex, 
                    "LoadServiceDescription", "");
            }
        }

        /// <summary>
        /// Collects the operations of every description in the loaded collection, not only the root
        /// one, in collection order, then port type order, then operation order.
        /// </summary>
        public List<GlobalOperation> GetAllOperations()
        {
            List<GlobalOperation> opsList = null;
            try
            {
                // Create a new list to hold all the operations on this Service Description
                opsList = new List<GlobalOperation>();
                // Each description is scanned separately; the list is passed by reference so all
                // of them append to the one result.
                foreach (ServiceDescription currServiceDesc in ProxyGenInfo.ServiceDescriptionCollect)
                {
                    GetAllOperationsRec(currServiceDesc, ref opsList);
                }
            }
            catch (Exception ex)
            {
                ThrowTDWSException("Unable build a list of operations from the WSDL file.", ex,
                    "GetAllOperations", "");

            }
            // On failure ThrowTDWSException has already thrown, so this return is reached only
            // with a complete list.
            return opsList;

        }

        /// <summary>
        /// Adds one GlobalOperation per port type operation whose exchange pattern can be
        /// generated; solicit-response, notification and operations without messages are left out
        /// without any warning.
        /// </summary>
        private void GetAllOperationsRec(ServiceDescription currServiceDesc, ref List<GlobalOperation> opsList)
        {

            // For each port type supported by this server, store the port type name and a list of operations.
            foreach (PortType portType in currServiceDesc.PortTypes)
            {
                foreach (Operation op in portType.Operations)
                {
                    bool isIn, isOut;
                    string mep;
                    GetOperationMEP(op, out isIn, out isOut, out mep);
                    // Only these two patterns become proxy functions, since both start with a
                    // client request.
                    if (mep == "Request-Response" || mep == "One-Way")
                    {
                        opsList.Add(new GlobalOperation(currServiceDesc, portType, op, isIn, isOut, mep));
                    }
                }       // end foreach
            }           // end foreach
        }               // End of function

        /// <summary>
        /// Classifies an operation by which message kinds it has and which comes first. Example:
        /// messages [Output, Input] give isIn and isOut true with inFirst false, so
        /// "Solicit-Response"; [Input] alone gives "One-Way".
        /// </summary>
        private void GetOperationMEP(Operation op, out bool isIn, out bool isOut, out string mep)
        {
            isIn = false;
            isOut = false;

            // Some wsdls don't have the messages in the correct order 
            bool inFirst = op.Messages.Count > 0 && (op.Messages[0] is OperationInput);
            // Input and output presence is recorded regardless of position, because some
            // descriptions list the messages out of order; only the first message decides request
            // versus solicit.
            foreach (OperationMessage msg in op.Messages)
            {      // Do for each type of operation message
                if (msg is OperationInput)
                {
                    isIn = true;
                }
                else if (msg is OperationOutput)
                {
                    isOut = true;
                }

            }   // end foreach msg
            if (isIn)
            {
                if (isOut)
                {
                    if (inFirst)
                    {
                        mep = "Request-Response";
                    }
                    else
                    {
                        mep = "Solicit-Response";
                    }
                }
                else
                {
                    mep = "One-Way";
                }
            }
            else if (isOut)
            {
                mep = "Notification";
            }
            else
            {   // Malformed Operation, No Input or Output
                // Neither input nor output: the pattern text marks the operation as malformed,
                // which GetAllOperationsRec never accepts.
                mep = "Malformed Operation - No Input or Output Message";
            }
        }

        /// <summary>
        /// Generates the proxy file for the given operations and the configuration file, using
        /// useVersion to fix or follow the SOAP version each binding reports. The step order
        /// matters: interface classes fill PortTypes, implementation classes mark HasBinding and
        /// fill Bindings, and both the unused port type warnings and the factory classes read those
        /// results.
        /// </summary>
        public void BuildProxyForWebService(List<GlobalOperation> ops, string proxyPath, string strLogPath, string strConfigPath, SoapVersion useVersion)
        {
            try
            {
                // Store list of Operations To Convert
                WarningSystem.Clear();
                // Warnings from an earlier run are cleared before the new selection is stored.
                ProxyGenInfo.OperationsToConvert = ops;


                // With no operations nothing is written: no proxy file and no configuration file
                // are produced.
                if (ProxyGenInfo.OperationsToConvert.Count == 0)
                    return;

                // Create a SAL File to Store the Web Service Stubs in
                CSalFile outputSalFile = new CSalFile();
                outputSalFile.AddFileInclude(@"salxmlws.apl");
                outputSalFile.AddFileInclude(@"wsbase.apl");
                outputSalFile.AddDocumentation("Web Service Proxy - Generated by TD 5.2.  Direct modification of these classes by hand is strongly discouraged.");
                // Must run before BuildImplementationClasses, which looks up the PortTypeInfo
                // objects created here.
                BuildInterfaceClasses(outputSalFile,proxyPath);

                // Create a function to setup the namespaces used by this web service.
                CSalFunction namespaceFun = BuildNamespaceDefFunction(useVersion);

                // Type proxies are written between the interface and the binding classes.
                ProxyGenInfo.DataDict.BuildTypeProxies(outputSalFile);
                // The one namespace function built above is added to every binding class.
                BuildImplementationClasses(outputSalFile, namespaceFun, useVersion);
                // Runs after the binding classes because it reads the HasBinding flags they set.
                WarnUserOfUnusedPortTypes();

                // Needs ProxyGenInfo.Bindings, which only BuildImplementationClasses fills.
                BuildFactoryClasses(outputSalFile);

                outputSalFile.Save(proxyPath);

                ConfigFileGenerator configGnerator = new ConfigFileGenerator();
                // The configuration generator receives this controller and reads the state built
                // above.
                configGnerator.GenerateFile(this, strLogPath, strConfigPath);

            }
            catch (TDWSException ex)
            {
                // An exception already of this type is rethrown as is, so it is not wrapped a
                // second time; all others are wrapped below.
                throw ex;
            }
            catch (Exception ex)
            {
                ThrowTDWSException("Unable generate stubs.", ex,
                    "BuildProxyForWebService", "");

            }
        }

        /// <summary>
        /// Adds one warning per selected port type that no supported SOAP binding implements,
        /// listing its selected operations by name, comma separated.
        /// </summary>
        private void WarnUserOfUnusedPortTypes()
        {
            foreach (PortTypeInfo ptInfo in ProxyGenInfo.PortTypes)
            {
                // HasBinding is only set in BuildImplementationClasses, so before that step every
                // port type would be reported.
                if (!ptInfo.HasBinding)
                {
                    string fcnList = "";
                    foreach (GlobalOperation op in ptInfo.UsedOperations)
                    {
                        if (fcnList != "")
                            fcnList += ", ";
                        fcnList += op.Operation.Name;
                    }
                    WarningSystem.Add("Port Type: " + ptInfo.PortType.Name + " has no supported binding, so the following operations are not supported: " + fcnList);
                }
            }
        }

        /// <summary>
        /// Builds the generated SetupNamespaces function: one If whose conditions are joined with
        /// "and", so it returns TRUE only if every namespace of the root description is registered.
        /// Example with prefixes a and b: "If SOAPConsumer_AddNamespace(nEnv, 'a', ...) and
        /// SOAPConsumer_AddNamespace(nEnv, 'b', ...)".
        /// </summary>
        private CSalFunction BuildNamespaceDefFunction(SoapVersion useVersion)
        {
            StringBuilder nameSpaceCommands = new StringBuilder();
            // Create a function to setup the namespaces used by this web service.
            // function Boolean SetupNamespaces()

            CSalFunction namespaceFun = new CSalFunction("SetupNamespaces", new CSalVariable("", SalDataType.Logic, false));


            // Only the root description's namespace declarations are used, not those of imported
            // descriptions.
            XmlQualifiedName[] namespaces = ServiceDescriptionForGeneration.Namespaces.ToArray();
            foreach (XmlQualifiedName nameSpace in namespaces)
            {
                if (nameSpaceCommands.Length == 0)
                {
                    nameSpaceCommands.Append("If ");
                }
                else
                {
                    nameSpaceCommands.Append(" and ");
                }
                // Prefix and URI are inserted between single quotes exactly as declared in the
                // WSDL.
                nameSpaceCommands.Append("SOAPConsumer_AddNamespace(nEnv, '" + nameSpace.Name + "', '" + nameSpace.Namespace + "')");

            }

            // With no namespaces the condition line is added as an empty string; otherwise the
            // Return TRUE and Return FALSE lines are indented one level under the If and Else.
            namespaceFun.AddLine(nameSpaceCommands.ToString(), 0);
            namespaceFun.AddLine("Return TRUE", 1);
            namespaceFun.AddLine("Else", 0);
            namespaceFun.AddLine("Return FALSE", 1);

            return namespaceFun;

        }

        /// <summary>
        /// Creates one class per usable SOAP binding across all loaded descriptions, deriving from
        /// WSBindingBase and from the interface class of its port type, and records each in
        /// ProxyGenInfo.Bindings.
        /// </summary>
        private void BuildImplementationClasses(CSalFile salProxyFile, CSalFunction namespaceFun, SoapVersion defaultSoapVersion)
        {
            PortTypeInfo currPortTypeInfo = null;

            // The PortTypeInfo lookup is cached between bindings and repeated only when the
            // binding's port type name changes from the previous binding.
            foreach (Binding bind in ProxyGenInfo.GlobalServiceDesc.GetBindingEnumerator(ProxyGenInfo.ServiceDescriptionCollect))
            {
                if (currPortTypeInfo == null || currPortTypeInfo.PortTypeQualifiedName != bind.Type)
                {
                    currPortTypeInfo = FindPortTypeInfo(bind.Type);
                }

                // Bindings of port types with no selected operations have no PortTypeInfo and are
                // skipped without a warning.
                if (currPortTypeInfo != null)
                {
                    string transportMethod;
                    SoapBindingStyle bindingStyle;
                    BindingType bindingType;


                    GetSoapBindingInfo(bind, out transportMethod, out bindingStyle, out bindingType);

                    // Bindings without a SOAP 1.1 or 1.2 extension are reported and skipped; their
                    // port type keeps HasBinding false unless another binding succeeds.
                    if (bindingType == BindingType.Unsupported)
                    {
                        WarningSystem.Add("The binding: " + bind.Name + " is not supported because only SOAP 1.1 & SOAP 1.2 bindings are supported.");
                        continue;
                    }
                    // Only the SOAP-over-HTTP transport URI is accepted, compared as an exact
                    // string.
                    if (transportMethod != "http://schemas.xmlsoap.org/soap/http")
                    {
                        WarningSystem.Add("The binding: " + bind.Name + " is not supported because the transport method: " + transportMethod + " is not supported.");
                        continue;
                    }

                    // Set only for bindings that passed both checks; this is what
                    // WarnUserOfUnusedPortTypes and BuildFactoryClasses test.
                    currPortTypeInfo.HasBinding = true;
                    string bindingName = proxyGenerationUtilities.MakeSalName(bind.Name);
                    // The binding is recorded under its generated name so that the factory step
                    // can map service ports to generated class names.
                    ProxyGenInfo.Bindings.Add(new BindingInfo(bind, bindingName, currPortTypeInfo));

                    // Create a class to hold this Binding
                    CSalClass bindingClass = new CSalClass(bindingName);
                    salProxyFile.AddClass(bindingClass);
                    bindingClass.AddDerivedFrom("WSBindingBase");
                    bindingClass.AddDerivedFrom(currPortTypeInfo.TDName);
                    // The same function object is shared by every binding class.
                    bindingClass.AddFunction(namespaceFun);

                    // The generated GetBindingInfo hands back the transport URI and the SOAP
                    // version text chosen from this binding and the requested version.
                    bindingClass.AddFunction(BuildGetBindingInfoFun(transportMethod, bindingType, defaultSoapVersion));
                    BuildBindingOperations(bind, ProxyGenInfo, currPortTypeInfo, bindingClass, bind.ServiceDescription.TargetNamespace, bindingStyle);


                }       // End of if(currPortTypeInfo != null)


            }       // End of foreach(Binding bind in ...)

        }

        /// <summary>
        /// With Auto, the string follows the binding's own version. With Soap11 or
        /// Soap12, every binding reports that fixed version whatever the WSDL declares. Any other
        /// combination leaves an empty string.
        /// </summary>
        private void GetBindingTypeString(SoapVersion defaultSoapVersion, BindingType bindingType, out string bindingTypeString)
        {
            bindingTypeString = string.Empty;
            if (defaultSoapVersion == SoapVersion.Auto)
            {
                if (bindingType == BindingType.Soap11)
                {
                    bindingTypeString = "SOAP1.1";
                }
                else if (bindingType == BindingType.Soap12)
                {
                    bindingTypeString = "SOAP1.2";
                }
            }
            else if (defaultSoapVersion == SoapVersion.Soap11)
            {
                bindingTypeString = "SOAP1.1";
            }
            else if (defaultSoapVersion == SoapVersion.Soap12)
            {
                bindingTypeString = "SOAP1.2";
            }
        }

        /// <summary>
        /// Writes one generated function per binding operation that belongs to the selected
        /// operations. Each function initializes the payload, clears LastFault, sets up namespaces,
        /// adds input parameters, invokes, loads the response, records any fault and reads output
        /// parameters, returning FALSE at the first failure.
        /// </summary>
        private void BuildBindingOperations(Binding bind, ProxyGenerationInfo proxyInfo, PortTypeInfo portTypeInfo, CSalClass implClass, string targetNamespace, SoapBindingStyle defaultBindingStyle)
        {
            foreach (OperationBinding opBind in bind.Operations)
            {
                // Binding operations the user did not select have no GlobalOperation in the port
                // type and are skipped.
                GlobalOperation op = portTypeInfo.FindOperation(opBind.Name);
                if (op == null)
                    continue;


                string soapAction;
                SoapBindingStyle soapBindingStyle;
                SoapBindingUse soapBindingUse;
                GetSoapOpBindingInfo(opBind, defaultBindingStyle, out soapAction, out soapBindingStyle, out soapBindingUse);

                // Create a function to hold the implementation of this portType's operation
                CSalFunction operationFcn = new CSalFunction(op.tdName, new CSalVariable("", SalDataType.Logic, false));
                implClass.AddFunction(operationFcn);

                // This is probably repeating work, but it makes the generated code easier to read
                foreach (ParamInfo paramInfo in op.Params)
                {
                    // Every parameter is declared, inputs and outputs alike; the third argument is
                    // true for parameters with an output position, as for the values the generated
                    // GetBindingInfo assigns, and arrays and lists both become array parameters.
                    operationFcn.AddParameter(new CSalVariable(paramInfo.TDName, paramInfo.TDType, paramInfo.OutMessagePos.HasValue, paramInfo.TDClassName, paramInfo.IsArray || paramInfo.IsList));
                }
                // The payload initialization line is emitted before the local variables are
                // declared and before the other lines.
                BuildBindingInitOp(targetNamespace, op, soapAction, soapBindingStyle, soapBindingUse, operationFcn);

                operationFcn.AddLocalVariable(new CSalVariable("sFaultBody", SalDataType.String, false));
                operationFcn.AddLocalVariable(new CSalVariable("nError", SalDataType.Number, false));

                // LastFault is cleared first so a fault from an earlier call is not reported for
                // this one.
                operationFcn.AddLine("Set LastFault = ''", 0);

                operationFcn.AddLine("If not SetupNamespaces()", 0);
                operationFcn.AddLine("Return FALSE", 1);

                BuildBindingOpAddParams(op, soapBindingStyle, operationFcn);

                operationFcn.AddLine("If not SOAPConsumer_Invoke(nEnv)", 0);
                operationFcn.AddLine("Return FALSE", 1);

                BuildBindingOpInitResponse(op, operationFcn);

                // nError and sFaultBody are filled by the response load line; on a fault the body
                // is kept in LastFault and both indented lines run only in that case.
                operationFcn.AddLine("If nError = 1", 0);
                operationFcn.AddLine("Set LastFault = sFaultBody", 1);
                operationFcn.AddLine("Return FALSE", 1);

                // Output parameters are read only after a response without a fault.
                BuildBindingOpGetParams(op, soapBindingStyle, operationFcn);

                operationFcn.AddLine("Return TRUE", 0);
            }       // End of foreach (OperationBinding opBind ...)
        }

        /// <summary>
        /// Emits the response load line with Return FALSE indented under it, choosing the load call
        /// from the operation's document or RPC style.
        /// </summary>
        private void BuildBindingOpInitResponse(GlobalOperation op, CSalFunction implFunction)
        {
            // A wrapped document response is read under the element of its first output part.
            // Without an output message or its parts, "<operation>Response" is used and a warning
            // is added. RPC also uses "<operation>Response" with the target namespace.
            if (op.IsDocumentWrapped)
            {
                string qName;
                if (op.OutMessage != null && op.OutMessage.Parts.Count > 0)
                {
                    // The element of the first output part gives the wrapper tag; its namespace
                    // prefix is removed.
                    qName = proxyGenerationUtilities.GetUnqualifiedName(op.OutMessage.Parts[0].Element);
                }
                else
                {
                    WarningSystem.Add("The Wrapped Document Style Operation: " + op.Operation.Name + " does not have any Parts in its Response Message.  Operation name + 'Response' will be used as a tag.");
                    qName = op.Operation.Name + "Response";
                }
                implFunction.AddLine("If not SOAPConsumer_LoadResponse( nEnv, '" + qName + "','" + op.ServiceDescription.TargetNamespace + "', '', nError, sFaultBody )", 0);
            }
            else if (op.IsDocumentStyle)
            {
                implFunction.AddLine("If not SOAPConsumer_LoadUnwrappedResponse( nEnv, '', nError, sFaultBody )", 0);
            }
            else
            {
                implFunction.AddLine("If not SOAPConsumer_LoadResponse( nEnv, '" + op.Operation.Name + "Response', '" + op.ServiceDescription.TargetNamespace + "', '', nError, sFaultBody )", 0);
            }
            // This one Return FALSE serves whichever load line was added above.
            implFunction.AddLine("Return FALSE", 1);

        }

        /// <summary>
        /// Emits the read lines for output parameters in the order of their positions in the output
        /// message, not the order of op.Params.
        /// </summary>
        private void BuildBindingOpGetParams(GlobalOperation op, SoapBindingStyle soapBindingStyle, CSalFunction implFunction)
        {
            // Slots are indexed by OutMessagePos, and only the first validParams slots are read,
            // so positions are expected to run from 0 upward without gaps. Example: params with
            // output positions 1, none and 0 give [p3, p1, null]; validParams is 2, so p3 is read,
            // then p1.
            ParamInfo[] outParams = new ParamInfo[op.Params.Count];
            int validParams = 0;

            foreach (ParamInfo param in op.Params)
            {
                if (param.OutMessagePos != null)
                {
                    // A position at or beyond the parameter count would throw an
                    // IndexOutOfRangeException here.
                    outParams[param.OutMessagePos.Value] = param;
                    validParams++;
                }
            }
            // Arrays and lists share one path; IsList picks the List form of the read call.
            for (int idx = 0; idx < validParams; idx++)
            {
                ParamInfo param = outParams[idx];

                if (param.IsArray || param.IsList)
                {
                    BuildBindingOpGetArrayParam(soapBindingStyle, implFunction, param, param.IsList);
                    continue;
                }

                BuildBindingOpGetParam(soapBindingStyle, implFunction, param);
            }

        }

        /// <summary>
        /// Emits the read of a repeated output value: simple types use one generated Get call with
        /// Array or List in its name, user-defined types are delegated to the data dictionary.
        /// </summary>
        private void BuildBindingOpGetArrayParam(SoapBindingStyle soapBindingStyle, CSalFunction implFunction, ParamInfo param, bool isList)
        {
            string getFuncName = string.Empty;
            string arrayStr;
            string namespaceStr;
            string listStr = isList ? "List" : "Array";

            // The function name comes from the simple type, e.g. a Number list gives
            // SOAPConsumer_GetListNumber; types outside the four cases leave the name empty.
            if (param.TDType != SalDataType.UserDefined)
            {
                switch (param.TDType)
                {
                    case SalDataType.Logic:
                        getFuncName = @"SOAPConsumer_Get" + listStr + "Boolean";
                        break;
                    case SalDataType.DateTime:
                        getFuncName = @"SOAPConsumer_Get" + listStr + "DateTime";
                        break;
                    case SalDataType.Number:
                        getFuncName = @"SOAPConsumer_Get" + listStr + "Number";
                        break;
                    case SalDataType.String:
                        getFuncName = @"SOAPConsumer_Get" + listStr + "String";
                        break;
                }
                string typeName = proxyGenerationUtilities.GetUnqualifiedName(param.TypeQName);
                string xmlTypeName = DataDictionary.GetXMLTypeName(param.TypeCode);
                string optionalStr = (param.IsOptional ? "TRUE" : "FALSE");
                namespaceStr = param.NamespaceName;
                arrayStr = param.TDName;
                implFunction.AddLine("If not " + getFuncName + "( nEnv, '"
                    + param.Name + "', '" + namespaceStr + "', TRUE, " + optionalStr + ", " + xmlTypeName + ", " + arrayStr + " )", 0);
                implFunction.AddLine("Return FALSE", 1);
                return;
            }
            else
            {
                // Complex values are read by the data dictionary at indent level 2, with a minimum
                // count of 0 for optional and 1 for required parameters, and the final true
                // argument.
                ProxyGenInfo.DataDict.SaveGetUDVCodeForComplexMember(implFunction, param.Name, param.NamespaceName, param.TDName, param.TDClassName, param.TypeCode, param.TDType, 2, (param.IsOptional ? 0 : 1), param.IsArray, true);
            }
        }

        /// <summary>
        /// Emits the read of one output value. For an element that is a sequence the call is
        /// wrapped in "If Not" with Return FALSE; otherwise it runs with "Call" and its result is
        /// not checked.
        /// </summary>
        private void BuildBindingOpGetParam(SoapBindingStyle soapBindingStyle, CSalFunction implFunction, ParamInfo param)
        {
            string getFuncName = string.Empty;
            string prototypeCode;
            string optionalStr = (param.IsOptional ? "TRUE" : "FALSE");
            // The sequence test decides both the If Not or Call prefix and the TRUE or FALSE flag
            // that tells the read call it has child elements.
            bool needCheck = ProxyGenInfo.DataDict.GetIsSequence(param.SchemaElement);

            string ifStr = needCheck ? "If Not " : "Call ";

            string hasSubParams = needCheck ? "TRUE" : "FALSE";
            // Any content is always checked, whatever the sequence test gave. Example: a param
            // named xBody gives "If Not SOAPConsumer_GetAny( nEnv, xBody )" followed by Return
            // FALSE.
            if(param.TDType == SalDataType.Any)
            {
                prototypeCode = "If Not SOAPConsumer_GetAny( nEnv, " + param.TDName + " )";
                needCheck = true;
            }
            else if (param.TDType != SalDataType.UserDefined)
            {
                switch (param.TDType)
                {
                    case SalDataType.Logic:
                        getFuncName = @"SOAPConsumer_GetBoolean";
                        break;
                    case SalDataType.DateTime:
                        getFuncName = @"SOAPConsumer_GetDateTime";
                        break;
                    case SalDataType.Number:
                        getFuncName = @"SOAPConsumer_GetNumber";
                        break;
                    case SalDataType.String:
                        getFuncName = @"SOAPConsumer_GetString";
                        break;
                }
                // Don't do simpleType for these Get functions because logic, datetime, number aren't real TD properties      
                string typeName = proxyGenerationUtilities.GetUnqualifiedName(param.TypeQName);
                string xmlTypeName = DataDictionary.GetXMLTypeName(param.TypeCode);

                // Passes element name, namespace, child flag, optional flag, the default value in
                // quotes, FALSE, the XML type constant and the target variable, e.g. "Call
                // SOAPConsumer_GetString( nEnv, 'name', 'urn:x', FALSE, FALSE, '', FALSE, <xml
                // type>, sName )".
                prototypeCode = (ifStr + getFuncName + "( nEnv, '"
                    + param.Name + "', '" + param.NamespaceName + "', " + hasSubParams + ", " + optionalStr + ", '" + param.DefaultValue + "', FALSE, "
                    + xmlTypeName + ", " + param.TDName + " )");
            }

            else
                prototypeCode = ifStr + param.TDName + ".GetUDVNode( nEnv, '" + param.Name
                    + "', " + hasSubParams + ", " + optionalStr + " )";
            implFunction.AddLine(prototypeCode, 0);
            // needCheck still holds the sequence result here unless the Any branch set it, so
            // unchecked Call lines get no Return FALSE.
            if (needCheck)
            {
                implFunction.AddLine("Return FALSE", 1);
            }

        }

        /// <summary>
        /// Emits the payload start with Return FALSE under it: RPC names the operation element
        /// under the 'tdwsns' prefix and passes TRUE for encoded use, wrapped document does the
        /// same with FALSE, and any other document style starts an unwrapped body with only the
        /// SOAP action.
        /// </summary>
        private void BuildBindingInitOp(string targetNamespace, GlobalOperation op, string soapAction, SoapBindingStyle soapBindingStyle, SoapBindingUse soapBindingUse, CSalFunction implFunction)
        {
            // The style tested here is the one resolved per operation in GetSoapOpBindingInfo,
            // which falls back to the binding style.
            if (soapBindingStyle == SoapBindingStyle.Rpc)
            {
                implFunction.AddLine("If not SOAPConsumer_InitPayload( nEnv, '" + op.Operation.Name + "', 'tdwsns', '" + targetNamespace + "', '" + soapAction + "', "
                    + (soapBindingUse == SoapBindingUse.Encoded ? "TRUE" : "FALSE") + " )", 0);
            }
            else if (op.IsDocumentWrapped)
            {
                implFunction.AddLine("If not SOAPConsumer_InitPayload( nEnv, '" + op.Operation.Name + "', 'tdwsns', '" + targetNamespace + "', '" + soapAction + "', FALSE )", 0);
            }
            else
            {
                implFunction.AddLine("If not SOAPConsumer_InitUnwrappedDoc( nEnv, '" + soapAction + "' )", 0);
            }
            implFunction.AddLine("Return FALSE", 1);

        }

        /// <summary>
        /// Emits the add lines for input parameters ordered by their positions in the input
        /// message; the slot array has the same no-gap expectation as the output side, keyed on
        /// InMessagePos.
        /// </summary>
        private void BuildBindingOpAddParams(GlobalOperation op, SoapBindingStyle soapBindingStyle, CSalFunction implFunction)
        {
            ParamInfo[] inParams = new ParamInfo[op.Params.Count];
            int validParams = 0;

            foreach (ParamInfo param in op.Params)
            {
                if (param.InMessagePos != null)
                {
                    // Parameters without an input position are output-only and are not sent.
                    inParams[param.InMessagePos.Value] = param;
                    validParams++;
                }
            }

            for (int idx = 0; idx < validParams; idx++)
            {
                ParamInfo param = inParams[idx];

                if (param.IsList || param.IsArray)
                {
                    BuildBindingOpAddArrayParam(op, soapBindingStyle, implFunction, param, param.IsList);
                    continue;
                }

                BuildBindingOpAddParam(op, soapBindingStyle, implFunction, param);

            }
        }

        /// <summary>
        /// Emits the add call for a repeated input value. Simple types use
        /// SOAPConsumer_Add&lt;type&gt;Array or ...List; user-defined types are passed to the data
        /// dictionary; any other type, Any included, stops generation with a TDWSException naming
        /// the operation.
        /// </summary>
        private void BuildBindingOpAddArrayParam(GlobalOperation op, SoapBindingStyle soapBindingStyle, CSalFunction implFunction, ParamInfo param, bool useList)
        {

            string addFuncName;
            string typeName;
            string xmlTypeName;
            string nsStr;
            string listStr = useList ? "List" : "Array";



            if (param.TDType != SalDataType.UserDefined)
            {
                switch (param.TDType)
                {
                    case SalDataType.Logic:
                        addFuncName = @"SOAPConsumer_AddBoolean" + listStr;
                        break;
                    case SalDataType.DateTime:
                        addFuncName = @"SOAPConsumer_AddDateTime" + listStr;
                        break;
                    case SalDataType.Number:
                        addFuncName = @"SOAPConsumer_AddNumber" + listStr;
                        break;
                    case SalDataType.String:
                        addFuncName = @"SOAPConsumer_AddString" + listStr;
                        break;
                    default:
                        // ThrowTDWSException always throws, so the return after it is never
                        // reached.
                        ThrowTDWSException("Unable to generate stub because of illegal TD data type referenced.", null,
                            "BuildBindingOpAddArrayParam", op.Operation.Name);
                        return;
                }
                typeName = proxyGenerationUtilities.GetUnqualifiedName(param.TypeQName);
                xmlTypeName = DataDictionary.GetXMLTypeName(param.TypeCode);
                try
                {
                    // A parameter without a type name leaves the type namespace empty.
                    nsStr = param.TypeQName.Namespace;
                }
                catch (NullReferenceException)
                {
                    nsStr = string.Empty;
                }

                string internalCheck;
                if (useList)
                {
                    internalCheck = "If not " + addFuncName + "( nEnv, '" + param.Name
                                    + "', " + param.TDName + ", '" + param.NamespaceName + "', '" + typeName + "', '" + nsStr + "', " + xmlTypeName + " )";
                }
                else
                {
                    // The array form takes more arguments than the list form, including the SAL
                    // type name as text (the enum member name, e.g. 'String') and two empty
                    // strings near the end.
                    internalCheck = "If not " + addFuncName + "( nEnv,'" + param.Name
                        + "', '" + param.TDType + "', " + param.TDName + ", '" + param.NamespaceName + "', '', '" + typeName + "', '" + nsStr + "', '', '', " + xmlTypeName + " )";
                }
                implFunction.AddLine(internalCheck, 0);
                implFunction.AddLine("Return FALSE", 1);
                return;
            }
            // Complex arrays are written by the data dictionary at indent level 2 with a minimum
            // count of 0 for optional and 1 for required parameters.
            ProxyGenInfo.DataDict.SaveAddUDVCodeForComplexMember(implFunction, param.Name, param.NamespaceName, param.TDName, param.TDClassName, param.TypeCode, param.TDType, 2, (param.IsOptional ? 0 : 1), param.IsArray);
        }

        /// <summary>
        /// Emits the add line for one input value: simple values through a typed SOAPConsumer_Add
        /// call, complex ones through an empty UDV pair or the value's own AddUDVNode method.
        /// </summary>
        private void BuildBindingOpAddParam(GlobalOperation op, SoapBindingStyle soapBindingStyle, CSalFunction implFunction, ParamInfo param)
        {
            string addFuncName = string.Empty;
            string typeName;
            string xmlTypeName;
            string nsStr = string.Empty;

            if (param.TDType != SalDataType.UserDefined)
            {
                switch (param.TDType)
                {
                    case SalDataType.Logic:
                        addFuncName = @"SOAPConsumer_AddBoolean";
                        break;
                    case SalDataType.DateTime:
                        addFuncName = @"SOAPConsumer_AddDateTime";
                        break;
                    case SalDataType.Number:
                        addFuncName = @"SOAPConsumer_AddNumber";
                        break;
                    case SalDataType.String:
                    // Any input content is sent through the string add call, unlike the array case
                    // where Any is rejected.
                    case SalDataType.Any:
                        addFuncName = @"SOAPConsumer_AddString";
                        break;
                    default:
                        ThrowTDWSException("Unable to generate stub because of illegal TD data type referenced.", null,
                            "BuildBindingOpAddParam", op.Operation.Name);
                        return;
                }

                typeName = proxyGenerationUtilities.GetUnqualifiedName(param.TypeQName);
                xmlTypeName = DataDictionary.GetXMLTypeName(param.TypeCode);
                // Unlike the array variant, a missing type name is handled with an explicit null
                // test.
                nsStr = param.TypeQName != null ? param.TypeQName.Namespace : string.Empty;

                // Arguments are element name, variable, element namespace, default value, type
                // name, type namespace, XML type constant and a final FALSE.
                string internalCheck = ("If not " + addFuncName + "( nEnv, '" + param.Name
                    + "', " + param.TDName + ", '" + param.NamespaceName + "', '" + param.DefaultValue + "', '" + typeName
                    + "', '" + nsStr + "', " + xmlTypeName + ", FALSE )");
                implFunction.AddLine(internalCheck, 0);
                implFunction.AddLine("Return FALSE", 1);
                return;
            }
            System.Xml.Schema.XmlSchemaComplexType xsd = param.SchemaElement;
            // A complex type with no elements is written as an empty user-defined value: just
            // start and end calls with no members, under the parameter's name and namespace.
            // Document style gives no type, and RPC gives the type's name and namespace.
            if (ProxyGenInfo.DataDict.NumOfElementInType(xsd) == 0)
            {
                if (op.IsDocumentStyle)
                {
                    implFunction.AddLine("If not SOAPConsumer_AddUDV( nEnv, '" + param.Name + "', '" + param.NamespaceName + "', '', '', '' )", 0);
                    implFunction.AddLine("Return FALSE", 1);
                    implFunction.AddLine("If not SOAPConsumer_EndUDV(nEnv,'" + param.Name + "')", 0);
                    implFunction.AddLine("Return FALSE", 1);
                    return;
                }
                implFunction.AddLine("If not SOAPConsumer_AddUDV( nEnv, '" + param.Name + "', '" + param.NamespaceName + "', '', '" + xsd.Name + "', '" + xsd.QualifiedName.Namespace + "' )", 0);
                implFunction.AddLine("Return FALSE", 1);
                implFunction.AddLine("If not SOAPConsumer_EndUDV( nEnv, '" + param.Name + "' )", 0);
                implFunction.AddLine("Return FALSE", 1);
                return;
            }
            // A complex type with elements serializes itself through its generated AddUDVNode
            // method under the parameter's element name and namespace.
            implFunction.AddLine("If not " + param.TDName + ".AddUDVNode( nEnv, '" + param.Name + "', '" + param.NamespaceName + "' )", 0);

            implFunction.AddLine("Return FALSE", 1);

        }

        /// <summary>
        /// Builds the generated GetBindingInfo function, whose two receive parameters are set to
        /// the transport URI and the version text. Example: a SOAP 1.2 binding with Auto gives
        /// sBindingType 'SOAP1.2'; with Soap11 requested it gives 'SOAP1.1'.
        /// </summary>
        private CSalFunction BuildGetBindingInfoFun(string transportMethod, BindingType bindingType, SoapVersion defaultSoapVersion)
        {
            string bindingTypeString;
            GetBindingTypeString(defaultSoapVersion, bindingType, out bindingTypeString);
            
            CSalFunction getBindingInfoFun = new CSalFunction("GetBindingInfo", new CSalVariable("", SalDataType.Logic, false));
            getBindingInfoFun.AddParameter(new CSalVariable("sTransport", SalDataType.String, true));
            // The transport URI has already been checked to be the SOAP HTTP one.
            getBindingInfoFun.AddLine("Set sTransport = '" + transportMethod + "'", 0);

            getBindingInfoFun.AddParameter(new CSalVariable("sBindingType", SalDataType.String, true));
            getBindingInfoFun.AddLine("Set sBindingType = '" + bindingTypeString + "'", 0);

            return getBindingInfoFun;
        }

        /// <summary>
        /// Reads transport, style and SOAP version from the binding's SOAP extension.
        /// </summary>
        private void GetSoapBindingInfo(Binding bind, out string transportMethod, out SoapBindingStyle bindingStyle, out BindingType bindingType)
        {
            // Find the Soap:Binding Child Node;
            System.Web.Services.Description.SoapBinding soapBind;
            // The SOAP 1.2 extension is looked for first; only when it is absent is the 1.1
            // extension tried.
            Soap12Binding soap12Bind = (Soap12Binding)bind.Extensions.Find(typeof(Soap12Binding));
            if (soap12Bind != null)
            {
                transportMethod = soap12Bind.Transport;
                bindingStyle = soap12Bind.Style;
                bindingType = BindingType.Soap12;
            }
            else
            {
                soapBind = (System.Web.Services.Description.SoapBinding)bind.Extensions.Find(typeof(System.Web.Services.Description.SoapBinding));

                if (soapBind != null)
                {
                    transportMethod = soapBind.Transport;
                    bindingStyle = soapBind.Style;
                    bindingType = BindingType.Soap11;
                }
                else
                {
                    // With no SOAP extension the transport is set to the accepted HTTP URI, so the
                    // caller reports only the unsupported binding and not also a transport
                    // warning.
                    transportMethod = "http://schemas.xmlsoap.org/soap/http";
                    bindingStyle = SoapBindingStyle.Default;
                    bindingType = BindingType.Unsupported;
                }

            }
        }

        /// <summary>
        /// Reads the SOAP action, style and body use of one binding operation from its 1.1 or 1.2
        /// extensions; missing values stay empty or Default.
        /// </summary>
        private void GetSoapOpBindingInfo(OperationBinding opBind, SoapBindingStyle defaultBindingStyle, out string soapAction, out SoapBindingStyle soapBindingStyle, out SoapBindingUse soapBindingUse)
        {
            soapAction = string.Empty;
            soapBindingStyle = SoapBindingStyle.Default;
            soapBindingUse = SoapBindingUse.Default;

            SoapOperationBinding opSoap = (SoapOperationBinding)opBind.Extensions.Find(typeof(SoapOperationBinding));
            if (opSoap != null)
            {
                soapAction = opSoap.SoapAction;
                soapBindingStyle = opSoap.Style;

                // The body use is taken from the input message only, so encoded versus literal
                // follows the request; the input binding must exist when a SOAP operation
                // extension is present.
                SoapBodyBinding bodyBind = (SoapBodyBinding)opBind.Input.Extensions.Find(typeof(SoapBodyBinding));
                if (bodyBind != null)
                {
                    soapBindingUse = bodyBind.Use;
                }
            }
            else
            {
                Soap12OperationBinding opSoap12 = (Soap12OperationBinding)opBind.Extensions.Find(typeof(Soap12OperationBinding));

                if (opSoap12 != null)
                {
                    soapAction = opSoap12.SoapAction;
                    soapBindingStyle = opSoap12.Style;

                    Soap12BodyBinding bodyBind = (Soap12BodyBinding)opBind.Input.Extensions.Find(typeof(Soap12BodyBinding));
                    if (bodyBind != null)
                    {
                        soapBindingUse = bodyBind.Use;
                    }
                }
            }
            // An operation without its own style takes the style of its binding.
            if (soapBindingStyle == SoapBindingStyle.Default)
            {
                soapBindingStyle = defaultBindingStyle;
            }

        }

        /// <summary>
        /// Linear search over the port types created by BuildInterfaceClasses; returns the first
        /// whose qualified name matches, or null when no operation of that port type was selected.
        /// </summary>
        private PortTypeInfo FindPortTypeInfo(XmlQualifiedName ptName)
        {
            foreach (PortTypeInfo currPortInfo in ProxyGenInfo.PortTypes)
            {
                // The == operator on XmlQualifiedName compares name and namespace, not references.
                if (currPortInfo.PortTypeQualifiedName == ptName)
                    return currPortInfo;
            }
            return null;
        }

        /// <summary>
        /// Creates one interface class per port type of the selected operations, named "I" plus the
        /// SAL form of the port type name, and registers a PortTypeInfo for each.
        /// </summary>
        private void BuildInterfaceClasses(CSalFile salProxyFile, string proxyPath)
        {
            ServiceDescription lastServiceDesc = null;
            PortType lastPortType = null;
            CSalClass currCSalClass = null;
            string currClassName = string.Empty;
            PortTypeInfo currPortType = null;
            foreach (GlobalOperation currOperation in ProxyGenInfo.OperationsToConvert)
            {
                // Operations marked as not to be generated add nothing, not even their port type.
                if (!currOperation.ShouldGenerate)
                    continue;

                // A new class starts whenever description or port type differs from the previous
                // operation, so the same port type in two separate runs of the list would produce
                // two PortTypeInfo entries and two classes with the same name.
                if (currOperation.ServiceDescription != lastServiceDesc || currOperation.PortType != lastPortType)
                {
                    currClassName = "I" + proxyGenerationUtilities.MakeSalName(currOperation.PortType.Name);

                    // We assume that  all the operations are sorted into their impl (as in ServiceDescriptionTree) then into their postTypeClasses.
                    // If we see a new impl or portType, we'll have a new Port Type.

                    currPortType = new PortTypeInfo(currOperation.PortType, currClassName);
                    ProxyGenInfo.PortTypes.Add(currPortType);
                    lastServiceDesc = currOperation.ServiceDescription;
                    lastPortType = currOperation.PortType;

                    currCSalClass = new CSalClass(currClassName);
   
                    salProxyFile.AddClass(currCSalClass);

                }
                // Every operation is added to the PortTypeInfo of the current run;
                // BuildBindingOperations finds it there by name.
                currPortType.AddOperation(currOperation);
                currOperation.GenerateInterfaceFunction(ProxyGenInfo, currCSalClass, currClassName);
            }
        }

        /// <summary>
        /// Creates a factory class per service that has at least one port with a generated binding,
        /// with one Create, one Create_Manual and one Destroy function per port type.
        /// </summary>
        internal void BuildFactoryClasses(CSalFile salProxyFile)
        {
            foreach (Service service in ProxyGenInfo.GlobalServiceDesc.GetServiceEnumerator(ProxyGenInfo.ServiceDescriptionCollect))
            {  // Go through all the services.  Remember that a service represents a single .asmx or equivalent location.

                // Ports, the port type map and the binding names are collected per service; only
                // the map and the port count decide the output.
                List<PortInfo> thisServicePorts = new List<PortInfo>();
                Dictionary<string, string> thisServicePortTypeMap = new Dictionary<string, string>();
                List<string> thisServiceBindingNames = new List<string>();

                foreach (Port port in service.Ports)
                {
                    // For each Port in the service, find the bindingInfo for that port
                    BindingInfo bindingInfo = FindBindingInfo(port.Binding);

                    // Verify that this port has a binding we can actually implement on the client
                    if (bindingInfo == null || !bindingInfo.PortType.HasBinding)
                        continue;

                    // Add this port info to our service info
                    thisServicePorts.Add(new PortInfo(port, bindingInfo));

                    // The interface class name is the key of the map; several ports of the same
                    // port type share one entry.
                    string portTypeName = bindingInfo.PortType.TDName;
                    thisServiceBindingNames.Add(bindingInfo.TDName);

                    // Check to see if we've already added the portType
                    if (thisServicePortTypeMap.ContainsKey(portTypeName) == false)
                    { // Note:  In this case, we may add the same portType twice.  In this case, we'll use the first binding 
                        // The first binding seen for a port type is the one whose class the
                        // generated Destroy function checks for.
                        thisServicePortTypeMap.Add(portTypeName, bindingInfo.TDName);
                    }
                }

                // Services without a usable port get no factory class.
                if (thisServicePorts.Count > 0)
                {

                    // The factory name is also passed to the create functions, where the manual
                    // form hands it to InitManual.
                    string serviceFactoryName = proxyGenerationUtilities.MakeSalName(service.Name) + "Factory";
                    // Create the class that will hold our factory functions for this service
                    CSalClass wsFactory = new CSalClass(serviceFactoryName);

                    salProxyFile.AddClass(wsFactory);

                    // add class to service represented by this impl
                    wsFactory.AddDerivedFrom("WSServiceBase");

                    // Each pair is the interface class name and its first binding class name.
                    foreach (KeyValuePair<string, string> keyVal in thisServicePortTypeMap)
                    {
                        BuildServiceCreateFunctions(serviceFactoryName, keyVal.Key, wsFactory);
                        BuildServiceDestroyFunctions(serviceFactoryName, keyVal.Key, keyVal.Value, wsFactory);
                    }


                }       // End of if thisServicePorts.Count > 0

            }   // End of foreach (Service service...)


        }

        /// <summary>
        /// Writes the two generated create functions of one port type; the automatic form finds the
        /// binding class name through the configuration file, the manual form takes the binding
        /// name and address from the caller.
        /// </summary>
        private void BuildServiceCreateFunctions(string serviceName, string portTypeName, CSalClass factoryClass)
        {
            // Removes the "I" prefix added in BuildInterfaceClasses, e.g. "IStockQuote" becomes
            // "StockQuote", the name used for the configuration lookup.
            string interfaceName = portTypeName.Substring(1);
            CSalVariable retValue = new CSalVariable("", SalDataType.UserDefined, false, portTypeName);

            // Both functions return the interface class type.
            CSalFunction createFun = new CSalFunction("Create" + portTypeName, retValue);
            factoryClass.AddFunction(createFun);

            CSalFunction createManualFun = new CSalFunction("Create" + portTypeName + "_Manual", retValue);
            factoryClass.AddFunction(createManualFun);

            createFun.AddParameter(new CSalVariable("sPortName", SalDataType.String, false));
            CSalVariable configFileParamVar = new CSalVariable("sConfigFilePath", SalDataType.String, false);
            CSalVariable traceModeParamVar = new CSalVariable("bTraceMode", SalDataType.Logic, false);
            CSalVariable bindingNameLocalVar = new CSalVariable("sBindingName", SalDataType.String, false);
            CSalVariable portTypeLocalVar = new CSalVariable("portType", SalDataType.UserDefined, false, portTypeName);
            CSalVariable soapBindingLocalVar = new CSalVariable("binding", SalDataType.UserDefined, false, "WSBindingBase");
            CSalVariable authTypeVar = new CSalVariable("nAuthMode", SalDataType.Number, false);
            CSalVariable userIDVar = new CSalVariable("sUserID", SalDataType.String, false);
            CSalVariable passwordVar = new CSalVariable("sPassword", SalDataType.String, false);

            createFun.AddParameter(configFileParamVar);
            createFun.AddParameter(traceModeParamVar);
            createFun.AddParameter(authTypeVar);
            createFun.AddParameter(userIDVar);
            createFun.AddParameter(passwordVar);

            createFun.AddLocalVariable(bindingNameLocalVar);
            createFun.AddLocalVariable(portTypeLocalVar);
            createFun.AddLocalVariable(soapBindingLocalVar);

            // The same variable object is a local of the automatic function and a parameter of the
            // manual one.
            createManualFun.AddParameter(bindingNameLocalVar);
            createManualFun.AddParameter(new CSalVariable("sAddressURI", SalDataType.String, false));
            createManualFun.AddParameter(configFileParamVar);
            createManualFun.AddParameter(traceModeParamVar);

            createManualFun.AddLocalVariable(portTypeLocalVar);
            createManualFun.AddLocalVariable(soapBindingLocalVar);

            // The first line of the function that looks things up in the LinkerLib
            createFun.AddLine("If GetBindingName( '" + interfaceName + "', sPortName, sConfigFilePath, sBindingName )", 0);

            // Create the binding class (or at least try to)
            createFun.AddLine("Set portType = SalObjCreateFromString( sBindingName )", 1);

            // Verify that the binding class was successfully created
            createFun.AddLine("If not SalObjIsNull( portType )", 1);

            // Typecast it to the right type
            createFun.AddLine("Set binding = portType", 2);

            // Initialize the binding
            createFun.AddLine("Set binding.bEnableMTOM = FALSE", 2);
            // Let the user know if their binding can't actually be created 
            createFun.AddLine("If Not binding.InitSecure( '" + interfaceName + "', sPortName, sConfigFilePath, bTraceMode, nAuthMode, sUserID, sPassword )", 2);
            // When secure initialization fails the returned object is set to null; the binding
            // reference is cleared in both cases and portType is returned.
            createFun.AddLine("Set portType = OBJ_Null", 3);
            createFun.AddLine("Set binding = OBJ_Null", 2);

            // if the binding was successfully created
            createFun.AddLine("Return portType", 2);

            // Reached when no binding name is found or the object cannot be created.
            createFun.AddLine("Return OBJ_Null", 0);

            // The manual form creates the binding from the name the caller passes and does not
            // check the InitManual result.
            createManualFun.AddLine("Set portType = SalObjCreateFromString( sBindingName )", 0);
            createManualFun.AddLine("If not SalObjIsNull( portType )", 0);
            createManualFun.AddLine("Set binding = portType", 1);

            createManualFun.AddLine("Set binding.bEnableMTOM = FALSE", 1);
            // The factory class name is passed here, not the interface name the automatic form
            // uses.
            createManualFun.AddLine("Call binding.InitManual( '" + serviceName + "', sAddressURI,  sConfigFilePath, bTraceMode )", 1);
            createManualFun.AddLine("Set binding = OBJ_Null", 1);

            createManualFun.AddLine("Return portType", 1);

            createManualFun.AddLine("Return OBJ_Null", 0);

        }

        /// <summary>
        /// Writes the generated Destroy function: it closes the object only when its runtime type
        /// is the first binding class for this port type, then clears the caller's reference in
        /// every non-null case.
        /// </summary>
        private void BuildServiceDestroyFunctions(string serviceName, string interfaceName, string portName, CSalClass factoryClass)
        {
            CSalVariable voidRet = new CSalVariable("", SalDataType.Logic, false);
            CSalFunction destroyFun = new CSalFunction("Destroy" + interfaceName, voidRet);
            factoryClass.AddFunction(destroyFun);
            destroyFun.AddParameter(new CSalVariable("objBind", SalDataType.UserDefined, false, interfaceName));

            // portName holds the binding class name, so the local is obj plus that name and has
            // that class type.
            destroyFun.AddLocalVariable(new CSalVariable("obj" + portName, SalDataType.UserDefined, false, portName));
            destroyFun.AddLine("If objBind != OBJ_Null", 0);
            // The type name comparison uses double quotes inside the generated line.
            destroyFun.AddLine("If SalObjGetType( objBind ) = \"" + portName + "\"", 1);

            destroyFun.AddLine("Set obj" + portName + " = objBind", 2);
            destroyFun.AddLine("Call obj" + portName + ".Close( )", 2);
            destroyFun.AddLine("Set obj" + portName + " = OBJ_Null", 2);

            destroyFun.AddLine("Set objBind = OBJ_Null", 1);

        }

        /// <summary>
        /// Linear search over the bindings recorded by BuildImplementationClasses; null means the
        /// port's binding was unsupported, belongs to an unselected port type, or was never
        /// generated.
        /// </summary>
        BindingInfo FindBindingInfo(XmlQualifiedName sName)
        {
            foreach (BindingInfo currbindingInfo in ProxyGenInfo.Bindings)
            {
                if (currbindingInfo.BindingQualifiedName == sName)
                    return currbindingInfo;
            }
            return null;
        }

        #endregion
    }
}
