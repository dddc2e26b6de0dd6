/*
 * Runs the proxy generator from the command line. It reads the WSDL, proxy, config and log paths,
 * plus an optional SOAP version. It then loads the description, marks every listed operation to
 * generate, builds the files and prints the warnings gathered along the way. It exits with 2 on
 * too few arguments, 1 on a TDWSException and 0 on success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ProxyGeneration;

namespace Example
{
    /// <summary>
    /// Plays the wizard that calls the library: loads a WSDL, lists its operations, marks them all
    /// to generate and writes the proxy and config files.
    /// </summary>
    internal class Program
    {
        private static int Main(string[] args)
        {
            // Four paths are required; the SOAP version is the optional fifth argument and
            // defaults to Auto.
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: Example.exe WSDL PROXY CONFIG LOG [Auto|Soap11|Soap12]");
                return 2;
            }

            // LoadServiceDescription changes the current directory to the WSDL's folder.
            Uri wsdl = args[0].StartsWith("http:", StringComparison.OrdinalIgnoreCase) ? new Uri(args[0]) : new Uri(Path.GetFullPath(args[0]));
            // These paths are made absolute before the load moves the current directory, so
            // relative arguments still point where the user meant.
            string proxyPath = Path.GetFullPath(args[1]);
            string configPath = Path.GetFullPath(args[2]);
            string logPath = Path.GetFullPath(args[3]);
            // Enum.Parse throws on an unknown name, and it does so before the try block, so that
            // case does not end with exit code 1.
            SoapVersion version = args.Length > 4 ? (SoapVersion)Enum.Parse(typeof(SoapVersion), args[4]) : SoapVersion.Auto;

            try
            {
                ProxyGeneratorController controller = new ProxyGeneratorController();
                controller.LoadServiceDescription(wsdl, new XmlUrlResolver());

                List<GlobalOperation> operations = controller.GetAllOperations();
                foreach (GlobalOperation operation in operations)
                {
                    Console.WriteLine(operation.ToString());
                    // Only operations with ShouldGenerate set get functions in the proxy; here
                    // that is every operation the description lists.
                    operation.ShouldGenerate = true;
                }

                controller.BuildProxyForWebService(operations, proxyPath, logPath, configPath, version);
                // Unsupported bindings and similar cases are recorded here during the build
                // instead of being thrown, so they are printed after a successful run.
                foreach (string message in WarningSystem.Messages)
                {
                    Console.WriteLine(message);
                }
                return 0;
            }
            catch (TDWSException ex)
            {
                Console.Error.WriteLine(ex.Message);
                // The inner exception carries the underlying cause, for example a
                // FileNotFoundException when the WSDL cannot be read.
                if (ex.InnerException != null)
                {
                    Console.Error.WriteLine(ex.InnerException.Message);
                }
                return 1;
            }
        }
    }
}
