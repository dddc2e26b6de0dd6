using System.Web.Services.Description;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using sxSchemaImporter = System.Xml.Serialization.Advanced.SchemaImporterExtensionCollection;

namespace ProxyGeneration
{
}
