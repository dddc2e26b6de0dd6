/*
 * Holds what is known about one schema type: its qualified name, schema type and type code,
 * derived name, and flags for arrays, support, sequences, attributes, extension bases and whether
 * generation is skipped.
 */
using System.Xml;
using xsd = System.Xml.Schema;
using System.Web.Services.Description;
using System.Xml.Serialization;

namespace ProxyGeneration
{
    struct xmlDataDicTypeInfo
    {
        internal XmlQualifiedName xmlDicQualifiedName;
        internal string xmlDicSchemaTypeName;
        internal xsd.XmlTypeCode xmlDicTypeCode;
        internal xsd.XmlSchemaType xmlDicSchemaType;
        internal string xmlUDVName;
        internal bool xmlDoNotGenerate;
        internal bool xmlDicIsArrayType;
        internal bool xmlDicIsSupported;
        internal bool xmlDicIsExtensionBase;
        internal bool xmlDicIsSequence;
        internal bool xmlDicIsAttribute;
    };
}
