using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Web.Services.Description;
using SalCDK;
using System.Collections.Generic;
using System.Linq;

namespace ProxyGeneration
{
    /// <summary>
    /// Class used to store the info for a single operation inside a global description.
    /// Contains info as to whether the operation should be generated or not.
    /// </summary>
    public class GlobalOperation
    {
        private ServiceDescription _serviceDescription;
        private PortType _portType;
        private Operation _operation;
        private bool _shouldGenerate;
        private bool _isIn;
        private bool _isOut;
        private List<ParamInfo> _params;
        /// <summary>
        /// Empty until GenerateInterfaceFunction sets it from the operation name.
        /// </summary>
        private string _tdName;
        private bool _isWrapped;
        private bool _isDocumentStyle;
        private bool _isIllegalDocStyle;
        private Message _inMessage;
        private Message _outMessage;
        private string _mep;
        public const string MEP_RequestResponse = "Request-Response";
        public const string MEP_SolicitResponse = "Solicit-Response";
        public const string MEP_Notification = "Notification";
        public const string MEP_OneWay = "One-Way";
        public const string MEP_Error = "Malformed Operation - No Input or Output Message";

        /// <summary>
        /// The portType argument is stored but PortType returns the operation's own port type.
        /// </summary>
        public GlobalOperation( ServiceDescription servDesc, PortType portType, Operation op, bool isIn, bool isOut, string mep )
        {
            _serviceDescription = servDesc;
            _portType = portType;
            _operation = op;
            _isIn = isIn;
            _isOut = isOut;
            _tdName = String.Empty;
            _mep = mep;
        }

        #region Public Properties
        public ServiceDescription ServiceDescription
        {
            get { return _serviceDescription; }
            set { _serviceDescription = value; }
        }

        public PortType PortType
        {
            get { return _operation.PortType; }
        }

        public Operation Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }

        public bool ShouldGenerate
        {
            get { return _shouldGenerate; }
            set { _shouldGenerate = value; }
        }

        internal List<ParamInfo> Params
        {
            get { return _params; }
            set { _params = value; }
        }

        public string tdName
        {
            get { return _tdName; }
            set { _tdName = value; }
        }

        public bool IsIn
        {
            get { return _isIn; }
        }

        public bool IsOut
        {
            get { return _isOut; }
        }

        public string MEP
        {
            get { return _mep; }
        }

        internal bool IsDocumentStyle
        {
            get { return _isDocumentStyle; }
        }

        internal bool IsDocumentWrapped
        {
            get { return _isWrapped; }
        }

        internal Message InMessage
        {
            get { return _inMessage; }
        }

        internal Message OutMessage
        {
            get { return _outMessage; }
        }
        #endregion

        /// <summary>Prints info on the name of the operation, which port type it is in,
        /// and what MEP it is.</summary>
        public override string ToString()
        {
            // Throws if the operation has no owning port type, since PortType reads
            // _operation.PortType.
            return PortType.Name + '\t' + _operation.Name + '\t' + MEP;
        }

        /// <summary>
        /// Method to throw a TD WSConsume Exception with a message which includes what operation it
        /// occured in and what the source function is.
        /// </summary>
        /// <param name="message">A user understandable message.</param>
        /// <param name="innerException">The inner Exception which started this problem.  Can be null</param>
        /// <param name="sourceFcn">The function which the error occured in.</param>
        private void ThrowTDWSException(string message, Exception innerException, string sourceFcn)
        {
            TDWSException tde = new TDWSException(message, innerException);
            tde.SourceFcn = sourceFcn;
            tde.SourceClass = "GlobalOperation";
            // Operation must be set, or building the exception itself throws a
            // NullReferenceException.
            tde.OperationName = Operation.Name;
            throw tde;
        }

        #region Code Gen Methods
        /*********************************Generate Code Stubs *************************************/

        internal void GenerateInterfaceFunction(ProxyGenerationInfo proxyInfo, CSalClass salInterface,
            string interfaceName)
        {
            CSalFunction funct;
            CSalVariable returnVariable;
            StringBuilder argList = new StringBuilder();

            try
            {
                // Get the interface functionname.
                tdName = proxyGenerationUtilities.MakeSalName(Operation.Name);
                // Every interface function returns a SalBool, matching the "Return FALSE" branch
                // of the stub.
                returnVariable = new CSalVariable("return", SalDataType.SalBool, false);
                funct = new CSalFunction(tdName, returnVariable);

                // Add this interface function.
                salInterface.AddFunction(funct);

                // Determine the parameter style info for this interface function
                GetOperationMessages(proxyInfo, out _inMessage, out _outMessage);
                GetOperationStyle(proxyInfo, out _isDocumentStyle, out _isWrapped, out _isIllegalDocStyle);

                // Generate code for each parameter based on the style
                if (_isIllegalDocStyle)
                {
                    ThrowTDWSException("The message for this Operation is using both Parts & Elements.  Unable to generate stubs.", null, "GenerateInterfaceFunction");
                }
                else if (!_isDocumentStyle)
                    GenerateParams(proxyInfo, Operation.Name);
                else if (_isWrapped)
                    GenerateWrappedParams(proxyInfo);
                else
                    GenerateDocParams(proxyInfo);

                // Generate SAL parameter code and return arg list
                GenerateParamCode(funct, argList);

                // Now create the interface function code stub
                GenerateLateBindStub(funct, argList.ToString(), interfaceName, tdName);
            }
            catch (TDWSException)
            {
                // Rethrown untouched so the inner context from ThrowTDWSException is not wrapped
                // twice.
                throw;
            }
            catch (Exception e)
            {
                ThrowTDWSException("Unable to generate the Interface Function for this operation.", e, "GenerateInterfaceFunction");
            }
        }

        /// <summary>
        /// For a given operation, this method determines which type of XML Document style it is using.
        /// See "http://www-106.ibm.com/developerworks/webservices/library/ws-docstyle/" for ways to
        /// determine which style it is.  The following definitions are used:
        /// Wrapped - one in starting part, one output part where the name of the part is the same as
        /// the name of the operation
        /// Unwrapped - one in part with an Element attribute (no type), one out part with an element attribute
        /// Illegal - any message that uses both parts and elements
        /// RPC - otherwise
        /// </summary>
        /// <param name="proxyGenInfo">The proxy generation info for this function</param>
        /// <param name="isDocumentStyle">Bool value set to true if the operation is document style</param>
        /// <param name="isWrapped">Bool value set to true if the operation is document-wrapped style</param>
        /// <param name="isIllegalDocStyle">Bool value set to true if the message uses both parts and elements</param>        
        private void GetOperationStyle(ProxyGenerationInfo proxyGenInfo, out bool isDocumentStyle,
            out bool isWrapped, out bool isIllegalDocStyle)
        {
            isDocumentStyle = false;
            isWrapped = false;
            isIllegalDocStyle = false;

            // Illegal when a message has parts with element= beside parts with type=; a one-way
            // operation has no output message.
            foreach (Message message in new Message[] { _inMessage, _outMessage })
            {
                if (message != null)
                {
                    IEnumerable<MessagePart> parts = message.Parts.Cast<MessagePart>();
                    isIllegalDocStyle |= parts.Any(p => !p.Element.IsEmpty) && parts.Any(p => !p.Type.IsEmpty);
                }
            }

            try
            {
                MessagePart part;
                //Keeping track if the input message style is document or wrapped.
                if (_inMessage.Parts.Count > 0)
                {
                    part = _inMessage.Parts[0];
                    if (part.Element != null && !part.Element.IsEmpty)
                    {
                        isDocumentStyle = true;
                        // Wrapped means the first input element carries the operation name, e.g.
                        // operation "GetQuote" with element "tns:GetQuote".
                        if (Operation.Name == proxyGenerationUtilities.GetUnqualifiedName(part.Element))
                        {
                            isWrapped = true;
                        }
                    }
                }
                else if (_outMessage.Parts.Count > 0)
                {
                    part = _outMessage.Parts[0];
                    if (part.Element != null && !part.Element.IsEmpty)
                    {
                        isDocumentStyle = true;
                    }
                }
                else
                {
                    // The style stays RPC, so GenerateParams runs with empty parameter lists.
                    WarningSystem.Add("The operation: " + Operation.Name + " has no input or output parameters");
                }
            }
            catch (NullReferenceException)
            {
                isDocumentStyle = false;
            }
        }

        /// <summary>
        /// Takes a SAL function and the argument list to be sent to the SOAPConsumer function
        /// and generates the SAL stub code.
        /// </summary>
        /// <param name="funct">The CDK object representing the interface function</param>
        /// <param name="arglist">The argument list to be sent to SOAPConsumer</param>
        /// <param name="interfaceName">The name of the interface class</param>
        /// <param name="functName">The name of the generated function</param>
        private void GenerateLateBindStub(CSalFunction funct, string arglist, string interfaceName,
            string functName)
        {
            StringBuilder sb = new StringBuilder();
            // The interface class itself cannot run the call, so calling it directly logs an error
            // and returns FALSE.
            funct.AddLine("If SalObjGetType( this ) = '" + interfaceName + "'", 0);
            sb.AppendFormat("Call SOAPConsumer_ErrorWarning( 1, AXIS_LOG_LEVEL_ERROR, " +
                "'Function call {0} failed. {1} is an abstract class (a class that cannot be " +
                "instantiated).  Work with a class that inherits this class and define the function {0}')", functName, interfaceName);
            funct.AddLine(sb.ToString(), 1);
            funct.AddLine("Return FALSE", 1);
            // The ".." prefix dispatches to the late-bound override of the same name in a derived
            // class.
            funct.AddLine("Return .." + functName + "(" + arglist + ")", 0);
        }

        /// <summary>
        /// Takes a SAL function and generates the input and output parameter code
        /// </summary>
        /// <param name="funct">The CDK Object representing the interface function</param>
        /// <param name="arglist">Receives the argument list built from the parameters</param>
        private void GenerateParamCode(CSalFunction funct, StringBuilder arglist)
        {
            // Arguments are emitted in list order, not in ParamPos order, so the argument list
            // follows message order.
            foreach (ParamInfo param in Params)
            {
                if (arglist.Length > 0)
                    arglist.Append(',');
                arglist.Append(param.TDName);

                CSalVariable arg = new CSalVariable(param.TDName, param.TDType, 
                    param.OutMessagePos != null, param.TDClassName, param.IsArray || param.IsList);
                funct.AddParameter(arg);
            }
        }

        /// <summary>
        /// Called when the input message uses document/literal wrapped style.  
        /// Constructs an XmlParameterOrderArray.
        /// </summary>
        /// <param name="proxyInfo">The ProxyGenerationInfo for this operation</param>
        private void GenerateWrappedParams(ProxyGenerationInfo proxyInfo)
        {
            string msgName = string.Empty;
            ElementType dummy;
            SalDataType tdType;
            string tdClassName;
            int typeCode;
            XmlQualifiedName tdTypeQName;
            XmlSchemaComplexType schemaEle, childSchemaEle;
            decimal minOccurs, maxOccurs;
            ParamInfo paramInfo;
            XmlQualifiedName qualName, typeName;
            bool hasAttributes, isOptional, isAnonType;
            isAnonType = false;
            decimal curParamPos;
            string defaultVal = "";
            XmlSchemaType schemaType = null;

            Params = new List<ParamInfo>();

            MessagePart inMsgPart = _inMessage.Parts[0];    //input message always has a single part

            string ns = inMsgPart.Element.Namespace;    //input message always has a single part
            var inPos = new Nullable<int>(0);
            var outPos = new Nullable<int>(0);

            //handle the input message
            qualName = inMsgPart.Element;

            proxyInfo.DataDict.GetElementType(_serviceDescription, qualName, out typeName, out schemaType, out isAnonType);
            // Anonymous types get a synthetic name from the element name, e.g. element "GetQuote"
            // gives "GetQuoteAnonType".
            if (isAnonType)
            {
                schemaType.Name = qualName.Name + "AnonType";
            }
            proxyInfo.DataDict.GetTypeInfo(_serviceDescription, schemaType, out dummy, out tdClassName,
                out typeCode, out tdType, out schemaEle, out minOccurs, out maxOccurs, true, out defaultVal, out isAnonType);
            int numChildren = proxyInfo.DataDict.NumOfElementInType(schemaEle);
            for (int index = 0; index < numChildren; index++)
            {
                proxyInfo.DataDict.ElementInType(schemaEle, index, out tdTypeQName, out dummy, out tdClassName,
                    out typeCode, out tdType, out childSchemaEle, out minOccurs, out maxOccurs, out defaultVal, out isAnonType);

                // The values stored as isOptional and the list flag come from maxOccurs == 0 and
                // minOccurs > 1 respectively, as the code reads.
                isOptional = maxOccurs == 0;
                hasAttributes = minOccurs > 1;

                msgName = proxyGenerationUtilities.GetUnqualifiedName(tdTypeQName);
                Params.Add(new ParamInfo(inMsgPart,
                    proxyGenerationUtilities.MakeSalName(msgName, tdType), inPos, null,
                    tdType, tdClassName, ns, msgName, typeCode, null, childSchemaEle, isOptional,
                    hasAttributes, isAnonType, defaultVal));
                // inPos starts at 0 and is never null, so each input child gets the next position
                // 0, 1, 2.
                inPos = inPos == null ? null : inPos + 1;
            }

            // A one-way operation has no output message, and a response without parts has no
            // wrapper element: neither adds an output parameter.
            if (_outMessage != null && _outMessage.Parts.Count > 0)
            {
                //handle the output message
                MessagePart outMsgPart = _outMessage.Parts[0];
                qualName = outMsgPart.Element;
                proxyInfo.DataDict.GetElementType(_serviceDescription, qualName, out typeName, out schemaType, out isAnonType);
                if (isAnonType)
                {
                    schemaType.Name = qualName.Name + "AnonType";
                }
                proxyInfo.DataDict.GetTypeInfo(_serviceDescription, schemaType, out dummy, out tdClassName,
                    out typeCode, out tdType, out schemaEle, out minOccurs, out maxOccurs, true, out defaultVal, out isAnonType);
                numChildren = proxyInfo.DataDict.NumOfElementInType(schemaEle);
                for (curParamPos = 0; curParamPos < numChildren; curParamPos++)
                {
                    proxyInfo.DataDict.ElementInType(schemaEle, (int)curParamPos, out msgName, out dummy, out tdClassName,
                        out typeCode, out tdType, out childSchemaEle, out minOccurs, out maxOccurs, out defaultVal, out isAnonType);

                    // An output child with the same name as an input child becomes one in/out
                    // parameter instead of a second one.
                    paramInfo = FindParamByNameInParamList(msgName);
                    if (paramInfo == null)
                    {
                        isOptional = maxOccurs == 0;
                        hasAttributes = minOccurs > 1;
                        Params.Add(new ParamInfo(outMsgPart,
                            proxyGenerationUtilities.MakeSalName(msgName, tdType), null, outPos,
                            tdType, tdClassName, ns, msgName, typeCode, null, childSchemaEle, isOptional,
                            hasAttributes, isAnonType, defaultVal));
                    }
                    else
                        paramInfo.OutMessagePos = outPos;

                    outPos = outPos == null ? null : outPos + 1;
                }
            }

            // Positions follow list order: all input children first, then output-only children.
            int paramPos = 0;
            foreach (ParamInfo param in Params)
            {
                param.ParamPos = paramPos;
                paramPos++;
            }
        }

        /// <summary>
        /// Called when the input message uses document/literal unwrapped style.  Adds input 
        /// parameter to the XmlParameterOrderArray.
        /// </summary>
        /// <param name="proxyInfo">The ProxyGenerationInfo for this operation</param>
        private void GenerateDocParams(ProxyGenerationInfo proxyInfo)
        {
            string msgName = string.Empty;
            ElementType dummy;
            SalDataType tdType;
            XmlSchemaComplexType schemaEle;
            string tdClassName;
            int typeCode;
            MessagePart part;
            decimal minOccurs, maxOccurs;
            XmlQualifiedName qualName, typeName;
            bool isSoapArray;
            string defaultVal = "";

            Params = new List<ParamInfo>();

            // An input message with no parts adds no input parameter and raises no error.
            if (_inMessage.Parts.Count == 1)
            {
                part = _inMessage.Parts[0];

                qualName = part.Element;
                bool isAnonType;
                proxyInfo.DataDict.GetElementType(_serviceDescription, qualName, out typeName, out isAnonType);
                proxyInfo.DataDict.GetTypeInfo(_serviceDescription, typeName, out dummy, out tdClassName,
                    out typeCode, out tdType, out schemaEle, out minOccurs, out maxOccurs, false, out defaultVal, out isSoapArray);
                // Unwrapped parameters always get the fixed names "inParam" and "outParam" without
                // a type prefix.
                Params.Add(new ParamInfo(part, "inParam", new Nullable<int>(0), null, tdType,
                    tdClassName, qualName.Namespace, proxyGenerationUtilities.GetUnqualifiedName(qualName), typeCode, typeName, schemaEle, maxOccurs == 0, false, false, ""));
            }
            else if (_inMessage.Parts.Count > 1)
            {
                ThrowTDWSException("Unable to generate stubs for: " + Operation.Name + ".  Cannot call operations using Unwrapped Document Style with more than one Input parameter.", null, "GenerateDocParams");
            }

            // A one-way operation has no output message and adds no output parameter.
            if (_outMessage != null)
            {
                if (_outMessage.Parts.Count == 1)
                {
                    part = _outMessage.Parts[0];

                    qualName = part.Element;
                    bool isAnonType;
                    proxyInfo.DataDict.GetElementType(_serviceDescription, qualName, out typeName, out isAnonType);
                    proxyInfo.DataDict.GetTypeInfo(_serviceDescription, typeName, out dummy, out tdClassName,
                        out typeCode, out tdType, out schemaEle, out minOccurs, out maxOccurs, false, out defaultVal, out isSoapArray);
                    Params.Add(new ParamInfo(part, "outParam", null, new Nullable<int>(0), tdType,
                        tdClassName, qualName.Namespace, proxyGenerationUtilities.GetUnqualifiedName(qualName), typeCode,
                        typeName, schemaEle, maxOccurs == 0, false, false, ""));
                }
                else if (_outMessage.Parts.Count > 1)
                {
                    ThrowTDWSException("Unable to generate stubs for: " + Operation.Name + ".  Cannot call operations using Unwrapped Document Style with more than one Output parameter.", null, "GenerateDocParams");
                }
            }
        }

        /// <summary>
        /// Called when the input message uses RPC style.  Adds parameters
        /// to the XmlParameterOrderArray.
        /// </summary>
        /// <param name="proxyInfo">The ProxyGenerationInfo for this operation</param>
        /// <param name="opName">The name of the operation</param>
        private void GenerateParams(ProxyGenerationInfo proxyInfo, string opName)
        {
            string msgName = string.Empty;
            ElementType dummy;
            SalDataType tdType;
            XmlSchemaComplexType schemaEle;
            string tdClassName;
            int typeCode;
            XmlQualifiedName typeQualName;
            Nullable<int> inPos, outPos;
            string[] paramOrderArray;
            int curParamPos;
            ParamInfo paramInfo;
            decimal minOccurs, maxOccurs;
            // Create the parameter order array
            string ns = ServiceDescription.TargetNamespace;
            inPos = new Nullable<int>(0);
            outPos = new Nullable<int>(0);
            bool isAnonType;
            string defaultVal = "";
            Params = new List<ParamInfo>();

            foreach (MessagePart part in _inMessage.Parts)
            {
                // A part with no type attribute falls back to its element name.
                typeQualName = part.Type.IsEmpty ? part.Element : part.Type;
                proxyInfo.DataDict.GetTypeInfo(_serviceDescription, typeQualName, out dummy, out tdClassName,
                    out typeCode, out tdType, out schemaEle, out minOccurs, out maxOccurs, false, out defaultVal, out isAnonType);

                // SalNoValue marks an anyType part, which is sent as a plain string.
                if (tdType == SalDataType.SalNoValue)
                {
                    WarningSystem.Add("Warning: Parameter " + part.Name + " of operation " + opName + " defined as anyType in WSDL. Its contents will be serialized to a simple string.");
                }

                // Add extra information to parameter in case it turned out to be an array
                bool isOptional = maxOccurs == 0;
                bool hasAttributes = minOccurs > 1;
                Params.Add(new ParamInfo(part, proxyGenerationUtilities.MakeSalName(part.Name, tdType), inPos, null,
                    tdType, tdClassName, ns, part.Name, typeCode, typeQualName, schemaEle, isOptional, hasAttributes,
                    isAnonType, defaultVal));
                inPos = inPos == null ? null : inPos + 1;
            }

            if (_outMessage != null)
            {
                foreach (MessagePart part in _outMessage.Parts)
                {
                    // Matching is by part name, so a part in both messages becomes one in/out
                    // parameter.
                    paramInfo = FindPartInParamList(part);
                    if (paramInfo == null)
                    {
                        typeQualName = part.Type.IsEmpty ? part.Element : part.Type;
                        proxyInfo.DataDict.GetTypeInfo(_serviceDescription, typeQualName, out dummy, out tdClassName,
                            out typeCode, out tdType, out schemaEle, out minOccurs, out maxOccurs, false, out defaultVal, out isAnonType);

                        if (tdType == SalDataType.SalNoValue)
                        {
                            WarningSystem.Add("Warning: Parameter " + part.Name + " of operation " + opName + " defined as anyType in WSDL. Its contents will be serialized to a simple string.");
                        }

                        // Add extra information to parameter in case it turned out to be an array
                        bool isOptional = maxOccurs == 0;
                        bool hasAttributes = minOccurs > 1;

                        Params.Add(new ParamInfo(part, proxyGenerationUtilities.MakeSalName(part.Name, tdType), null, outPos,
                            tdType, tdClassName, ns, part.Name, typeCode, typeQualName, schemaEle, isOptional,
                            hasAttributes, isAnonType, defaultVal));
                    }
                    else
                        paramInfo.OutMessagePos = outPos;
                    outPos = outPos == null ? null : outPos + 1;
                }
            }

            paramOrderArray = Operation.ParameterOrder;
            // With a parameterOrder, positions follow that list; parts not named in it keep a null
            // ParamPos.
            if (paramOrderArray != null && paramOrderArray.GetLength(0) > 0)
            {
                curParamPos = 0;
                foreach (String paramName in paramOrderArray)
                {
                    paramInfo = FindPartByNameInParamList(paramName);
                    if (paramInfo != null)
                        paramInfo.ParamPos = curParamPos;
                    else
                        WarningSystem.Add("Unable to find the parameter: " + paramName +
                            " in the operation: " + opName + ".");
                    // Advances even for missing names, so a bad name leaves a gap in the
                    // positions.
                    curParamPos++;
                }
            }
            else // no parameter order array, build using index
            {
                curParamPos = 0;
                // Without parameterOrder, inputs come first and output-only parts follow, in
                // message order.
                foreach (ParamInfo param in Params)
                {
                    param.ParamPos = curParamPos;
                    curParamPos++;
                }
            }
        }

        /// <summary>
        /// Finds a MessagePart element in the params list of parameters
        /// </summary>
        /// <param name="part">The element we want to find</param>
        /// <returns>If found, the parameter, otherwise null</returns>
        private ParamInfo FindPartInParamList(MessagePart part)
        {
            foreach (ParamInfo param in Params)
            {
                if (param.Part.Name == part.Name)
                    return param;
            }
            return null;
        }

        /// <summary>
        /// Finds a Message Part by name in the Params list of parameters
        /// </summary>
        /// <param name="partName">The name of the part we want to find</param>
        /// <returns>If found, the parameter, otherwise null</returns>
        private ParamInfo FindPartByNameInParamList(string partName)
        {
            foreach (ParamInfo param in Params)
            {
                if (param.Part.Name == partName)
                    return param;
            }
            return null;
        }

        /// <summary>
        /// Finds a parameter by its name in the Params list of parameters
        /// </summary>
        /// <param name="paramName">The name of the parameter we want to find</param>
        /// <returns>If found, the parameter, otherwise null</returns>
        private ParamInfo FindParamByNameInParamList(string paramName)
        {
            foreach (ParamInfo param in Params)
            {
                if (param.Name == paramName)
                    return param;
            }
            return null;
        }

        /// <summary>
        /// Determines the Input and Output messages for this operation by looking up
        /// the messages referenced by the operation in the service description collection.
        /// </summary>
        /// <param name="proxyInfo">The current ProxyGenerationInfo for this operation</param>
        /// <param name="inMessage">The input Message</param>
        /// <param name="outMessage">The output Message</param>
        private void GetOperationMessages(ProxyGenerationInfo proxyInfo, out Message inMessage, out Message outMessage)
        {
            inMessage = null;
            outMessage = null;

            // If several inputs or outputs are listed, the last of each kind is used; a missing
            // one stays null.
            foreach (OperationMessage message in Operation.Messages)
            {
                if (message is OperationInput)
                {
                    inMessage = proxyInfo.ServiceDescriptionCollect.GetMessage(message.Message);
                }
                else if (message is OperationOutput)
                    outMessage = proxyInfo.ServiceDescriptionCollect.GetMessage(message.Message);
            }
        }

        #endregion
    }
}
