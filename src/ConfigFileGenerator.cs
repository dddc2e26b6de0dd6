using System.IO;
using System.Security;
using System.Web.Services.Description;

namespace ProxyGeneration
{
    /// <summary>
    /// Class for handing the generation of the Application Config file.
    /// </summary>
    public class ConfigFileGenerator
    {
        #region Private Fields
        private const string LOG_MODE = "3";
        private const string TIMEOUT  = "1000";
        private const string SCHEMA_FILE  = "http://vendor.example/td/webservice/ws_consume.xsd";

        private ServiceDescription m_servDesc = null;
        private ServiceCollection m_serviceCollection = null;
        private StreamWriter m_writer = null;
        #endregion

        static string m_configFilePath;

        /// The main method for this class.
        /// <summary>
        /// Main method for ConfigFileGenerator class.
        /// </summary>
        /// <param name="controller">
        /// An instance of the ProxyGeneratorController from the WSConsume project.
        /// </param>
        /// <param name="logPath">
        /// Path to the log file.
        /// </param>
        /// <param name="configPath">
        /// Path for the Application Config file.
        /// </param>
        /// <returns>
        /// A string containing the full path to the generated Application Config file.
        /// </returns>
        public string GenerateFile( ProxyGeneratorController controller, string logPath, string configPath )
        {
            // Get the service description collection from the proxy generator controller.
            m_servDesc = controller.ServiceDescriptionForGeneration;
            // Only services of this one description are written, not those of imported
            // descriptions.
            m_serviceCollection = m_servDesc.Services;
            
            // Create the new configuration file.
            m_writer = new StreamWriter( configPath, false );
            // A constructor never returns null, so this check always passes; a failed open throws
            // instead.
            if( m_writer != null )
            {
                try
                {
                    WriteXmlVersion( );
                    WriteServiceElement( logPath );
                }
                finally
                {
                    m_writer.Close( );
                }
            }
            // Kept static so FilePath() can hand the last written path to code that holds no
            // instance.
            m_configFilePath = configPath;
            return m_configFilePath;
        }

        /// <summary>
        /// Returns null until GenerateFile has run once in this process.
        /// </summary>
        internal static string FilePath()
        {
            return m_configFilePath;
        }
        
        /// <summary>
        /// Method for writing the service elements with their ports.
        /// </summary>
        private void WriteServiceElement( string strLogPath )
        {
            m_writer.WriteLine( "<wsc:webservice xmlns:wsc=\"" + SCHEMA_FILE + "\" >" );
            foreach( Service wService in m_serviceCollection )
            {
                string wsName = wService.Name;
                // The name and the log path are escaped for the attribute values.
                string serviceLine = "\t<wsc:service name=\"" + SecurityElement.Escape( wsName ) + "\" xmlns:wsc=\"" + SCHEMA_FILE  
                    + "\" logfile=\"" + SecurityElement.Escape( strLogPath ) + "\" logmode=\"" + LOG_MODE + "\" timeout=\"" + TIMEOUT + "\" >";
                m_writer.WriteLine( serviceLine );
                // A service with no ports still gets an empty service element.
                foreach( Port port in wService.Ports )
                {
                    WritePortElement( port );
                }
                m_writer.WriteLine( "\t</wsc:service >" );                
            }
            m_writer.WriteLine( "</wsc:webservice>" );
        }


        /// <summary>
        /// Method for writing the Port element.
        /// </summary>
        private void WritePortElement( Port aPort )
        {
            string bindingName = proxyGenerationUtilities.MakeSalName(aPort.Binding.Name);
            string location = string.Empty;
            // The first address extension found wins; a port with none gets an empty address
            // attribute.
            foreach( ServiceDescriptionFormatExtension extension in aPort.Extensions )
            {
                if( extension is SoapAddressBinding )
                {
                    location = ( extension as SoapAddressBinding ).Location;
                    break;
                }
                if( extension is HttpAddressBinding )
                {
                    location = ( extension as HttpAddressBinding ).Location;
                    break;
                }
                
                if( extension is Soap12AddressBinding)
                {
                    location = ( (Soap12AddressBinding) extension).Location;
                    break;
                }
            }

            // Port and binding names pass through MakeSalName so they match the names used in the
            // generated SAL code.
            string tag = proxyGenerationUtilities.MakeSalName(aPort.Name);
            string portElement = "\t\t<wsc:port name=\"" + tag + "\" address=\"" + SecurityElement.Escape( location ) + "\" binding=\"" + bindingName + "\" />";
            m_writer.WriteLine( portElement );
        }


        /// <summary>
        /// Method for writing the first line of the file ( the xml version variable ).
        /// </summary>
        private void WriteXmlVersion( )
        {
            m_writer.WriteLine( "<?xml version=\"1.0\"?>" );
        }
    }
}
