using System;
using System.Xml;
using System.Xml.Schema;
using System.Web.Services.Description;
using SalCDK;

namespace ProxyGeneration
{
    /// <summary>
    /// Describes one generated parameter and where it sits in the input message, output message and
    /// interface function.
    /// </summary>
    internal class ParamInfo
    {
        //referred to as <part>
        private MessagePart _part;

        //SAL name of this variable
        private string _tdName;

        //position in input message, 0-based
        private Nullable<int> _inMessagePos;
        /// <summary>
        /// Position in the output message, 0-based; null for input-only parameters. Set again when
        /// an input also appears in the output.
        /// </summary>
        private Nullable<int> _outMessagePos;

        //type from Table 1 in the design doc
        private SalDataType _tdType;

        //position in interface functions 
        //(not necessarily in the same order as msgPos, for the return param must be in pos 0
        private Nullable<int> _paramPos;

        //see the section on Data Dictionary
        private string _tdClassName;

        //human readable name of the param - for wrapped, this is element.Name
        private string _name;

        //the SOAP namespace for this element
        private string _namespaceName;

        //the type for this element, as a qualified name
        private XmlQualifiedName _typeQName;

        //a code from the schema specifying this element's type    
        private int _typeCode;

        //the element attribute (unwrapped and out params only)
        private XmlSchemaComplexType _element;

        //true is minOccurs = 0
        private bool _isOptional;

        //true if this param can occur more than one time and is unwrapped
        private bool _isList;
        
        //true if this param can occur more than once and is wrapped
        private bool _isArray;
        private string _defaultValue;

        internal string DefaultValue
        {
            get { return _defaultValue; }
        }

        internal bool IsOptional
        {
            get { return _isOptional; }
        }

        internal bool IsList
        {
            get { return _isList; }
        }

        internal bool IsArray
        {
            get { return _isArray; }
        }

        internal XmlSchemaComplexType SchemaElement
        {
            get { return _element; }
        }

        internal int TypeCode
        {
            get { return _typeCode; }
        }

        internal MessagePart Part
        {
            get { return _part; }
        }

        internal XmlQualifiedName TypeQName
        {
            get { return _typeQName; }
        }

        internal string NamespaceName
        {
            get { return _namespaceName; }
        }

        internal string Name
        {
            get { return _name; }
        }

        internal string TDName
        {
            get { return _tdName; }
        }

        internal Nullable<int> InMessagePos
        {
            get { return _inMessagePos; }
        }

        internal Nullable<int> OutMessagePos
        {
            get { return _outMessagePos; }
            set { _outMessagePos = value; }
        }

        internal SalDataType TDType
        {
            get { return _tdType; }
        }

        /// <summary>
        /// Null until the Generate*Params methods assign it; RPC parameters not named in
        /// parameterOrder stay null.
        /// </summary>
        internal Nullable<int> ParamPos
        {
            get { return _paramPos; }
            set { _paramPos = value; }
        }

        internal string TDClassName
        {
            get { return _tdClassName; }
        }

        /// <summary>
        /// The last three flags are stored as isOptional, isList and isArray; GlobalOperation
        /// passes maxOccurs == 0, minOccurs &gt; 1 and the anonymous type flag for them.
        /// </summary>
        internal ParamInfo(MessagePart part, string tdName, Nullable<int> inMessagePos, Nullable<int> outMessagPos, 
            SalDataType tdType, string tdClassName, string namespaceName, string name, int typeCode, 
            XmlQualifiedName typeQName, XmlSchemaComplexType schemaElement, bool isOptional,
            bool isList, bool isArray, string defaultVal)
        {
            _part = part;
            _tdName = tdName;
            _inMessagePos = inMessagePos;
            _outMessagePos = outMessagPos;
            _tdType = tdType;
            // Always starts null; the caller sets the interface position after all parameters
            // exist.
            _paramPos = null;
            _tdClassName = tdClassName;
            _namespaceName = namespaceName;
            _name = name;
            _typeQName = typeQName;
            _typeCode = typeCode;
            _element = schemaElement;
            _isOptional = isOptional;
            _isList = isList;
            _isArray = isArray;
            _defaultValue = defaultVal;
        }
    }
}
