/*
 * Tests ProxyGeneratorController end to end. Each test loads a WSDL from the Data folder beside
 * the test binaries, or over HTTP through a local listener or a custom resolver. It then sets
 * ShouldGenerate on chosen operations and builds into a temporary folder for that test. The
 * assertions check slices of the generated SAL outline, cut out by Class and Function, as well as
 * WarningSystem.Messages and the TDWSException thrown for unsupported input. xUnit makes a new
 * instance for each test, so the constructor and Dispose create and remove that test's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using ProxyGeneration;
using Xunit;

// WarningSystem and the current directory are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProxyGeneration.Tests
{
    /// <summary>
    /// Drives ProxyGeneratorController the way its caller does: load a WSDL from Data/, pick the
    /// operations, build the proxy and config files in a temporary folder and read them back.
    /// </summary>
    public class ProxyGeneratorControllerTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives every test its own folder, so generated files from one
        /// test never satisfy another's assertions.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string _proxyPath;
        private readonly string _configPath;
        private readonly string _logPath;

        public ProxyGeneratorControllerTests()
        {
            Directory.CreateDirectory(_folder);
            _proxyPath = Path.Combine(_folder, "proxy.apl");
            _configPath = Path.Combine(_folder, "proxy.xml");
            _logPath = Path.Combine(_folder, "proxy.log");
        }

        public void Dispose()
        {
            // The delete is recursive, so it removes the proxy, config and log files along with
            // the folder.
            Directory.Delete(_folder, true);
        }

        private static ProxyGeneratorController Load(string wsdl)
        {
            ProxyGeneratorController controller = new ProxyGeneratorController();
            // An absolute file URI built from the binaries' folder is used because loading a
            // description changes the current directory, which would break relative paths in later
            // tests.
            controller.LoadServiceDescription(new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", wsdl)), new XmlUrlResolver());
            return controller;
        }

        /// <summary>
        /// Generates for the named operations, or for all when none is named, and returns the proxy.
        /// </summary>
        private string Generate(string wsdl, SoapVersion version, params string[] operations)
        {
            ProxyGeneratorController controller = Load(wsdl);
            List<GlobalOperation> ops = controller.GetAllOperations();
            foreach (GlobalOperation op in ops)
            {
                // With no names given every operation is selected; otherwise only those whose
                // Operation.Name is listed, and all others are explicitly cleared.
                op.ShouldGenerate = operations.Length == 0 || operations.Contains(op.Operation.Name);
            }
            controller.BuildProxyForWebService(ops, _proxyPath, _logPath, _configPath, version);
            // Line endings are folded to \n so the assertions, which embed "\n", match whatever
            // newline the writer used.
            return File.ReadAllText(_proxyPath).Replace("\r\n", "\n");
        }

        /// <summary>
        /// Loads the WSDL at the address through the resolver, generates its first operation and
        /// returns the proxy.
        /// </summary>
        private string GenerateFirst(Uri wsdl, XmlResolver resolver)
        {
            ProxyGeneratorController controller = new ProxyGeneratorController();
            controller.LoadServiceDescription(wsdl, resolver);
            List<GlobalOperation> ops = controller.GetAllOperations();
            // Only the first operation listed is marked to generate.
            ops[0].ShouldGenerate = true;
            controller.BuildProxyForWebService(ops, _proxyPath, _logPath, _configPath, SoapVersion.Auto);
            return File.ReadAllText(_proxyPath);
        }

        /// <summary>
        /// The outline from the header line up to the next line that starts the same way.
        /// </summary>
        private static string Block(string text, string header, string next)
        {
            // The header must be followed by a newline, so asking for "Function: Get" cannot match
            // the line "Function: GetQuote".
            int start = text.IndexOf(header + "\n");
            Assert.True(start >= 0, header + " is missing");
            // The search for the next header starts after this one so the header itself is not
            // found again. With no later header, the block runs to the end of the text; for
            // example, the last function of a class ends where the next class begins, or at end of
            // file.
            int end = text.IndexOf(next, start + header.Length);
            return end < 0 ? text.Substring(start) : text.Substring(start, end - start);
        }

        private static string Class(string proxy, string name)
        {
            return Block(proxy, "Functional Class: " + name, "Functional Class: ");
        }

        private static string Function(string salClass, string name)
        {
            // Functions are written two tabs deep inside a class outline, so this prefix matches
            // function headers and not the class line or the variable declarations.
            return Block(salClass, "\t\tFunction: " + name, "\t\tFunction: ");
        }

        [Fact]
        public void ListsOperationsOfAnImportedDescription()
        {
            List<GlobalOperation> ops = Load("Catalog.wsdl").GetAllOperations();

            // ToString gives the port type, operation name and exchange pattern separated by tabs.
            Assert.Equal(new[] { "CatalogPort\tFind\tRequest-Response", "CatalogPort\tNotify\tOne-Way" }, ops.Select(op => op.ToString()));
            Assert.Equal(GlobalOperation.MEP_OneWay, ops[1].MEP);
        }

        [Fact]
        public void LoadsWsdlImportsAndIncludedSchemasOverHttp()
        {
            // Binding port 0 lets the system choose a free port; the probe is stopped at once so
            // the HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add(prefix);
            server.Start();
            Task.Run(() =>
            {
                // Serves Data/ until the listener stops.
                while (true)
                {
                    HttpListenerContext context = server.GetContext();
                    // Only the last URL segment picks the file, so every request under the prefix
                    // is answered from Data/.
                    byte[] body = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", context.Request.Url.Segments.Last()));
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            try
            {
                // Entry is the type from the included LibraryBase.xsd, so its class shows the
                // relative include was fetched from the same HTTP server as the WSDL.
                Assert.Contains("Functional Class: Entry\n", GenerateFirst(new Uri(prefix + "Library.wsdl"), new XmlUrlResolver()));

                ProxyGeneratorController controller = new ProxyGeneratorController();
                string catalog = Path.Combine(_folder, "Catalog.wsdl");
                // The import location is rewritten to an absolute HTTP address, so a description
                // loaded from disk must fetch its imported operations over HTTP.
                File.WriteAllText(catalog, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Catalog.wsdl"))
                    .Replace("location=\"CatalogOps.wsdl\"", "location=\"" + prefix + "CatalogOps.wsdl\""));
                controller.LoadServiceDescription(new Uri(catalog), new XmlUrlResolver());
                Assert.Equal(new[] { "Find", "Notify" }, controller.GetAllOperations().Select(op => op.Operation.Name));
            }
            finally
            {
                // Closing the listener makes the pending GetContext fail, which ends the
                // background serving loop.
                server.Close();
            }
        }

        /// <summary>
        /// Serves Library.wsdl at an http address with its include at an https one, and that include.
        /// </summary>
        private class HttpsIncludeResolver : XmlUrlResolver
        {
            /// <summary>
            /// The resolver answers only these two exact addresses; any other request throws, so
            /// the test fails if the include is asked for at a changed address.
            /// </summary>
            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
            {
                string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
                switch (absoluteUri.AbsoluteUri)
                {
                    case "http://library.test/Library.wsdl":
                        // The include is rewritten to an https address, so it sits under a
                        // different scheme than the WSDL that refers to it.
                        return new MemoryStream(Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(data, "Library.wsdl"))
                            .Replace("schemaLocation=\"LibraryBase.xsd\"", "schemaLocation=\"https://library.test/LibraryBase.xsd\"")));
                    case "https://library.test/LibraryBase.xsd":
                        return File.OpenRead(Path.Combine(data, "LibraryBase.xsd"));
                }
                throw new FileNotFoundException(absoluteUri.AbsoluteUri);
            }
        }

        [Fact]
        public void ReadsAnIncludeAtAnHttpsAddressAsItStands()
        {
            Assert.Contains("Functional Class: Entry\n", GenerateFirst(new Uri("http://library.test/Library.wsdl"), new HttpsIncludeResolver()));
        }

        [Fact]
        public void GeneratesWrappedServiceForEachSoapBinding()
        {
            string proxy = Generate("Stock.wsdl", SoapVersion.Auto);

            string getQuote = Function(Class(proxy, "IStockSoap"), "GetQuote");
            // The scalar input comes before the Receive parameter that returns the Quote object.
            Assert.Contains("\t\t\t\tString: ssymbol\n\t\t\t\tReceive Quote: oquote\n", getQuote);
            Assert.Contains("Return ..GetQuote(ssymbol,oquote,ohistory)", getQuote);
            // Quote reads its price field as a double into a number variable.
            Assert.Contains("If Not SOAPConsumer_GetNumber( nEnv, 'price', 'urn:stock', TRUE, FALSE, '', FALSE, XML_DTYPE_DOUBLE, nprice )", Function(Class(proxy, "Quote"), "GetUDVNode"));
            foreach (string binding in new[] { "StockSoap", "StockSoap12" })
            {
                string bindingClass = Class(proxy, binding);
                Assert.Contains("\t\tClass: WSBindingBase\n\t\tClass: IStockSoap", bindingClass);
                Assert.Contains("Set sBindingType = '" + (binding == "StockSoap" ? "SOAP1.1" : "SOAP1.2") + "'", bindingClass);
                Assert.Contains("If not SOAPConsumer_LoadResponse( nEnv, 'GetQuoteResponse','urn:stock', '', nError, sFaultBody )", Function(bindingClass, "GetQuote"));
            }
            Assert.Contains("If GetBindingName( 'StockSoap', sPortName, sConfigFilePath, sBindingName )", Function(Class(proxy, "StockFactory"), "CreateIStockSoap"));
            Assert.DoesNotContain("Functional Class: StockHttpGet", proxy);
            // Inline types get classes ending in "Class" (see BookClass), and Stock.wsdl has none,
            // so no such class may appear.
            Assert.DoesNotContain(proxy.Split('\n'), line => line.StartsWith("Functional Class: ") && line.EndsWith("Class"));
            // The HTTP GET binding is skipped with a warning, and the operation only it supports
            // is reported as unsupported.
            Assert.Contains("The binding: StockHttpGet is not supported because only SOAP 1.1 & SOAP 1.2 bindings are supported.", WarningSystem.Messages);
            Assert.Contains("Port Type: StockHttpGet has no supported binding, so the following operations are not supported: Lookup", WarningSystem.Messages);
            Assert.True(File.Exists(_configPath));
        }

        [Fact]
        public void ListParametersAreArraysInInterfaceAndBinding()
        {
            string proxy = Generate("Stock.wsdl", SoapVersion.Auto, "GetQuote");

            // A parameter that can repeat becomes an array in both the interface and the binding
            // function.
            Assert.Contains("Receive Quote: ohistory[*]", Function(Class(proxy, "IStockSoap"), "GetQuote"));
            string getQuote = Function(Class(proxy, "StockSoap"), "GetQuote");
            Assert.Contains("Receive Quote: ohistory[*]", getQuote);
            // Each array element is serialized through its own GetUDVNode call, indexed by nIdx.
            Assert.Contains("If ohistory[nIdx].GetUDVNode( nEnv, 'history', TRUE, FALSE )", getQuote);
        }

        [Fact]
        public void GeneratesRpcEncodedArraysAndWarnsOfAnyTypeAndTransport()
        {
            string proxy = Class(Generate("Calc.wsdl", SoapVersion.Auto), "CalcSoap");

            string addStringArray = Function(proxy, "AddStringArray");
            Assert.Contains("If not SOAPConsumer_InitPayload( nEnv, 'AddStringArray', 'tdwsns', 'urn:calc', 'urn:calc/AddStringArray', TRUE )", addStringArray);
            Assert.Contains("If not SOAPConsumer_AddStringArray( nEnv,'values', ", addStringArray);
            string getComplexArray = Function(proxy, "GetComplexArray");
            Assert.Contains("Receive Item: oitems[*]", getComplexArray);
            Assert.Contains("If Not SOAPConsumer_GetComplexArray( nEnv, 'items', '', TRUE )", getComplexArray);
            Assert.Contains("If not SOAPConsumer_EndUDV( nEnv, 'note' )", Function(proxy, "Schedule"));
            // An anyType parameter is still generated, but with a warning that its contents become
            // a plain string.
            Assert.Contains("Warning: Parameter filter of operation GetComplexArray defined as anyType in WSDL. Its contents will be serialized to a simple string.", WarningSystem.Messages);
            // A SOAP binding with a transport other than HTTP is skipped with a warning naming
            // that transport.
            Assert.Contains("The binding: CalcSmtp is not supported because the transport method: http://schemas.xmlsoap.org/soap/smtp is not supported.", WarningSystem.Messages);
        }

        [Fact]
        public void TypeNamedLikeABuiltInTypeGetsItsOwnClass()
        {
            string proxy = Generate("Calc.wsdl", SoapVersion.Auto, "Schedule");

            // A schema type named Date is not taken for the built-in date type; it gets a class of
            // its own.
            Assert.Contains("Date: owhen", Function(Class(proxy, "ICalcPort"), "Schedule"));
            string date = Class(proxy, "Date");
            Assert.Contains("Number: nmonth", date);
            // The gMonthDay field is sent as a string tagged with its XML type.
            Assert.Contains("If Not SOAPConsumer_AddString( nEnv, 'yearly', syearly, 'urn:calc', '', 'gMonthDay', 'http://www.w3.org/2001/XMLSchema', XML_DTYPE_GMONTHDAY, FALSE )", Function(date, "AddUDVNode"));
        }

        [Fact]
        public void GeneratesBareServiceWithTypeExtendingAnIncludedType()
        {
            string proxy = Generate("Library.wsdl", SoapVersion.Auto, "StoreDisc", "WithdrawEntry");

            // In bare document style the whole input message is one object parameter named
            // inParam.
            Assert.Contains("Slip: inParam", Function(Class(proxy, "ILibraryPort"), "WithdrawEntry"));
            string withdraw = Function(Class(proxy, "LibrarySoap"), "WithdrawEntry");
            Assert.Contains("If not SOAPConsumer_AddUDV( nEnv, 'Withdraw', 'urn:library:loans', '', '', '' )", withdraw);
            Assert.Contains("If not SOAPConsumer_EndUDV(nEnv,'Withdraw')", withdraw);
            string storeDisc = Function(Class(proxy, "LibrarySoap"), "StoreDisc");
            Assert.Contains("Disc: inParam", storeDisc);
            Assert.Contains("Receive Number: outParam", storeDisc);
            Assert.Contains("If not SOAPConsumer_InitUnwrappedDoc( nEnv, 'urn:library/StoreDisc' )", storeDisc);
            Assert.Contains("If not inParam.AddUDVNode( nEnv, 'Store', 'urn:library' )", storeDisc);
            string disc = Class(proxy, "Disc");
            // Disc derives from Entry, so Entry's field nid is declared only in Entry and not
            // repeated in Disc.
            Assert.Contains("\t\tClass: Entry", disc);
            Assert.Contains("String: stracks[*]", disc);
            Assert.DoesNotContain("Number: nid", disc);
            string addDisc = Function(disc, "AddUDVNode");
            Assert.Contains("If Not SOAPConsumer_AddString( nEnv, 'lang', slang, 'urn:library', '', 'string', 'http://www.w3.org/2001/XMLSchema', XML_DTYPE_STRING, TRUE )", addDisc);
            Assert.Contains("If Not SOAPConsumer_AddBinary( nEnv, 'cover', scover, 'urn:library', SalGetBufferLength( scover ) - 2, FALSE )", addDisc);
            Assert.Contains("If Not SOAPConsumer_AddStringList( nEnv, 'tracks', stracks, 'urn:library', '', '', XML_DTYPE_STRING )", addDisc);
            Assert.Contains("If Not SOAPConsumer_GetAny( nEnv, sAny )", Function(disc, "GetUDVNode"));
            Assert.Contains("Number: nid", Class(proxy, "Entry"));
        }

        [Fact]
        public void InlineTypesGetClassesNamedAfterTheirElement()
        {
            string proxy = Generate("Library.wsdl", SoapVersion.Auto, "AddBook");

            // An element with an inline type gets a class named after the element plus "Class",
            // here BookClass and authorClass.
            Assert.Contains("BookClass: inParam", Function(Class(proxy, "ILibraryPort"), "AddBook"));
            string book = Class(proxy, "BookClass");
            Assert.Contains("\t\tauthorClass: oauthor\n", book);
            Assert.Contains("If not oauthor.AddUDVNode( nEnv,'author', 'urn:library' )", Function(book, "AddUDVNode"));
            Assert.Contains("If Not oauthor.GetUDVNode( nEnv, 'author', TRUE, FALSE )", Function(book, "GetUDVNode"));
            string author = Class(proxy, "authorClass");
            Assert.Contains("If Not SOAPConsumer_AddString( nEnv, 'name', sname, 'urn:library', '', 'string', 'http://www.w3.org/2001/XMLSchema', XML_DTYPE_STRING, FALSE )", Function(author, "AddUDVNode"));
            Assert.Contains("If Not SOAPConsumer_GetString( nEnv, 'name', 'urn:library', TRUE, FALSE, '', FALSE, XML_DTYPE_STRING, sname )", Function(author, "GetUDVNode"));
        }

        [Fact]
        public void WritesTheConfigFileWithEachPort()
        {
            // GenerateFile returns the path of the file it wrote.
            Assert.Equal(_configPath, new ConfigFileGenerator().GenerateFile(Load("Stock.wsdl"), _logPath, _configPath));

            // Loading the file into an XmlDocument throws if it is not well formed, so this checks
            // the output parses.
            new XmlDocument().Load(_configPath);
            string[] config = File.ReadAllLines(_configPath);
            Assert.Contains("\t<wsc:service name=\"Stock\" xmlns:wsc=\"http://vendor.example/td/webservice/ws_consume.xsd\" logfile=\"" + _logPath + "\" logmode=\"3\" timeout=\"1000\" >", config);
            Assert.Contains("\t\t<wsc:port name=\"StockSoap\" address=\"http://localhost:8080/stock\" binding=\"StockSoap\" />", config);
            Assert.Contains("\t\t<wsc:port name=\"StockSoap12\" address=\"http://localhost:8080/stock12\" binding=\"StockSoap12\" />", config);
            // Every port is listed, even the one whose binding gets no generated code.
            Assert.Contains("\t\t<wsc:port name=\"StockHttpGet\" address=\"http://localhost:8080/stockget\" binding=\"StockHttpGet\" />", config);
        }

        [Fact]
        public void ForcedSoapVersionOverridesEachBinding()
        {
            string proxy = Generate("Stock.wsdl", SoapVersion.Soap11, "GetQuote");

            // A forced SOAP 1.1 overrides even the SOAP 1.2 binding, and no 1.2 marking is left
            // anywhere in the proxy.
            Assert.Contains("Set sBindingType = 'SOAP1.1'", Class(proxy, "StockSoap12"));
            Assert.DoesNotContain("SOAP1.2", proxy);
        }

        [Fact]
        public void OneWayAndPartlessResponsesAreReadUnderOperationResponse()
        {
            // Ping is one-way and Cancel has a response message without parts; both read a
            // response under the operation name plus "Response", each with a warning.
            string binding = Class(Generate("Stock.wsdl", SoapVersion.Auto, "Ping", "Cancel"), "StockSoap");

            string ping = Function(binding, "Ping");
            Assert.Contains("If not SOAPConsumer_AddString( nEnv, 'note', snote, 'urn:stock', '', '', '', XML_DTYPE_STRING, FALSE )", ping);
            Assert.Contains("If not SOAPConsumer_LoadResponse( nEnv, 'PingResponse','urn:stock', '', nError, sFaultBody )", ping);
            Assert.Contains("If not SOAPConsumer_LoadResponse( nEnv, 'CancelResponse','urn:stock', '', nError, sFaultBody )", Function(binding, "Cancel"));
            Assert.Contains("The Wrapped Document Style Operation: Ping does not have any Parts in its Response Message.  Operation name + 'Response' will be used as a tag.", WarningSystem.Messages);
            Assert.Contains("The Wrapped Document Style Operation: Cancel does not have any Parts in its Response Message.  Operation name + 'Response' will be used as a tag.", WarningSystem.Messages);
        }

        [Fact]
        public void UnselectedOperationsGetNoFunctionAndAnEmptySelectionWritesNothing()
        {
            Assert.DoesNotContain("Function: Ping", Generate("Stock.wsdl", SoapVersion.Auto, "GetQuote"));

            // The earlier files are deleted so the checks below see only what the empty build
            // writes.
            File.Delete(_proxyPath);
            File.Delete(_configPath);
            // With no operations in the list, neither the proxy nor the config file is written.
            Load("Stock.wsdl").BuildProxyForWebService(new List<GlobalOperation>(), _proxyPath, _logPath, _configPath, SoapVersion.Auto);
            Assert.False(File.Exists(_proxyPath));
            Assert.False(File.Exists(_configPath));
        }

        [Fact]
        public void MissingWsdlCannotBeLoaded()
        {
            // The exception carries a fixed message, the failing function's name and the
            // underlying exception.
            TDWSException ex = Assert.Throws<TDWSException>(() => Load("Missing.wsdl"));

            Assert.Equal("Unable to load the WSDL file.", ex.Message);
            Assert.Equal("LoadServiceDescription", ex.SourceFcn);
            Assert.IsType<FileNotFoundException>(ex.InnerException);
        }

        [Theory]
        [InlineData("Nest", "urn:faults:Node")]
        [InlineData("Tree", "TreeAnonType")]
        public void TypeContainingItselfIsRejected(string operation, string type)
        {
            // A type that contains itself, whether named or anonymous, is rejected before the
            // proxy file is written.
            TDWSException ex = Assert.Throws<TDWSException>(() => Generate("Faults.wsdl", SoapVersion.Auto, operation));

            Assert.Equal("TD does not support nested class reference [" + type + "].", ex.Message);
            Assert.False(File.Exists(_proxyPath));
        }

        [Fact]
        public void TypesThatContainEachOtherGetAClassEach()
        {
            // Unlike a type containing itself, two types that contain each other are accepted, and
            // each gets its own class.
            string proxy = Generate("Faults.wsdl", SoapVersion.Auto, "Family");

            Assert.Contains("\t\tChild: ochild\n", Class(proxy, "Parent"));
            Assert.Contains("\t\tParent: oparent\n", Class(proxy, "Child"));
        }

        [Theory]
        [InlineData("TypeFirst", "The message for this Operation is using both Parts & Elements.  Unable to generate stubs.")]
        [InlineData("ElementFirst", "The message for this Operation is using both Parts & Elements.  Unable to generate stubs.")]
        [InlineData("TwoElements", "Unable to generate stubs for: TwoElements.  Cannot call operations using Unwrapped Document Style with more than one Input parameter.")]
        public void MessagesThatCannotBeCalledAreRejected(string operation, string message)
        {
            // Mixing typed parts and element parts is rejected in either order, as is a bare
            // document input with two elements; the exception names the operation.
            TDWSException ex = Assert.Throws<TDWSException>(() => Generate("Faults.wsdl", SoapVersion.Auto, operation));

            Assert.Equal(message, ex.Message);
            Assert.Equal(operation, ex.OperationName);
        }
    }
}
