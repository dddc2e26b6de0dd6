using System;
using System.CodeDom;
using System.Web.Services.Description;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using sxSchemaImporter = System.Xml.Serialization.Advanced.SchemaImporterExtensionCollection;

namespace ProxyGeneration
{
    [System.Serializable]
    // Enumeration to find out about SOAP binding type
    public enum BindingType
    {
        /// <summary>
        /// Later members take implicit values, Soap12 = 1 and Unsupported = 2, so adding a member
        /// before Unsupported changes its number.
        /// </summary>
        Soap11 = 0,
        Soap12,
        Unsupported
    }

    /// --------------------------------------------------------------------------------------------------------------------
    /// <enum>
    ///     <name>enum SoapVersion</name>
    ///     <description>enumeration to describe Soap protocol version</description>
    /// </enum>
    /// --------------------------------------------------------------------------------------------------------------------
    [System.Serializable]
    public enum SoapVersion
    {
        /// <summary>
        /// Auto is 0, the default of an unset field. Soap11 here is 1 while BindingType.Soap11 is
        /// 0, so a cast between the two enums shifts every value by one.
        /// </summary>
        Auto = 0,
        Soap11 = 1,
        Soap12 = 2
    }

    // The types of elements that can appear in the SAL file
    // These element types can add Additional element types
    // as new syntax is required

    /// --------------------------------------------------------------------------------------------------------------------
    /// <enum>
    ///     <name>enum ElementType</name>
    ///     <description> The types of elements that can appear in the URT file </description>
    /// </enum>
    /// --------------------------------------------------------------------------------------------------------------------
    [System.Serializable()]
    public enum ElementType 
    {
        /// <summary>
        /// Values are explicit, so reordering the members does not change them.
        /// </summary>
        BaseType = 0
        ,UDV = 1
        ,Restriction = 2
    };
    // Wsdl already provides the information as to whether a parameter
    //  is query, header etc. Details are provided in 
    //  http://www.w3.org/TR/2001/NOTE-wsdl-20010315 under section 3.5.1.1 and following

    /// --------------------------------------------------------------------------------------------------------------------
    /// <enum>
    ///     <name>ParticleType</name>
    ///     <description>enum containing the type of the particle</description>
    /// </enum>
    /// --------------------------------------------------------------------------------------------------------------------
    enum ParticleType 
    { 
        /// <summary>
        /// None = 0 is the default. All, Choice and Sequence are 1, 2 and 3.
        /// </summary>
        None = 0,
        All,
        Choice,
        Sequence
    };

    /// --------------------------------------------------------------------------------------------------------------------
    /// <class>
    ///     <name>enum DataTypeCode</name>
    ///     <description>enumeration to describe XML Data Types.See w3.org for details.</description> 
    /// </class>
    /// --------------------------------------------------------------------------------------------------------------------
    public enum DataTypeCode 
    { 
        /// <summary>
        /// Numbering starts at 1, so default(DataTypeCode) is 0 and matches no member. Each later
        /// member is one higher, ending with XML_DTYPE_ANY at 45, so inserting a member renumbers
        /// all that follow.
        /// </summary>
        XML_DTYPE_STRING=1,        
        XML_DTYPE_BOOLEAN,
        XML_DTYPE_DECIMAL,
        XML_DTYPE_FLOAT,
        XML_DTYPE_DOUBLE,
        XML_DTYPE_DURATION,
        XML_DTYPE_DATETIME,
        XML_DTYPE_TIME,
        XML_DTYPE_DATE,
        XML_DTYPE_GYEARMONTH,
        XML_DTYPE_GYEAR,
        XML_DTYPE_GMONTHDAY,
        XML_DTYPE_GDAY,
        XML_DTYPE_GMONTH,
        XML_DTYPE_HEXBINARY,
        XML_DTYPE_BASE64BINARY,
        XML_DTYPE_ANYURI,
        XML_DTYPE_QNAME,
        XML_DTYPE_NOTATION,
        XML_DTYPE_NORMALIZEDSTRING, 
        XML_DTYPE_TOKEN, 
        XML_DTYPE_LANGUAGE, 
        XML_DTYPE_IDREFS, 
        XML_DTYPE_ENTITIES, 
        XML_DTYPE_NMTOKEN, 
        XML_DTYPE_NMTOKENS, 
        XML_DTYPE_NAME, 
        XML_DTYPE_NCNAME, 
        XML_DTYPE_ID, 
        XML_DTYPE_IDREF, 
        XML_DTYPE_ENTITY,
        XML_DTYPE_INTEGER, 
        XML_DTYPE_NONPOSITIVEINTEGER, 
        XML_DTYPE_NEGATIVEINTEGER, 
        XML_DTYPE_LONG, 
        XML_DTYPE_INT, 
        XML_DTYPE_SHORT, 
        XML_DTYPE_BYTE, 
        XML_DTYPE_NONNEGATIVEINTEGER, 
        XML_DTYPE_UNSIGNEDLONG, 
        XML_DTYPE_UNSIGNEDINT, 
        XML_DTYPE_UNSIGNEDSHORT, 
        XML_DTYPE_UNSIGNEDBYTE, 
        XML_DTYPE_POSITIVEINTEGER ,
        XML_DTYPE_ANY  
    };

}
