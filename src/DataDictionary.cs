/*
 * Turns the XML Schema types of a WSDL service description into SAL data types and into generated
 * SAL proxy classes. GetTypeInfo resolves a name or a schema type to a built-in SAL type or a UDV.
 * It calls ProcessComplexTypes, which walks nested element types and named base types and records
 * each complex type once in typeItems through AddToDataDictionary; walkedTypes ends cycles.
 * BuildTypeProxies later reads typeItems and has SaveTypeProxy emit one class per entry, whose
 * AddUDVNode and GetUDVNode bodies call SOAPConsumer functions member by member. Failures other
 * than TDWSException are wrapped in one that names the class and method.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web.Services.Description;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using SalCDK;


namespace ProxyGeneration
{
	/// <summary>
	/// State is kept across calls. No method here removes entries from typeItems or walkedTypes, so
	/// every GetTypeInfo call on one instance adds to the same set of classes that BuildTypeProxies
	/// emits. GetTypeInfo must run before anything that reaches StripUDVArrayName, because that
	/// method reads curServiceDescription.
	/// </summary>
	class DataDictionary
	{
		/// <summary>
		/// Registered complex types, keyed by local name: a named type's QualifiedName.Name, an
		/// anonymous type's assigned Name, or an element's QualifiedName.Name for an element with
		/// an inline type. Only entries whose schema type is complex are stored, and the first
		/// registration under a key is kept. Two types with one local name in different namespaces
		/// therefore share the first one's entry and its doNotGenerate flag.
		/// </summary>
		internal Dictionary<string, xmlDataDicTypeInfo> typeItems = new Dictionary<string, xmlDataDicTypeInfo>();
		/// <summary>
		/// Complex types whose members ProcessComplexTypes has already walked, compared by object
		/// reference. A type reached again through another element, through a base, or through a
		/// cycle such as A containing B containing A, is not walked twice.
		/// </summary>
		internal HashSet<XmlSchemaComplexType> walkedTypes = new HashSet<XmlSchemaComplexType>();
		internal bool m_blnSchemaIncluded = false;
		/// <summary>
		/// Schemas added one target namespace at a time by SetSchemaSet, and copied out by
		/// GetSchemasFromSchemaSet.
		/// </summary>
		internal XmlSchemaSet m_xmlSchemaSet = new XmlSchemaSet();
		/// <summary>
		/// Set by each GetTypeInfo call to the service description being read. StripUDVArrayName
		/// searches its Types.Schemas for array item types, so it depends on GetTypeInfo having run
		/// first. Starts as an empty description.
		/// </summary>
		internal ServiceDescription m_sd = new ServiceDescription();

		internal XmlSchemaSet SchemaSet
		{
			get
			{
				return m_xmlSchemaSet;
			}
			set
			{
				m_xmlSchemaSet = value;
			}
		}

		internal bool IsSchemaIncluded
		{
			get
			{
				return m_blnSchemaIncluded;
			}
			set
			{
				m_blnSchemaIncluded = value;
			}
		}
		internal ServiceDescription curServiceDescription
		{
			get
			{
				return m_sd;
			}
			set
			{
				m_sd = value;
			}
		}

		//'---------------------------------------------------------------------------------------------------
		//'| OVERLOAD : GET METHODS
		//'---------------------------------------------------------------------------------------------------
		internal void GetTypeInfo(ServiceDescription sd, XmlQualifiedName schemaName,
								out ElementType typeOfType, out string nameOfUDV, out int typeCode, out SalDataType salType,
								out XmlSchemaComplexType schemaObject, out decimal maxOccurs, out decimal minOccurs, bool doNotGenerate, out string defaultValue, out bool bIsSoapArray)
		{
			// Resolves a qualified type or element name to its SAL description through a chain of
			// lookups, stopping at the first match: a built-in XML Schema name, a global element
			// with a complex type, a global complex type, then a simple type restricting a
			// built-in. A name that matches none of them, or a global element whose type is
			// simple, leaves every out value at the defaults set below: BaseType, salType 0 and
			// occurs 0. Complex results are also registered and walked, so calling this fills
			// typeItems as a side effect.
			Types typesection = sd.Types;
			string xmlTypeName;
			XmlSchemaElement xSchemaElement;
			XmlSchemaComplexType xmlSchemaComplexType;
			bool bTypeFound = false;
			string sArrayTypeName = "";

			typeOfType = ElementType.BaseType;
			nameOfUDV = string.Empty;
			typeCode = 0;
			salType = 0;
			schemaObject = null;
			// Stored before the null check, so StripUDVArrayName, reached later through array
			// handling, searches this service's schemas.
			curServiceDescription = sd;
			maxOccurs = 0;
			minOccurs = 0;
			defaultValue = string.Empty;
			bIsSoapArray = false;

			// A description without a types section has nothing to resolve. The name comes back as
			// a base type with salType 0, and no exception is thrown.
			if (typesection == null)
			{
				Console.Write("XML Schema not supplied");
				return;
			}

			try
			{
				XmlSchemas xmlSchemas = typesection.Schemas;

				// Compiling resolves type references, so the ElementSchemaType,
				// ContentTypeParticle and DerivedBy values used further down are filled in. It is
				// skipped when the collection is already compiled, and errors go to
				// ValidationHandler.
				if (!xmlSchemas.IsCompiled)
				{
					xmlSchemas.Compile(ValidationHandler, true);
				}

				schemaObject = null;

				// Built-in XML Schema type names are checked first, so a name such as "string"
				// never reaches the element or type lookup. A name in the namespace of one of the
				// service's own schemas, such as "tns:Date", is looked up there instead.
				if (!xmlSchemas.Cast<XmlSchema>().Any(schema => schema.TargetNamespace == schemaName.Namespace) && ExtractDefaultDataType(schemaName, out salType, out typeCode)) // base class
				{
					schemaObject = null;
					typeOfType = ElementType.BaseType;
					// Built-in types are reported as occurring exactly once. For UDVs below,
					// occurs come from the element; for a bare complex type they stay 0.
					maxOccurs = 1;
					minOccurs = 1;
				}
				else
				{
					// Elements are tried before complex types, so a name declared both as a global
					// element and as a global type resolves to the element.
					xSchemaElement = (XmlSchemaElement)xmlSchemas.Find(schemaName, typeof(XmlSchemaElement));
					if (xSchemaElement != null)
					{
						// SchemaType is an inline type written inside the element, and
						// ElementSchemaType is the type resolved by compilation, so both an
						// anonymous and a named complex type pass this test.
						if ((xSchemaElement.SchemaType is XmlSchemaComplexType) || (xSchemaElement.ElementSchemaType is XmlSchemaComplexType))
						{
							xmlTypeName = xSchemaElement.QualifiedName.Name;
							// An element with no type attribute carries an inline anonymous type.
							// Its UDV is named after the element plus Class, so element Order
							// gives OrderClass, the same schema type name AddToDataDictionary
							// records for the element's entry.
							if (xSchemaElement.SchemaTypeName.IsEmpty)
								xmlTypeName += "Class";

							nameOfUDV = proxyGenerationUtilities.MakeSalName(xmlTypeName);
							typeOfType = ElementType.UDV;
							// Absent occurrence attributes count as 1 in GetMaxOccurs and
							// GetMinOccurs. maxOccurs="unbounded" comes back as the largest
							// decimal, which later code reads as a list because it is above 1.
							maxOccurs = GetMaxOccurs(xSchemaElement);
							minOccurs = GetMinOccurs(xSchemaElement);
							defaultValue = xSchemaElement.DefaultValue;

							if (xSchemaElement.SchemaType is XmlSchemaComplexType)
								schemaObject = xSchemaElement.SchemaType as XmlSchemaComplexType;
							else
								schemaObject = xSchemaElement.ElementSchemaType as XmlSchemaComplexType;

							// The element's type is registered and walked before the array test,
							// so nested types are in typeItems whether or not the element turns
							// out to be an array.
							ProcessComplexTypes(xSchemaElement, false);
							// When the element's type derives from a type named Array, this
							// overwrites salType and typeCode with the array item's type. For any
							// other element both come back 0, and salType is then set to
							// FunctionalVar below.
							bIsSoapArray = GetIsArrayType(xSchemaElement, out salType, out typeCode, out sArrayTypeName);
							if (bIsSoapArray)
							{
								// An item name is returned only for an item type that is not a
								// built-in. The UDV then takes that name, and GetArrayDataType
								// re-reads the element's first unhandled attribute to find the SAL
								// type.
								if (sArrayTypeName != "")
								{
									// If array of complexType get base datatype.
									GetArrayDataType(xSchemaElement, out salType, out typeCode);
									nameOfUDV = sArrayTypeName;
								}
							}
							else
							{
								salType = SalDataType.FunctionalVar;
							}

							bTypeFound = true;
						}
					}
					else
					{
						// Find searches by qualified name across all of the service's schemas.
						XmlSchemaComplexType xSchemaComplexType = xmlSchemas.Find(schemaName, typeof(XmlSchemaComplexType)) as XmlSchemaComplexType;
						if (xSchemaComplexType != null)
						{
							typeOfType = ElementType.UDV;
							xmlTypeName = xSchemaComplexType.QualifiedName.Name;
							nameOfUDV = proxyGenerationUtilities.MakeSalName(xmlTypeName);
							// A bare complex type has no element to give it occurrence counts, so
							// maxOccurs and minOccurs stay 0 here.
							maxOccurs = 0;
							minOccurs = 0;
							schemaObject = xSchemaComplexType;
							defaultValue = string.Empty;
							bIsSoapArray = GetIsArrayType(xSchemaComplexType, out salType, out typeCode, out sArrayTypeName);
							if (!bIsSoapArray)
							{
								salType = SalDataType.FunctionalVar;
							}
							else
							{
								// A SOAP array's item type is looked up by its local name in every
								// schema and registered as supported, with doNotGenerate false.
								// The UDV name becomes the item name, which is empty when the item
								// is a built-in, so the array member is typed as its item class.
								if (FindArrayType(sd.Types.Schemas, sArrayTypeName, out xmlSchemaComplexType))
								{
									AddToDataDictionary(xmlSchemaComplexType, false, true, false);
								}
								nameOfUDV = sArrayTypeName;
							}
							// Walked after the array handling, using the caller's doNotGenerate.
							// For a type that is already registered, this flag does not change its
							// entry.
							ProcessComplexTypes(xSchemaComplexType, doNotGenerate);

							bTypeFound = true;
						}
						// Simple types are tried only when no global element and no global complex
						// type has this name.
						if (!bTypeFound)
						{
							XmlSchemaSimpleType xSimpleType = xmlSchemas.Find(schemaName, typeof(XmlSchemaSimpleType)) as XmlSchemaSimpleType;
							// Only restrictions are mapped; a list or union simple type leaves the
							// defaults.
							if (xSimpleType != null && xSimpleType.Content is XmlSchemaSimpleTypeRestriction)
							{
								// The simple type maps through the name of its immediate base. For
								// example, an enumeration restricting xs:string becomes
								// SalDataType.String. A base whose local name is not a built-in
								// name leaves the defaults.
								if (ExtractDefaultDataType(xSimpleType, out salType, out typeCode))
								{
									schemaObject = null;
									typeOfType = ElementType.BaseType;
									maxOccurs = 1;
									minOccurs = 1;
								}
							}
						}
					}
				}
			}
			catch (TDWSException)
			{
				// TDWSException is rethrown as it is, so only the innermost method wraps a
				// failure, and its SourceClass and SourceFcn are the ones reported.
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting " + schemaName.Namespace + " in " + sd.TargetNamespace + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetTypeInfo";
				throw tdwse;
			}
		}


		/// <summary>
		/// Gives the same result shape as the name overload, for a type object already in hand,
		/// such as an element's inline type. A complex type becomes a UDV named from its
		/// QualifiedName and is registered and walked. A simple-type restriction of a built-in
		/// becomes a base type. Anything else, null included, leaves the defaults.
		/// </summary>
		internal void GetTypeInfo(ServiceDescription sd, XmlSchemaType schemaType, 
								  out ElementType typeOfType, out string nameOfUDV, out int typeCode, out SalDataType salType,
						          out XmlSchemaComplexType schemaObject, out decimal maxOccurs, out decimal minOccurs, bool doNotGenerate, out string defaultValue, out bool bIsSoapArray)
		{
			Types typesection = sd.Types;
			XmlSchemaComplexType xSchemaComplexType;
			XmlSchemaSimpleType xSimpleType;
			string sArrayTypeName = "";

			typeOfType = ElementType.BaseType;
			nameOfUDV = string.Empty;
			typeCode = 0;
			salType = 0;
			schemaObject = null;
			curServiceDescription = sd;
			maxOccurs = 0;
			minOccurs = 0;
			defaultValue = string.Empty;
			bIsSoapArray = false;

			if (typesection == null)
			{
				Console.Write("XML Schema not supplied");
				return;
			}

			try
			{
				XmlSchemas xmlSchemas = typesection.Schemas;
				if (!xmlSchemas.IsCompiled)
				{
					xmlSchemas.Compile(ValidationHandler, true);
				}

				if (schemaType is XmlSchemaComplexType)
				{
					xSchemaComplexType = schemaType as XmlSchemaComplexType;

					// GetIsArrayType below resets salType and typeCode through its out parameters,
					// so for a non-array type FunctionalVar is set again after that call.
					salType = SalDataType.FunctionalVar;
					typeCode = 0;
					typeOfType = ElementType.UDV;
					nameOfUDV = proxyGenerationUtilities.MakeSalName(xSchemaComplexType.QualifiedName.Name);
					maxOccurs = 0;
					minOccurs = 0;
					schemaObject = xSchemaComplexType;
					defaultValue = string.Empty;
					bIsSoapArray = GetIsArrayType(xSchemaComplexType, out salType, out typeCode, out sArrayTypeName);
					if (!bIsSoapArray)
					{
						salType = SalDataType.FunctionalVar;
					}
					else
					{
						XmlSchemaComplexType xmlSchemaComplexType;
						if (FindArrayType(sd.Types.Schemas, sArrayTypeName, out xmlSchemaComplexType))
						{
							AddToDataDictionary(xmlSchemaComplexType, false, true, false);
						}
						nameOfUDV = sArrayTypeName;
					}
					ProcessComplexTypes(xSchemaComplexType, doNotGenerate);

				}
				else if (schemaType is XmlSchemaSimpleType)
				{
					xSimpleType = schemaType as XmlSchemaSimpleType;
					if (xSimpleType.Content is XmlSchemaSimpleTypeRestriction)
					{
						if (ExtractDefaultDataType(xSimpleType, out salType, out typeCode))
						{
							schemaObject = null;
							typeOfType = ElementType.BaseType;
							maxOccurs = 1;
							minOccurs = 1;
						}
					}
				}
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting unnamed complex type in " + sd.TargetNamespace + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetTypeInfo";
				throw tdwse;
			}
		}

		/// <summary>
		/// Receives schema compile errors and warnings and drops them, so Compile calls given this
		/// handler carry on past invalid or unresolved parts instead of throwing. Unresolved
		/// references then show up as null ElementSchemaType or BaseXmlSchemaType values, which
		/// several lookups here check for.
		/// </summary>
		internal void ValidationHandler(object sender, ValidationEventArgs e)
		{
		}


		//---------------------------------------------------------------------------------------------------
		//' Set XmlSchemaSet object
		//---------------------------------------------------------------------------------------------------
		internal bool SetSchemaSet(string tragetNameSpace, string uRI)
		{
			// Adds the schema at uRI for a namespace the set does not yet hold, recompiles the
			// whole set and returns true. A null or empty namespace, or one already present,
			// changes nothing and returns false. Load and compile failures are not caught here.
			if (!string.IsNullOrEmpty(tragetNameSpace) && !SchemaSet.Contains(tragetNameSpace))
			{
				SchemaSet.Add(tragetNameSpace, uRI);
				SchemaSet.Compile();
				return true;
			}
			return false;
		}


		//---------------------------------------------------------------------------------------------------
		//' ' Check whether this schema element is Array type
		//---------------------------------------------------------------------------------------------------
		internal bool GetIsArrayType(XmlSchemaElement schemaElement, out SalDataType salDataType, out int salXmlTypeCode, out string nameOfUDV)
		{
			// Reports whether an element's type is a SOAP-encoded style array, judged only by a
			// base type whose local name is Array, in any letter case and any namespace. An
			// element whose type did not resolve but is named Array also counts, with zero type
			// codes and no item name. A complex type derived by restriction or extension from
			// Array gets its item type from GetArrayDataType. Everything else, simple types
			// included, returns false with zeroed outputs.
			XmlSchemaComplexType complexSchema;
			XmlSchemaContent xmlSchemaContent;
			XmlSchemaComplexContentRestriction xmlContentRestriction;
			XmlSchemaComplexContentExtension xmlContentExtension;

			salXmlTypeCode = 0;
			salDataType = 0;
			nameOfUDV = "";


			try
			{
				if (schemaElement.ElementSchemaType == null && schemaElement.SchemaTypeName.Name.Equals("ARRAY", StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
				else if (schemaElement.ElementSchemaType != null && schemaElement.ElementSchemaType is XmlSchemaComplexType)
				{
					complexSchema = schemaElement.ElementSchemaType as XmlSchemaComplexType;
					if (complexSchema.ContentModel != null)
					{
						xmlSchemaContent = complexSchema.ContentModel.Content;
						if (xmlSchemaContent is XmlSchemaComplexContentRestriction)
						{
							xmlContentRestriction = xmlSchemaContent as XmlSchemaComplexContentRestriction;
							if (xmlContentRestriction.BaseTypeName.Name.Equals("ARRAY", StringComparison.OrdinalIgnoreCase))
							{
								GetArrayDataType(xmlContentRestriction, out salDataType, out salXmlTypeCode, out nameOfUDV);
								return true;
							}
						}
						else if (xmlSchemaContent is XmlSchemaComplexContentExtension)
						{
							xmlContentExtension = xmlSchemaContent as XmlSchemaComplexContentExtension;
							if (xmlContentExtension.BaseTypeName.Name.Equals("ARRAY", StringComparison.OrdinalIgnoreCase))
							{
								GetArrayDataType(xmlContentExtension, out salDataType, out salXmlTypeCode, out nameOfUDV);
								return true;
							}
						}
					}
				}
				return false;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting an Array Type from Schema Element", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetIsArrayType";
				throw tdwse;
			}
		}

		/// <summary>
		/// Runs the same test as the element overload, for a type object and without the
		/// unresolved-name case. A type with no complexContent, such as a plain sequence or a
		/// simpleContent type, is never an array.
		/// </summary>
		internal bool GetIsArrayType(XmlSchemaComplexType schemaComplex, out SalDataType salDataType, out int salXmlTypeCode, out string nameOfUDV)
		{
			salDataType = 0;
			salXmlTypeCode = 0;
			nameOfUDV = "";

			XmlSchemaContent xmlSchemaContent;
			XmlSchemaComplexContentRestriction xmlContentRestriction;
			XmlSchemaComplexContentExtension xmlContentExtension;

			try
			{
				if (schemaComplex.ContentModel != null)
				{
					xmlSchemaContent = schemaComplex.ContentModel.Content;

					if (xmlSchemaContent is XmlSchemaComplexContentRestriction)
					{
						xmlContentRestriction = xmlSchemaContent as XmlSchemaComplexContentRestriction;
						if (xmlContentRestriction.BaseTypeName.Name.Equals("ARRAY", StringComparison.OrdinalIgnoreCase))
						{
							GetArrayDataType(xmlContentRestriction, out salDataType, out salXmlTypeCode, out nameOfUDV);
							return true;
						}
					}
					else if (xmlSchemaContent is XmlSchemaComplexContentExtension)
					{
						xmlContentExtension = xmlSchemaContent as XmlSchemaComplexContentExtension;
						if (xmlContentExtension.BaseTypeName.Name.Equals("ARRAY", StringComparison.OrdinalIgnoreCase))
						{
							GetArrayDataType(xmlContentExtension, out salDataType, out salXmlTypeCode, out nameOfUDV);
							return true;
						}
					}
				}
				return false;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting an Array Type from complexType", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetIsArrayType";
				throw tdwse;
			}
		}

		//---------------------------------------------------------------------------------------------------
		//' Imported schemas are in the CurrentWSDL.Schemas
		//---------------------------------------------------------------------------------------------------
		internal XmlSchemas GetSchemasFromSchemaSet()
		{
			// Copies every non-null schema of SchemaSet into a new XmlSchemas collection and
			// compiles it. Because the handler is null, compile errors throw and come back
			// wrapped. Returns null only when SchemaSet was set to null, and builds a fresh
			// collection on each call.
			XmlSchemas xmlSchemas = new XmlSchemas();
			try
			{
				if (SchemaSet != null)
				{
					foreach (XmlSchema xSchema in SchemaSet.Schemas())
						if (xSchema != null)
							xmlSchemas.Add(xSchema);

					xmlSchemas.Compile(null, true);

					return xmlSchemas;
				}
				return null;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting an imported/included schemas", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetSchemasFromSchemaSet";
				throw tdwse;
			}
		}



		//---------------------------------------------------------------------------------------------------
		//' Return XmlSchemaType object searching from imported schemas
		//---------------------------------------------------------------------------------------------------
		internal XmlSchemaComplexType FindImportedSchemaByType(XmlSchemas schemas, XmlQualifiedName schemaName)
		{
			// Finds a named complex type reachable through the xs:import and xs:include entries of
			// the given schemas, returning the first match in schema and Includes order, or null.
			// For an import whose namespace equals the name's namespace, it scans the imported
			// schema's global types. For an include, it scans the including schema's own global
			// types when that schema's target namespace matches. Only complex types with the full
			// qualified name match; a simple type of that name is passed over.
			XmlSchemaImport xmlSchemaImport;
			XmlSchemaInclude xmlSchemaInclude;

			try
			{
				if (schemas != null)
				{
					foreach (XmlSchema xSchema in schemas)
					{
						if (xSchema != null)
						{
							for (int i = 0; i < xSchema.Includes.Count; i++)
							{
								if (xSchema.Includes[i] is XmlSchemaImport)
								{
									xmlSchemaImport = (XmlSchemaImport)xSchema.Includes[i];
									if (xmlSchemaImport != null && xmlSchemaImport.Namespace.Equals(schemaName.Namespace))
									{
										foreach (XmlSchemaObject curSchemaObject in xmlSchemaImport.Schema.SchemaTypes.Values)
										{
											XmlSchemaComplexType schemaComplex = curSchemaObject as XmlSchemaComplexType;
											if (schemaComplex != null && schemaComplex.QualifiedName == schemaName)
												return schemaComplex;
										}
									}
								}
								else if (xSchema.Includes[i] is XmlSchemaInclude)
								{
									xmlSchemaInclude = (XmlSchemaInclude)xSchema.Includes[i];
									if (xmlSchemaInclude != null && xSchema.TargetNamespace.Equals(schemaName.Namespace))
									{
										foreach (XmlSchemaObject curSchemaObject in xSchema.SchemaTypes.Values)
										{
											XmlSchemaComplexType schemaComplex = curSchemaObject as XmlSchemaComplexType;
											if (schemaComplex != null && schemaComplex.QualifiedName == schemaName)
												return schemaComplex;
										}
									}
								}
							}
						}
					}
				}

				return null;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting an imported/included schemas in " + schemaName.Namespace + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "FindImportedSchemaByType";
				throw tdwse;
			}
		}

		//---------------------------------------------------------------------------------------------------
		//' Return XmlSchemaElement object searching from imported schemas
		//---------------------------------------------------------------------------------------------------
		internal XmlSchemaElement FindImportedSchemaByElement(XmlSchemas schemas, XmlQualifiedName schemaName)
		{
			// Finds a global element by qualified name through the xs:include entries of the given
			// schemas: when a schema has an include and its target namespace matches, its Elements
			// table is scanned. A matching xs:import triggers no lookup, so an element reached
			// only by import gives null, as does no match.
			XmlSchemaImport xmlSchemaImport;
			XmlSchemaInclude xmlSchemaInclude;

			try
			{
				if (schemas != null)
				{
					foreach (XmlSchema xSchema in schemas)
					{
						if (xSchema != null)
						{
							for (int i = 0; i < xSchema.Includes.Count; i++)
							{
								if (xSchema.Includes[i] is XmlSchemaImport)
								{
									xmlSchemaImport = (XmlSchemaImport)xSchema.Includes[i];
									if (xmlSchemaImport != null && xmlSchemaImport.Namespace.Equals(schemaName.Namespace))
									{
										// Not Implemented...
									}
								}
								else if (xSchema.Includes[i] is XmlSchemaInclude)
								{
									xmlSchemaInclude = (XmlSchemaInclude)xSchema.Includes[i];
									if (xmlSchemaInclude != null && xSchema.TargetNamespace.Equals(schemaName.Namespace))
									{
										foreach (XmlSchemaElement schemaElement in xSchema.Elements.Values)
										{
											if (schemaElement != null && schemaElement.QualifiedName == schemaName)
												return schemaElement;
										}
									}
								}
							}
						}
					}
				}

				return null;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting an imported/included schemas in " + schemaName.Namespace + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "FindImportedSchemaByElement";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Return each XmlSchema object in XmlSchemaComplexType object
		//---------------------------------------------------------------------------------------------------
		internal void ElementInType(XmlSchemaComplexType schemaType, int idx,
								    out string eleName, out ElementType typeOfType, out string nameOfUDV, out int xmlSalTypeCode, out SalDataType salType,
						            out XmlSchemaComplexType complexTypeObject, out decimal maxOcccurs, out decimal minOccurs, out string defaultValue, out bool bIsArray)
		{
			// Gives the index-th member of a complex type with its plain name; the qualified name
			// is discarded. Delegates to the full overload.
			XmlQualifiedName eleQName = null;
			eleName = "";

			try
			{
				ElementInType(schemaType, idx, out eleQName, out eleName, out typeOfType, out nameOfUDV, out xmlSalTypeCode, out salType,
							out complexTypeObject, out maxOcccurs, out minOccurs, out defaultValue, out bIsArray);
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting an element in the " + eleName + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "ElementInType";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Return each XmlSchema object in XmlSchemaComplexType object with its qualified name
		//---------------------------------------------------------------------------------------------------
		internal void ElementInType(XmlSchemaComplexType schemaType, int idx,
									out XmlQualifiedName eleQName, out ElementType typeOfType, out string nameOfUDV, out int xmlSalTypeCode, out SalDataType salType,
									out XmlSchemaComplexType complexTypeObject, out decimal maxOcccurs, out decimal minOccurs, out string defaultValue, out bool bIsArray)
		{
			// Gives the index-th member of a complex type with its qualified name instead of its
			// plain name. A member that is an xs:any wildcard has no qualified name and gives
			// null.
			string eleName = "";
			eleQName = null;

			try
			{
				ElementInType(schemaType, idx, out eleQName, out eleName, out typeOfType, out nameOfUDV, out xmlSalTypeCode, out salType,
							out complexTypeObject, out maxOcccurs, out minOccurs, out defaultValue, out bIsArray);
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting an element in the " + eleQName.Name + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "ElementInType";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Return each XmlSchema object in XmlSchemaComplexType object
		//---------------------------------------------------------------------------------------------------
		internal void ElementInType(XmlSchemaComplexType schemaType, int idx, 
									out XmlQualifiedName elementQName, out string elementName, out ElementType typeOfType, out string nameOfUDV, out int xmlSalTypeCode, out SalDataType salType,
						            out XmlSchemaComplexType complexTypeObject, out decimal maxOcccurs, out decimal minOccurs, out string defaultValue, out bool bIsArray)
		{
			// Resolves the index-th member of a registered complex type. The type must already be
			// in typeItems; an unregistered type gives default outputs and no exception. idx
			// counts over GetParticleCollection's items, so it must be below NumOfElementInType
			// for the same type. A group reference, or a type without a sequence, choice or all
			// group, also gives defaults.
			int maxComplexOcccurs = 0;

			elementName = "";
			elementQName = null;
			typeOfType = ElementType.BaseType;
			nameOfUDV = string.Empty;
			xmlSalTypeCode = 0;
			salType = 0;
			maxOcccurs = 0;
			minOccurs = 0;
			complexTypeObject = null;
			defaultValue = string.Empty;
			bIsArray = false;

			try
			{
				if (!string.IsNullOrEmpty(schemaType.QualifiedName.Name) && typeItems.ContainsKey(schemaType.QualifiedName.Name))
				{
					complexTypeObject = typeItems[schemaType.QualifiedName.Name].xmlDicSchemaType as XmlSchemaComplexType;
				}
				else
				{
					// An empty QualifiedName.Name, as for an anonymous type, cannot be used as a
					// key, so the entries are scanned for the same object.
					foreach (xmlDataDicTypeInfo allTypeItem in typeItems.Values)
					{
						if (allTypeItem.xmlDicSchemaType != null && allTypeItem.xmlDicSchemaType.Equals(schemaType))
						{
							if (allTypeItem.xmlDicSchemaType is XmlSchemaComplexType)
							{
								complexTypeObject = allTypeItem.xmlDicSchemaType as XmlSchemaComplexType;
								break;
							}
						}
					}
				}

				if (complexTypeObject != null)
				{
					XmlSchemaObjectCollection xmlSchemaObjCollection = GetParticleCollection(complexTypeObject, out maxComplexOcccurs);
				
					if (xmlSchemaObjCollection != null)
					{			
						ElementInType(xmlSchemaObjCollection[idx], out elementQName, out elementName, out typeOfType, out nameOfUDV, out xmlSalTypeCode, out salType,
										out maxOcccurs, out minOccurs, out defaultValue, out bIsArray);

						// A repeating group passes its count to each member that is not already an
						// array. In a sequence with maxOccurs unbounded, an element with maxOccurs
						// 1 gets int.MaxValue; in a group with maxOccurs 3 it gets 3; either way
						// it becomes a list. A group maxOccurs below 2 leaves the member's own
						// value.
						if (!bIsArray && maxComplexOcccurs > 1)
						{
							maxOcccurs = maxComplexOcccurs;
						}
					}
				}
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting an element in the " + elementName + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "ElementInType";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Return type information of an element, attribute or any object
		//---------------------------------------------------------------------------------------------------
		internal void ElementInType(XmlSchemaObject schemaObject, 
									out XmlQualifiedName elementQName, out string elementName, out ElementType typeOfType, out string nameOfUDV, out int xmlSalTypeCode, out SalDataType salType,
									out decimal maxOcccurs, out decimal minOccurs, out string defaultValue, out bool bIsArray)
		{

			// Describes one member of a content model: an xs:any, an element or an attribute. Any
			// other object, such as a nested choice inside a sequence, comes back with an empty
			// name and defaults. Elements of a built-in type or of xs:anyType are base types.
			// Other elements are UDVs, with array details filled in when their type derives from
			// Array. Attributes are always base types and keep occurs of 0.
			elementName = "";
			elementQName = null;
			typeOfType = ElementType.BaseType;
			nameOfUDV = string.Empty;
			xmlSalTypeCode = 0;
			salType = 0;
			maxOcccurs = 0;
			minOccurs = 0;
			defaultValue = string.Empty;
			bIsArray = false;

			if (schemaObject is XmlSchemaAny)
			{
				XmlSchemaAny schemaAny = (XmlSchemaAny)schemaObject;
				
				typeOfType = ElementType.BaseType;

				minOccurs = GetMinOccurs(schemaAny);
				maxOcccurs = GetMaxOccurs(schemaAny);
				defaultValue = string.Empty;
				// An xs:any member has no name in the schema. It gets the fixed name sAny and the
				// Any SAL type, which SaveTypeProxy holds in a String variable.
				elementName = "sAny";
				salType = SalDataType.Any;
				xmlSalTypeCode = (int)DataTypeCode.XML_DTYPE_ANY;
			}
			else if (schemaObject is XmlSchemaElement)
			{
				XmlSchemaElement schemaElement = (XmlSchemaElement)schemaObject;
				// A reference such as ref="tns:Item" has no Name of its own, so the referenced
				// element's qualified name supplies it.
				if (string.IsNullOrEmpty(schemaElement.Name))
				{
					elementName = schemaElement.QualifiedName.Name;
					elementQName = schemaElement.QualifiedName;
				}
				else
				{
					elementName = schemaElement.Name;
					elementQName = schemaElement.QualifiedName;
				}

				minOccurs = GetMinOccurs(schemaElement);
				maxOcccurs = GetMaxOccurs(schemaElement);
				defaultValue = schemaElement.DefaultValue;

				// True for an element whose type maps to a built-in code. salType and the code are
				// then already set, and no UDV name is needed.
				if (ExtractTypeInComplexType(schemaElement, out salType, out xmlSalTypeCode))
				{
					typeOfType = ElementType.BaseType;
				}
				else
				{
					typeOfType = ElementType.UDV;
					if (schemaElement.SchemaTypeName.IsEmpty)
					{
						// An inline anonymous type is named after the element plus Class, matching
						// the schema type name AddToDataDictionary records for the element. With a
						// type attribute, the UDV is the type's name run through MakeSalName.
						nameOfUDV = schemaElement.QualifiedName.Name  + "Class";
						elementName = schemaElement.Name != null ? schemaElement.Name : schemaElement.QualifiedName.Name;
					}
					else
					{
						nameOfUDV = proxyGenerationUtilities.MakeSalName(schemaElement.SchemaTypeName.Name);
						elementName = schemaElement.Name;
					}

					string sArrayname;
					// GetIsArrayType replaces the salType and code found by
					// ExtractTypeInComplexType with the array item's. A named item type then also
					// replaces the UDV name, while an unnamed one keeps the element-based name.
					// bIsArray is set for every array, whether or not the item is named.
					if (GetIsArrayType(schemaElement, out salType, out xmlSalTypeCode, out sArrayname))
					{
						if (sArrayname != "")
						{
							GetArrayDataType(schemaElement, out salType, out xmlSalTypeCode);
							nameOfUDV = sArrayname;
						}
						bIsArray = true;
					}
					else
					{
						// A non-array complex member is a FunctionalVar, which SaveTypeProxy
						// serialises through the member class's own AddUDVNode and GetUDVNode.
						salType = SalDataType.FunctionalVar;
					}

				}
			}
			else if (schemaObject is XmlSchemaAttribute)
			{
				XmlSchemaAttribute schemaAttribute = (XmlSchemaAttribute)schemaObject;
				if (string.IsNullOrEmpty(schemaAttribute.Name))
				{
					elementName = schemaAttribute.QualifiedName.Name;
					elementQName = schemaAttribute.QualifiedName;
				}
				else
				{
					elementName = schemaAttribute.Name;
					elementQName = schemaAttribute.QualifiedName;
				}
				// Attributes take no occurrence counts, so minOccurs stays 0. The generated getter
				// therefore treats each attribute as optional and reads it with Call, with no
				// Return FALSE.
				defaultValue = schemaAttribute.DefaultValue;
				typeOfType = ElementType.BaseType;


				// Now we need to find out the schema type of the attribute.
				// The schemaAttribute.SchemaTypeName is the root type of the simple type that derives from the schemaAttribute.AttributeSchemaType.
				// The schemaAttribute.AttributeSchemaType is where we will retrieve the schema type name.
				// This may be a simple type and we do not need to process any types.
				// This attribute is formed here:
				// <xs:attribute name="age" type="xs:positiveInteger">
				if (schemaAttribute.AttributeSchemaType != null)
				{
					XmlSchemaSimpleType schemaAttributeSimpleType = schemaAttribute.AttributeSchemaType;
					string nameOfSchemaType;
					
					// The type that this schema attribute is derived from.
					if (schemaAttribute.QualifiedName.Namespace == "http://www.w3.org/2001/XMLSchema" && schemaAttribute.QualifiedName.Name == "schema")
					{
						nameOfSchemaType = "schema";
					}
					else
					{
						// XmlTypeCode enum names, once uppercased, line up with the built-in names
						// GetXMLSalMatchType knows. An attribute of xs:dateTime has TypeCode
						// DateTime, which gives XML_DTYPE_DATETIME and then SalDataType.DateTime.
						// Without a resolved AttributeSchemaType, salType and the code stay 0.
						nameOfSchemaType = schemaAttributeSimpleType.TypeCode.ToString();
					}
					DataTypeCode xmlTypeCode = GetXMLSalMatchType(nameOfSchemaType);
					salType = ConvertXMLToSalType(xmlTypeCode);
					xmlSalTypeCode = (int)xmlTypeCode;
				}
			}
		}

		//---------------------------------------------------------------------------------------------------
		//' Get @type & @namespace from ServiceDescription for UDV 
		//---------------------------------------------------------------------------------------------------
		internal bool GetElementType(ServiceDescription sd, XmlQualifiedName elementName,
									out XmlQualifiedName schemaName, out bool IsAnonymous)
		{
			// Looks up a global element by qualified name and gives the name of its type. An
			// element with an inline anonymous type has an empty type name, so the element's own
			// name is returned in its place. Returns true when the element is found, and
			// IsAnonymous is true exactly when it was found. A null elementName returns false.
			IsAnonymous = false;
			schemaName = null;
			XmlSchemaType schemaType = null;
			try
			{
				// Global Type can have elementName info
				if (elementName != null && GetElementType(sd, elementName, out schemaName, out schemaType, out IsAnonymous))
				{
					if (schemaName.IsEmpty)
					{
						schemaName = new XmlQualifiedName(elementName.Name, elementName.Namespace);
					}
					return true;
				}

				// Local Type have QualifiedName but have no elementName info
				IsAnonymous = false;
				return false;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting an element in the " + elementName.Namespace + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetElementType";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Get @type & @namespace from ServiceDescription for anonymous UDV 
		//---------------------------------------------------------------------------------------------------
		internal bool GetElementType(ServiceDescription sd, XmlQualifiedName elementName, 
									out XmlQualifiedName schemaName, out XmlSchemaType schemaType, out bool IsAnonymous)
		{

			// Searches each schema's global elements, then the global elements of every schema it
			// includes, imports or redefines, and returns the first match. It gives the element's
			// type name and its type object, taking the resolved type first and the inline one
			// otherwise. The schemas are compiled first when needed, so ElementSchemaType is
			// filled in.
			Types typesection = sd.Types;
			XmlSchemas xmlSchemas = null;

			IsAnonymous = false;
			schemaName = null;
			schemaType = null;

			try
			{
				if (elementName != null)
				{
					xmlSchemas = sd.Types.Schemas;
					if (!xmlSchemas.IsCompiled)
					{
						xmlSchemas.Compile(ValidationHandler, true);
					}

					foreach (XmlSchema xSchema in xmlSchemas)
					{
						foreach (XmlSchemaElement schemaElement in xSchema.Elements.Values)
						{
							if (schemaElement != null && schemaElement.QualifiedName == elementName)
							{
								schemaName = schemaElement.SchemaTypeName;
								schemaType = schemaElement.ElementSchemaType != null ? schemaElement.ElementSchemaType : schemaElement.SchemaType;
								IsAnonymous = true;
								return true;
							}
						}


						// Included and imported schemas are searched only after the schema's own
						// elements miss, one schema at a time.
						if (xSchema.Includes.Count > 0)
						{
							// these follow the schemaLocation attibute in a Schema element
							foreach (XmlSchemaExternal i in xSchema.Includes)
							{
								if (i != null)
								{
									XmlSchema includeSchema = i.Schema;
									if (includeSchema != null)
									{
										foreach (XmlSchemaElement schemaElement in includeSchema.Elements.Values)
										{
											if (schemaElement != null && schemaElement.QualifiedName == elementName)
											{
												schemaName = schemaElement.SchemaTypeName;
												schemaType = schemaElement.ElementSchemaType != null ? schemaElement.ElementSchemaType : schemaElement.SchemaType;
												IsAnonymous = true;
												return true;
											}
										}
									}
								}
							}
						}
					}
				}
				return false;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting an element in the " + elementName.Namespace + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetElementType";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Return number of elements in XmlSchemaComplexType object
		//---------------------------------------------------------------------------------------------------
		internal int NumOfElementInType(XmlSchemaComplexType schemaComplex)
		{
			// Counts the items of the type's top-level sequence, choice or all group as
			// GetParticleCollection returns them; this count is the bound for ElementInType's idx.
			// A nested group or an xs:any counts as one item. Null, group references and types
			// without such a group give 0.
			int maxOccurs = 0;
			int numOfElement;
			XmlSchemaObjectCollection xmlSchemaObjColl;

			try
			{

				numOfElement = 0;
				if (schemaComplex != null)
				{
					xmlSchemaObjColl = GetParticleCollection(schemaComplex, out maxOccurs);

					if (xmlSchemaObjColl != null)
					{
						numOfElement = xmlSchemaObjColl.Count;
					}
				}

				return numOfElement;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting number of elements from complextype", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn =   "NumOfElementInType";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Process Any complexType element in Schema 
		//---------------------------------------------------------------------------------------------------
		internal void ProcessComplexTypes(XmlSchemaElement schemaElement, bool doNotGenerate)
		{
			// Registers and walks the complex type of one element. The inline type is preferred
			// over the resolved one. An anonymous inline type is named and registered through its
			// element before the type itself is walked.
			XmlSchemaComplexType schemaComplexType;

			try
			{
				if (schemaElement.QualifiedName.Name == "schema" && schemaElement.QualifiedName.Namespace == "http://www.w3.org/2001/XMLSchema")
					return; // Not supporting this use of <schema>.

				// An element with a simple or unresolved type registers nothing and walks nothing.
				if (schemaElement.SchemaType is XmlSchemaComplexType || schemaElement.ElementSchemaType is XmlSchemaComplexType)
				{
					schemaComplexType = schemaElement.SchemaType as XmlSchemaComplexType;
					if (schemaComplexType == null)
					{
						schemaComplexType = schemaElement.ElementSchemaType as XmlSchemaComplexType;
					}

					if (schemaComplexType != null)
					{
						// This names the anonymous type after its element, for example "Order"
						// becomes "OrderAnonType", by writing into the schema object itself. Later
						// lookups by name in this dictionary depend on that name. Anonymous types
						// are marked not to generate; their class is built from the element, which
						// is registered first under "<element>Class".
						if (string.IsNullOrEmpty(schemaComplexType.Name) && schemaComplexType.QualifiedName.Name == "")
						{
							// Creating anonymous type name with element name
							schemaComplexType.Name = schemaElement.Name + "AnonType";
							AddToDataDictionary(schemaElement, doNotGenerate, false);
							doNotGenerate = true;
						}
						else if (schemaComplexType.QualifiedName.Name == "anyType" && schemaComplexType.QualifiedName.Namespace == "http://www.w3.org/2001/XMLSchema")
						{
							return; // Do not process anyType.
						}

						ProcessComplexTypes(schemaComplexType, doNotGenerate);
					}
				}
			}

			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error processing complextype of an element " + schemaElement.Name + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "ProcessComplexType";
				throw tdwse;
			}
		}

		//---------------------------------------------------------------------------------------------------
		//' Process each complexType element in Schema 
		//---------------------------------------------------------------------------------------------------
		internal void ProcessComplexTypes(XmlSchemaComplexType schemaComplexType, bool doNotGenerate)
		{
			// Registers a complex type, then walks depth first through the element members of its
			// content group and then its named base type. Each type is handled once per instance
			// through walkedTypes. Registration keeps the first doNotGenerate seen for a name, so
			// a type first registered with true is not generated even if it is later reached with
			// false. A member typed by the very type that holds it raises a TDWSException; longer
			// cycles end through walkedTypes.
			int maxOccurs = 0;
			XmlSchemaElement schemaElement;
			XmlSchemaObjectCollection xmlSchemaObjColl;
			XmlSchemaParticle xmlSchemaParticle;

			string schemaTypeName;

			try
			{
				// A type is walked once, so types that contain each other end the recursion.
				if (schemaComplexType != null && walkedTypes.Add(schemaComplexType))
				{
					AddToDataDictionary(schemaComplexType, doNotGenerate, true, false);

					// Only the top-level group's items are visited. An element nested in an inner
					// choice or sequence is not walked from here.
					xmlSchemaObjColl = GetParticleCollection(schemaComplexType, out maxOccurs);

					if (xmlSchemaObjColl != null)
					{
						foreach (XmlSchemaObject xmlSchemaObject in xmlSchemaObjColl)
						{
							xmlSchemaParticle = (XmlSchemaParticle)xmlSchemaObject;
							if (xmlSchemaParticle != null)
							{
								if (xmlSchemaParticle is XmlSchemaElement)
								{
									// if element.schematype = complexType process it
									schemaElement = xmlSchemaParticle as XmlSchemaElement;
									// Only a direct self-reference is caught, for example a type
									// Node whose sequence holds an element of type Node. It stops
									// the whole run with a TDWSException naming the type.
									if (schemaElement.ElementSchemaType == schemaComplexType)
									{
										schemaTypeName = schemaComplexType.QualifiedName.ToString();
										if (string.IsNullOrEmpty(schemaTypeName))
										{
											schemaTypeName = schemaComplexType.Name;
										}
										TDWSException tdwse = new TDWSException("TD does not support nested class reference [" + schemaTypeName + "].");
										tdwse.SourceClass = "DataDictionary";
										tdwse.SourceFcn = "ProcessComplexType";
										throw tdwse;
									}

									// The flag passed down is false exactly when the member's type
									// is complex; the element overload does nothing for a simple
									// type.
									doNotGenerate = !(schemaElement.ElementSchemaType is XmlSchemaComplexType);

									ProcessComplexTypes(schemaElement, doNotGenerate);
								}
								else
								{
									doNotGenerate = false;
								}
							}
						}
					}

					foreach (XmlSchemaObject xmlAttributeObject in schemaComplexType.Attributes)
					{
						if (xmlAttributeObject is XmlSchemaElement)
						{
							// if element.schematype = complexType process it
							schemaElement = xmlAttributeObject as XmlSchemaElement;

							doNotGenerate = !(schemaElement.ElementSchemaType is XmlSchemaComplexType);

							ProcessComplexTypes(schemaElement, doNotGenerate);
						}
					}

					// A named complex base is walked with doNotGenerate false. For Manager
					// extending Employee, the Employee class is registered to be built, and
					// SaveTypeProxy can then derive from it and count its members. A base without
					// a Name is skipped.
					XmlSchemaComplexType baseType = schemaComplexType.BaseXmlSchemaType as XmlSchemaComplexType;
					if (baseType != null && baseType.Name != null)
					{
						ProcessComplexTypes(baseType, false);
					}
				}
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error processing complextype", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "ProcessComplexType";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Add item to Dictionary 
		//---------------------------------------------------------------------------------------------------
		internal void AddToDataDictionary(XmlSchemaElement schemaElement, bool doNotGenerate, bool isAttribute)
		{
			// Registers an element with an inline or named complex type under the element's own
			// local name, recording the type object and a schema type name. That name is the
			// element name plus Class for an inline type, or the type's name otherwise. Nothing
			// happens when the key already exists. An entry whose element type is not complex,
			// including an element whose type did not resolve, is built but not stored.
			xmlDataDicTypeInfo xmlItem = new xmlDataDicTypeInfo();
			string targetName;

			SalDataType salType = 0;
			int xmlSalTypeCode = 0;
			string sArrayTypeName = "";

			try
			{
				targetName = schemaElement.QualifiedName.Name;
				if (!typeItems.ContainsKey(targetName))
				{
					xmlItem.xmlDicQualifiedName = schemaElement.QualifiedName;
					xmlItem.xmlDicIsSupported = true;
					xmlItem.xmlDicIsAttribute = isAttribute;

					// No type attribute means an inline type, recorded as element name plus Class.
					// With a type attribute, the type's name is used: element person of type
					// Person records Person.
					if (schemaElement.SchemaTypeName.IsEmpty)
					{
						targetName = schemaElement.QualifiedName.Name.ToString() + "Class";
					}
					else
					{
						targetName = schemaElement.SchemaTypeName.Name;
					}

					xmlItem.xmlDicSchemaTypeName = targetName;
					xmlItem.xmlDicSchemaType = schemaElement.ElementSchemaType;

					// xmlDicIsExtensionBase later makes SaveTypeProxy derive the class from its
					// base and read its members with bSequential FALSE.
					xmlItem.xmlDicIsExtensionBase = GetIsExtensionBase(schemaElement.ElementSchemaType as XmlSchemaType);
					xmlItem.xmlDicIsSequence = GetIsSequence(schemaElement.ElementSchemaType as XmlSchemaType);
					
					// An element whose type reference did not resolve but names Array is recorded
					// as an array with a string type code.
					if (schemaElement.ElementSchemaType == null && schemaElement.SchemaTypeName.Name.Equals("ARRAY", StringComparison.OrdinalIgnoreCase))
					{
						xmlItem.xmlDicIsArrayType = true;
						xmlItem.xmlDicTypeCode = XmlTypeCode.String;
					}
					else
					{
						xmlItem.xmlDicIsArrayType = GetIsArrayType(schemaElement, out salType, out xmlSalTypeCode, out sArrayTypeName);
						if (xmlItem.xmlDicIsArrayType)
						{
							// An array entry records its item type: the item's DataTypeCode
							// becomes its XSD name and then an XmlTypeCode, so XML_DTYPE_INT gives
							// "int" and then XmlTypeCode.Int. A code with no XSD name gives an
							// empty name and XmlTypeCode.None.
							string xmlTypeName = GetXmlCoreType((DataTypeCode)xmlSalTypeCode);
							xmlItem.xmlDicTypeCode = GetXMLDataTypeCode(xmlTypeName);
						}
						else
						{
							// A non-array element records its resolved type's XmlTypeCode, or 0
							// when the type did not resolve.
							xmlItem.xmlDicTypeCode = (schemaElement.ElementSchemaType != null ? schemaElement.ElementSchemaType.TypeCode : 0);
						}
					}

					xmlItem.xmlDoNotGenerate = doNotGenerate;
					// The UDV name comes from the schema type name, so an inline type's class is
					// named from the element name plus Class.
					xmlItem.xmlUDVName = proxyGenerationUtilities.MakeSalName(targetName);

					// The key is the element's local name again, not the schema type name computed
					// above.
					targetName = schemaElement.QualifiedName.Name;
					if (!typeItems.ContainsKey(targetName))
					{
						if (xmlItem.xmlDicSchemaType is XmlSchemaComplexType)
							typeItems.Add(schemaElement.QualifiedName.Name, xmlItem);
					}
				}
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting adding to data dictionary", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "AddToDataDictionary";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Check whether the type is already in the Dictionary 
		//---------------------------------------------------------------------------------------------------
		internal bool HasTypeBeenProcessed(XmlSchemaComplexType typeToCheck)
		{
			// Checks for a registered entry under the same key AddToDataDictionary uses for a
			// type: QualifiedName.Name, or Name for an anonymous type. Only names are compared, so
			// a different type with the same local name also counts. A type with no name at all
			// returns false.
			string targetName = typeToCheck.QualifiedName.Name;
			if (targetName == "")
			{
				targetName = typeToCheck.Name;
			}

			if (string.IsNullOrEmpty(targetName))
			{
				return false;
			}

			return typeItems.ContainsKey(targetName);
		}


		//---------------------------------------------------------------------------------------------------
		//' Add item to Dictionary 
		//---------------------------------------------------------------------------------------------------
		internal bool AddToDataDictionary(XmlSchemaComplexType complexSchema, bool doNotGenerate, bool isSupported, bool isAttribute)
		{
			// Registers a complex type under its local name, or under its assigned Name when it is
			// anonymous. Returns false when the type has no name or when it was just added. For a
			// name already present, it adds nothing and returns true only when the stored entry
			// holds this same object. Array types are stored with their item's type code and name,
			// and ordinary types with their own type code and name.
			string targetName;
			xmlDataDicTypeInfo xmlItem = new xmlDataDicTypeInfo();
			xmlDataDicTypeInfo targetItem;

			SalDataType salType = 0;
			int xmlSalTypeCode = 0;
			string sArrayTypeName = "";

			try
			{
				targetName = complexSchema.QualifiedName.Name;
				if (string.IsNullOrEmpty(targetName))
				{
					targetName = complexSchema.Name;
				}

				if (string.IsNullOrEmpty(targetName))
				{
					return false;
				}

				if (!typeItems.ContainsKey(targetName))
				{
					string xmlTypeName;
					salType = 0;
					xmlSalTypeCode = 0;
					sArrayTypeName = "";

					// The schema type name prefers Name. For a type with no Name, it is the
					// qualified local name plus Class.
					targetName = complexSchema.Name != null ? complexSchema.Name : complexSchema.QualifiedName.Name + "Class";

					xmlItem.xmlDicQualifiedName = complexSchema.QualifiedName;
					xmlItem.xmlDicIsSupported = isSupported;
					xmlItem.xmlDicIsAttribute = isAttribute;
					xmlItem.xmlDicSchemaTypeName = targetName;
					xmlItem.xmlDicSchemaType = complexSchema;

					xmlItem.xmlDicIsExtensionBase = GetIsExtensionBase(complexSchema as XmlSchemaType);
					xmlItem.xmlDicIsSequence = GetIsSequence(complexSchema as XmlSchemaType);
					
					// For an array, the UDV name is the item type's name, empty when the item is a
					// built-in, and the type code is the item's. BuildTypeProxies skips array
					// entries, so no class is emitted for the array itself.
					xmlItem.xmlDicIsArrayType = GetIsArrayType(complexSchema, out salType, out xmlSalTypeCode, out sArrayTypeName);
					if (xmlItem.xmlDicIsArrayType)
					{
						xmlTypeName = GetXmlCoreType((DataTypeCode)xmlSalTypeCode);
						xmlItem.xmlDicTypeCode = GetXMLDataTypeCode(xmlTypeName);
						xmlItem.xmlUDVName = proxyGenerationUtilities.MakeSalName(sArrayTypeName);
					}
					else
					{
						xmlItem.xmlDicTypeCode = complexSchema.TypeCode;
						xmlItem.xmlUDVName = proxyGenerationUtilities.MakeSalName(targetName);
					}


					xmlItem.xmlDoNotGenerate = doNotGenerate;
					if (xmlItem.xmlDicSchemaType is XmlSchemaComplexType)
					{
						string curItemName = complexSchema.QualifiedName.Name != "" ? complexSchema.QualifiedName.Name : complexSchema.Name;
						typeItems.Add(curItemName, xmlItem);
					}
					return false;
				}
				else
				{
					targetItem = typeItems[targetName];
					// Comparing the objects tells a true repeat of this type apart from another
					// type that shares its local name.
					return (targetItem.xmlDicSchemaType == complexSchema);
				}

			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting adding to data dictionary", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "AddToDataDictionary";
				throw tdwse;
			}
		}

		//---------------------------------------------------------------------------------------------------
		//' Get type info from element object 
		//---------------------------------------------------------------------------------------------------
		internal bool ExtractTypeInComplexType(XmlSchemaElement schemaElement, out SalDataType salType, out int salXmlTypeCode)
		{

			// Decides whether an element's resolved type counts as a built-in for SAL purposes,
			// and returns its SAL type and code. True means a base type; false means the element
			// needs a UDV. A complex non-array type defers to ExtractDefaultDataType, which
			// accepts only xs:anyType itself. A simple type or a complex array type maps through
			// the name of its XmlTypeCode. An element whose type did not resolve returns false
			// with zeros.
			salXmlTypeCode = 0;
			salType = 0;

			try
			{
				if (schemaElement.ElementSchemaType != null)
				{
					XmlSchemaType schemaType = schemaElement.ElementSchemaType;
					if (schemaType is XmlSchemaComplexType)
					{
						XmlSchemaComplexType complexTypeTemp = schemaType as XmlSchemaComplexType;
						string sArrayTypeName;
						// An array type skips this test and falls through to the type-code mapping
						// below.
						if (!GetIsArrayType(complexTypeTemp, out salType, out salXmlTypeCode, out sArrayTypeName))
						{
							return ExtractDefaultDataType(complexTypeTemp, out salType, out salXmlTypeCode);
						}

					}
					string nameOfSchemaType;
					if (schemaElement.QualifiedName.Namespace == "http://www.w3.org/2001/XMLSchema" && schemaElement.QualifiedName.Name == "schema")
					{
						// <schema> is resolved to the "any" type.
						nameOfSchemaType = "schema";
					}
					else
					{
						nameOfSchemaType = schemaType.TypeCode.ToString();
					}
					// An element of type xs:decimal has TypeCode Decimal, which gives
					// XML_DTYPE_DECIMAL and SalDataType.Number. A type code with no matching name
					// yields 0, and the method returns false.
					DataTypeCode xmlTypeCode = GetXMLSalMatchType(nameOfSchemaType);
					salType = ConvertXMLToSalType(xmlTypeCode);
					salXmlTypeCode = (int)xmlTypeCode;
				}

				return !(salXmlTypeCode == 0);
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting data type code", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "ExtractTypeInComplexType";
				throw tdwse;
			}
		}

		//---------------------------------------------------------------------------------------------------
		//' Get type info from element object 
		//---------------------------------------------------------------------------------------------------
		internal bool ExtractDefaultDataType(XmlQualifiedName schemaName, out SalDataType salType, out int salXmlTypeCode)
		{

			// Maps a name to a built-in by its local part alone, in any letter case, ignoring the
			// namespace: xs:dateTime gives XML_DTYPE_DATETIME and SalDataType.DateTime. A code of
			// 0 means no built-in matched, and the method returns false with zero outputs.
			salXmlTypeCode = 0;
			salType = 0;

			try
			{
				DataTypeCode xmlTypeCode = GetXMLSalMatchType(schemaName.Name);
				if ((int)xmlTypeCode > 0)
				{
					salType = ConvertXMLToSalType(xmlTypeCode);
					salXmlTypeCode = (int)xmlTypeCode;
					return true;
				}
				return false;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting data type code for " + schemaName.Name + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "ExtractDefaultDataType";
				throw tdwse;
			}
		}

		/// <summary>
		/// Maps a simple type through the qualified name of its immediate base type, one level
		/// only: a restriction of xs:int with facets gives SalDataType.Number. A null type returns
		/// false.
		/// </summary>
		internal bool ExtractDefaultDataType(XmlSchemaSimpleType simpleType, out SalDataType salType, out int salXmlTypeCode)
		{
			salType = 0;
			salXmlTypeCode = 0;

			try
			{
				if (simpleType != null)
				{
					XmlQualifiedName schemaName = simpleType.BaseXmlSchemaType.QualifiedName;
					if (schemaName != null)
					{
						if (ExtractDefaultDataType(schemaName, out salType, out salXmlTypeCode))
						{ 
							return true;
						}
					}

				}
				return false;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting data type code for " + simpleType.Name + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "ExtractDefaultDataType";
				throw tdwse;
			}

		}
		/// <summary>
		/// Treats a complex type as a built-in only when it is xs:anyType itself, which maps to
		/// SalDataType.Any. Every type with complexContent or simpleContent, whether extension or
		/// restriction, and every other plain type returns false, so callers make it a UDV.
		/// </summary>
		internal bool ExtractDefaultDataType(XmlSchemaComplexType complexType, out SalDataType salType, out int salXmlTypeCode)
		{
			salType = 0;
			salXmlTypeCode = 0;
			try
			{
				if (complexType != null)
				{
					if (complexType.ContentModel != null)
					{
						var contentModelMetaData = complexType.ContentModel.Content;
						if (contentModelMetaData is XmlSchemaComplexContentExtension || contentModelMetaData is XmlSchemaSimpleContentExtension)
						{ 
							return false; // extension complex types must always have the extension processed
						}
					}
					else if (complexType.QualifiedName.Name == "anyType" && complexType.QualifiedName.Namespace == "http://www.w3.org/2001/XMLSchema")
					{
						return ExtractDefaultDataType(complexType.QualifiedName, out salType, out salXmlTypeCode);
					}
				}
				return false;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting data type code for complex type.", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "ExtractDefaultDataType";
				throw tdwse;
			}

		}
		//---------------------------------------------------------------------------------------------------
		//' Convert from XML type to Sal category
		//---------------------------------------------------------------------------------------------------
		internal SalDataType ConvertXMLToSalType(DataTypeCode typeDataCode)
		{
			// Collapses the XSD built-in codes into the SAL types the proxies use. Integer and
			// floating types become Number, date and time kinds become DateTime, boolean becomes
			// Bool, text-like and binary kinds become String, and the any code becomes Any. A code
			// without a case returns 0.
			switch (typeDataCode)
			{
				case DataTypeCode.XML_DTYPE_STRING:
					return SalDataType.String;
				case DataTypeCode.XML_DTYPE_BOOLEAN:
					return SalDataType.Bool;
				case DataTypeCode.XML_DTYPE_DECIMAL:
				case DataTypeCode.XML_DTYPE_FLOAT:
				case DataTypeCode.XML_DTYPE_DOUBLE:
				case DataTypeCode.XML_DTYPE_INTEGER:
				case DataTypeCode.XML_DTYPE_NONPOSITIVEINTEGER:
				case DataTypeCode.XML_DTYPE_NEGATIVEINTEGER:
				case DataTypeCode.XML_DTYPE_LONG:
				case DataTypeCode.XML_DTYPE_INT:
				case DataTypeCode.XML_DTYPE_SHORT:
				case DataTypeCode.XML_DTYPE_BYTE:
				case DataTypeCode.XML_DTYPE_NONNEGATIVEINTEGER:
				case DataTypeCode.XML_DTYPE_UNSIGNEDLONG:
				case DataTypeCode.XML_DTYPE_UNSIGNEDINT:
				case DataTypeCode.XML_DTYPE_UNSIGNEDSHORT:
				case DataTypeCode.XML_DTYPE_UNSIGNEDBYTE:
				case DataTypeCode.XML_DTYPE_POSITIVEINTEGER:
					return SalDataType.Number;
				case DataTypeCode.XML_DTYPE_DURATION:
				case DataTypeCode.XML_DTYPE_DATETIME:
				case DataTypeCode.XML_DTYPE_TIME:
				case DataTypeCode.XML_DTYPE_DATE:
					return SalDataType.DateTime;
				case DataTypeCode.XML_DTYPE_GYEARMONTH:
				case DataTypeCode.XML_DTYPE_GYEAR:
				case DataTypeCode.XML_DTYPE_GMONTHDAY:
				case DataTypeCode.XML_DTYPE_GDAY:
				case DataTypeCode.XML_DTYPE_GMONTH:
				case DataTypeCode.XML_DTYPE_HEXBINARY:
				case DataTypeCode.XML_DTYPE_BASE64BINARY:
				case DataTypeCode.XML_DTYPE_ANYURI:
				case DataTypeCode.XML_DTYPE_QNAME:
				case DataTypeCode.XML_DTYPE_NOTATION:
				case DataTypeCode.XML_DTYPE_NORMALIZEDSTRING:
				case DataTypeCode.XML_DTYPE_TOKEN:
				case DataTypeCode.XML_DTYPE_LANGUAGE:
				case DataTypeCode.XML_DTYPE_IDREFS:
				case DataTypeCode.XML_DTYPE_ENTITIES:
				case DataTypeCode.XML_DTYPE_NMTOKEN:
				case DataTypeCode.XML_DTYPE_NAME:
				case DataTypeCode.XML_DTYPE_NCNAME:
				case DataTypeCode.XML_DTYPE_ID:
				case DataTypeCode.XML_DTYPE_IDREF:
				case DataTypeCode.XML_DTYPE_ENTITY:
					return SalDataType.String;
				case DataTypeCode.XML_DTYPE_ANY:
					return SalDataType.Any;
				default:
					return 0;
			}
		}

		//---------------------------------------------------------------------------------------------------
		//' Convert from Sal to XML type 
		//---------------------------------------------------------------------------------------------------
		internal DataTypeCode ConvertSalToXMLType(SalDataType typeDataName)
		{
			// Maps each of the four SAL value types back to one representative XSD code, so the
			// round trip loses detail: an xs:int member becomes Number and comes back as
			// XML_DTYPE_DOUBLE. Any, FunctionalVar and handle types return 0.
			switch (typeDataName)
			{
				case SalDataType.Bool:
					return DataTypeCode.XML_DTYPE_BOOLEAN;
				case SalDataType.DateTime:
					return DataTypeCode.XML_DTYPE_DATETIME;
				case SalDataType.String:
					return DataTypeCode.XML_DTYPE_STRING;
				case SalDataType.Number:
					return DataTypeCode.XML_DTYPE_DOUBLE;
				default:
					return 0;
			}
		}

		//---------------------------------------------------------------------------------------------------
		//' Get Sal Data Type from string
		//---------------------------------------------------------------------------------------------------
		internal SalDataType GetSalDataType(string typeDataName)
		{
			// Parses a SAL type display name in any letter case. The invariant culture keeps
			// uppercasing independent of the machine's locale, so "string" matches even under
			// Turkish rules for the letter i. An unknown name falls back to Bool, and a null name
			// throws.
			switch (typeDataName.ToUpper(CultureInfo.InvariantCulture))
			{
				case "BOOLEAN":
					return SalDataType.Bool;
				case "DATE/TIME":
					return SalDataType.DateTime;
				case "FILE HANDLE":
					return SalDataType.FileHandle;
				case "NUMBER":
					return SalDataType.Number;
				case "SESSION HANDLE":
					return SalDataType.SessionHandle;
				case "SQL HANDLE":
					return SalDataType.SqlHandle;
				case "STRING":
					return SalDataType.String;
				case "WINDOW HANDLE":
					return SalDataType.WindowHandle;
				case "FUNCTIONALVAR":
					return SalDataType.FunctionalVar;
				default:
					return SalDataType.Bool;
			}
		}



		//---------------------------------------------------------------------------------------------------
		//' Get XML Sal Match Data Type
		//---------------------------------------------------------------------------------------------------
		internal DataTypeCode GetXMLSalMatchType(string sTypeName)
		{
			// Matches both XSD local names such as "dateTime" and XmlTypeCode enum names such as
			// "DateTime", since both uppercase to the same text under the invariant culture.
			// xs:anyType, the schema element name and anyAtomicType all map to the any code. Any
			// other name, the empty name included, returns 0, which callers here test for.
			switch (sTypeName.ToUpper(CultureInfo.InvariantCulture))
			{
				// 05/23/08 CONFIRMED...
				//   string (primitive)
				//   boolean (primitive)
				//   decimal (primitive)
				//   float (primitive)
				//   double (primitive)
				//   duration (primitive)
				//   dateTime (primitive)
				//   time (primitive)
				//   date (primitive)
				//   gYearMonth (primitive)
				//   gYear (primitive)
				//   gMonth (primitive)
				//   gDay (primitive)
				//   hexBinary (primitive)
				//   base64Binary (primitive)
				//   anyURI (primitive)
				//   QName (primitive)
				//   NOTATION (primitive)
				//   normalizedString (derived from string)
				//   token (derived from normalizedString)
				//   language (derived from token)
				//   NMTOKEN (derived from token)
				//   NMTOKENS (whiteSpace-separated list) (list of NMTOKEN)
				//   Name (derived from token)
				//   NCName (derived from Name)
				//   ID (derived from NCName)
				//   IDREF (derived from NCName)
				//   IDREFS (whiteSpace-separated list) (list of IDREF)
				//   ENTITY (derived from NCName)
				//   ENTITIES (whiteSpace-separated list) (list of ENTITY)
				//   integer (derived from decimal)
				//   nonPositiveInteger (derived from integer)
				//   negativeInteger (derived from nonPositiveInteger)
				//   long (derived from integer)
				//   int (derived from long)
				//   short (derived from int)
				//   byte (derived from short)
				//   nonNegativeInteger (derived from integer)
				//   unsignedLong (derived from nonNegativeInteger)
				//   unsignedInt (derived from unsignedLong)
				//   unsignedShort (derived from unsignedInt)
				//   unsignedByte (derived from unsignedShort)
				//   positiveInteger (derived from nonNegativeInteger)
				// CONFIRMED via code above  
				case "STRING":
					return DataTypeCode.XML_DTYPE_STRING;
				case "BOOLEAN":
					return DataTypeCode.XML_DTYPE_BOOLEAN;
				case "DECIMAL":
					return DataTypeCode.XML_DTYPE_DECIMAL;
				case "FLOAT":
					return DataTypeCode.XML_DTYPE_FLOAT;
				case "DOUBLE":
					return DataTypeCode.XML_DTYPE_DOUBLE;
				case "DURATION":
					return DataTypeCode.XML_DTYPE_DURATION;
				case "DATETIME":
					return DataTypeCode.XML_DTYPE_DATETIME;
				case "TIME":
					return DataTypeCode.XML_DTYPE_TIME;
				case "DATE":
					return DataTypeCode.XML_DTYPE_DATE;
				case "GYEARMONTH":
					return DataTypeCode.XML_DTYPE_GYEARMONTH;
				case "GYEAR":
					return DataTypeCode.XML_DTYPE_GYEAR;
				case "GMONTHDAY":
					return DataTypeCode.XML_DTYPE_GMONTHDAY;
				case "GMONTH":
					return DataTypeCode.XML_DTYPE_GMONTH;
				case "GDAY":
					return DataTypeCode.XML_DTYPE_GDAY;
				case "HEXBINARY":
					return DataTypeCode.XML_DTYPE_HEXBINARY;
				case "BASE64BINARY":
					return DataTypeCode.XML_DTYPE_BASE64BINARY;
				case "ANYURI":
					return DataTypeCode.XML_DTYPE_ANYURI;
				case "QNAME":
					return DataTypeCode.XML_DTYPE_QNAME;
				case "NOTATION":
					return DataTypeCode.XML_DTYPE_NOTATION;
				case "NORMALIZEDSTRING":
					return DataTypeCode.XML_DTYPE_NORMALIZEDSTRING;
				case "TOKEN":
					return DataTypeCode.XML_DTYPE_TOKEN;
				case "LANGUAGE":
					return DataTypeCode.XML_DTYPE_LANGUAGE;
				case "NMTOKEN":
					return DataTypeCode.XML_DTYPE_NMTOKEN;
				case "NMTOKENS":
					return DataTypeCode.XML_DTYPE_NMTOKENS;
				case "NAME":
					return DataTypeCode.XML_DTYPE_NAME;
				case "NCNAME":
					return DataTypeCode.XML_DTYPE_NCNAME;
				case "ID":
					return DataTypeCode.XML_DTYPE_ID;
				case "IDREF":
					return DataTypeCode.XML_DTYPE_IDREF;
				case "IDREFS":
					return DataTypeCode.XML_DTYPE_IDREFS;
				case "ENTITY":
					return DataTypeCode.XML_DTYPE_ENTITY;
				case "ENTITIES":
					return DataTypeCode.XML_DTYPE_ENTITIES;
				case "INTEGER":
					return DataTypeCode.XML_DTYPE_INTEGER;
				case "NONPOSITIVEINTEGER":
					return DataTypeCode.XML_DTYPE_NONPOSITIVEINTEGER;
				case "NEGATIVEINTEGER":
					return DataTypeCode.XML_DTYPE_NEGATIVEINTEGER;
				case "LONG":
					return DataTypeCode.XML_DTYPE_LONG;
				case "INT":
					return DataTypeCode.XML_DTYPE_INT;
				case "SHORT":
					return DataTypeCode.XML_DTYPE_SHORT;
				case "BYTE":
					return DataTypeCode.XML_DTYPE_BYTE;
				case "NONNEGATIVEINTEGER":
					return DataTypeCode.XML_DTYPE_NONNEGATIVEINTEGER;
				case "UNSIGNEDLONG":
					return DataTypeCode.XML_DTYPE_UNSIGNEDLONG;
				case "UNSIGNEDINT":
					return DataTypeCode.XML_DTYPE_UNSIGNEDINT;
				case "UNSIGNEDSHORT":
					return DataTypeCode.XML_DTYPE_UNSIGNEDSHORT;
				case "UNSIGNEDBYTE":
					return DataTypeCode.XML_DTYPE_UNSIGNEDBYTE;
				case "POSITIVEINTEGER":
					return DataTypeCode.XML_DTYPE_POSITIVEINTEGER;
				case "ANYTYPE":
				case "SCHEMA":
				case "ANYATOMICTYPE":
					return DataTypeCode.XML_DTYPE_ANY;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Turns an XSD local name, in any letter case, into System.Xml.Schema.XmlTypeCode. It
		/// reads the names GetXmlCoreType makes when an array entry records its item type. The list
		/// types NMTOKENS, IDREFS and ENTITIES have no case here; they, an empty name and unknown
		/// names give XmlTypeCode.None.
		/// </summary>
		internal XmlTypeCode GetXMLDataTypeCode(string sTypeName)
		{
			switch (sTypeName.ToUpper(CultureInfo.InvariantCulture))
			{
				case "STRING":
					return XmlTypeCode.String;
				case "BOOLEAN":
					return XmlTypeCode.Boolean;
				case "DECIMAL":
					return XmlTypeCode.Decimal;
				case "FLOAT":
					return XmlTypeCode.Float;
				case "DOUBLE":
					return XmlTypeCode.Double;
				case "DURATION":
					return XmlTypeCode.Duration;
				case "DATETIME":
					return XmlTypeCode.DateTime;
				case "TIME":
					return XmlTypeCode.Time;
				case "DATE":
					return XmlTypeCode.Date;
				case "GYEARMONTH":
					return XmlTypeCode.GYearMonth;
				case "GYEAR":
					return XmlTypeCode.GYear;
				case "GMONTHDAY":
					return XmlTypeCode.GMonthDay;
				case "GMONTH":
					return XmlTypeCode.GMonth;
				case "GDAY":
					return XmlTypeCode.GDay;
				case "HEXBINARY":
					return XmlTypeCode.HexBinary;
				case "BASE64BINARY":
					return XmlTypeCode.Base64Binary;
				case "ANYURI":
					return XmlTypeCode.AnyUri;
				case "QNAME":
					return XmlTypeCode.QName;
				case "NOTATION":
					return XmlTypeCode.Notation;
				case "NORMALIZEDSTRING":
					return XmlTypeCode.NormalizedString;
				case "TOKEN":
					return XmlTypeCode.Token;
				case "LANGUAGE":
					return XmlTypeCode.Language;
				case "NMTOKEN":
					return XmlTypeCode.NmToken;
				case "NAME":
					return XmlTypeCode.Name;
				case "NCNAME":
					return XmlTypeCode.NCName;
				case "ID":
					return XmlTypeCode.Id;
				case "IDREF":
					return XmlTypeCode.Idref;
				case "ENTITY":
					return XmlTypeCode.Entity;
				case "INTEGER":
					return XmlTypeCode.Integer;
				case "NONPOSITIVEINTEGER":
					return XmlTypeCode.NonPositiveInteger;
				case "NEGATIVEINTEGER":
					return XmlTypeCode.NegativeInteger;
				case "LONG":
					return XmlTypeCode.Long;
				case "INT":
					return XmlTypeCode.Int;
				case "SHORT":
					return XmlTypeCode.Short;
				case "BYTE":
					return XmlTypeCode.Byte;
				case "NONNEGATIVEINTEGER":
					return XmlTypeCode.NonNegativeInteger;
				case "UNSIGNEDLONG":
					return XmlTypeCode.UnsignedLong;
				case "UNSIGNEDINT":
					return XmlTypeCode.UnsignedInt;
				case "UNSIGNEDSHORT":
					return XmlTypeCode.UnsignedShort;
				case "UNSIGNEDBYTE":
					return XmlTypeCode.UnsignedByte;
				case "POSITIVEINTEGER":
					return XmlTypeCode.PositiveInteger;
				default:
					return XmlTypeCode.None;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Get Type name from typecode
		//---------------------------------------------------------------------------------------------------
		internal static string GetXMLTypeName(int xmlDataTypeCode)
		{
			// Returns the name of a DataTypeCode constant as text, which the generated SAL lines
			// pass as an argument. The any code is written as XML_DTYPE_STRING, matching
			// GetXmlCoreType's choice of "string" for it. An unknown code returns an empty string,
			// leaving that argument empty in the generated line.
			switch (xmlDataTypeCode)
			{
				// 05/23/08 CONFIRMED...
				//   string (primitive)
				//   boolean (primitive)
				//   decimal (primitive)
				//   float (primitive)
				//   double (primitive)
				//   duration (primitive)
				//   dateTime (primitive)
				//   time (primitive)
				//   date (primitive)
				//   gYearMonth (primitive)
				//   gYear (primitive)
				//   gMonth (primitive)
				//   gDay (primitive)
				//   hexBinary (primitive)
				//   base64Binary (primitive)
				//   anyURI (primitive)
				//   QName (primitive)
				//   NOTATION (primitive)
				//   normalizedString (derived from string)
				//   token (derived from normalizedString)
				//   language (derived from token)
				//   NMTOKEN (derived from token)
				//   NMTOKENS (whiteSpace-separated list) (list of NMTOKEN)
				//   Name (derived from token)
				//   NCName (derived from Name)
				//   ID (derived from NCName)
				//   IDREF (derived from NCName)
				//   IDREFS (whiteSpace-separated list) (list of IDREF
				//   ENTITY (derived from NCName)
				//   ENTITIES (whiteSpace-separated list) (list of ENTITY)
				//   integer (derived from decimal)
				//   nonPositiveInteger (derived from integer)
				//   negativeInteger (derived from nonPositiveInteger)
				//   long (derived from integer)
				//   int (derived from long)
				//   short (derived from int)
				//   byte (derived from short)
				//   nonNegativeInteger (derived from integer)
				//   unsignedLong (derived from nonNegativeInteger)
				//   unsignedInt (derived from unsignedLong)
				//   unsignedShort (derived from unsignedInt)
				//   unsignedByte (derived from unsignedShort)
				//   positiveInteger (derived from nonNegativeInteger)
				case (int)DataTypeCode.XML_DTYPE_STRING:
				case (int)DataTypeCode.XML_DTYPE_ANY:
					return "XML_DTYPE_STRING";
				case (int)DataTypeCode.XML_DTYPE_BOOLEAN:
					return "XML_DTYPE_BOOLEAN";
				case (int)DataTypeCode.XML_DTYPE_DECIMAL:
					return "XML_DTYPE_DECIMAL";
				case (int)DataTypeCode.XML_DTYPE_FLOAT:
					return "XML_DTYPE_FLOAT";
				case (int)DataTypeCode.XML_DTYPE_DOUBLE:
					return "XML_DTYPE_DOUBLE";
				case (int)DataTypeCode.XML_DTYPE_DURATION:
					return "XML_DTYPE_DURATION";
				case (int)DataTypeCode.XML_DTYPE_DATETIME:
					return "XML_DTYPE_DATETIME";
				case (int)DataTypeCode.XML_DTYPE_TIME:
					return "XML_DTYPE_TIME";
				case (int)DataTypeCode.XML_DTYPE_DATE:
					return "XML_DTYPE_DATE";
				case (int)DataTypeCode.XML_DTYPE_GYEARMONTH:
					return "XML_DTYPE_GYEARMONTH";
				case (int)DataTypeCode.XML_DTYPE_GYEAR:
					return "XML_DTYPE_GYEAR";
				case (int)DataTypeCode.XML_DTYPE_GMONTHDAY:
					return "XML_DTYPE_GMONTHDAY";
				case (int)DataTypeCode.XML_DTYPE_GMONTH:
					return "XML_DTYPE_GMONTH";
				case (int)DataTypeCode.XML_DTYPE_GDAY:
					return "XML_DTYPE_GDAY";
				case (int)DataTypeCode.XML_DTYPE_HEXBINARY:
					return "XML_DTYPE_HEXBINARY";
				case (int)DataTypeCode.XML_DTYPE_BASE64BINARY:
					return "XML_DTYPE_BASE64BINARY";
				case (int)DataTypeCode.XML_DTYPE_ANYURI:
					return "XML_DTYPE_ANYURI";
				case (int)DataTypeCode.XML_DTYPE_QNAME:
					return "XML_DTYPE_QNAME";
				case (int)DataTypeCode.XML_DTYPE_NOTATION:
					return "XML_DTYPE_NOTATION";
				case (int)DataTypeCode.XML_DTYPE_NORMALIZEDSTRING:
					return "XML_DTYPE_NORMALIZEDSTRING";
				case (int)DataTypeCode.XML_DTYPE_TOKEN:
					return "XML_DTYPE_TOKEN";
				case (int)DataTypeCode.XML_DTYPE_LANGUAGE:
					return "XML_DTYPE_LANGUAGE";
				case (int)DataTypeCode.XML_DTYPE_IDREFS:
					return "XML_DTYPE_IDREFS";
				case (int)DataTypeCode.XML_DTYPE_ENTITIES:
					return "XML_DTYPE_ENTITIES";
				case (int)DataTypeCode.XML_DTYPE_NMTOKEN:
					return "XML_DTYPE_NMTOKEN";
				case (int)DataTypeCode.XML_DTYPE_NMTOKENS:
					return "XML_DTYPE_NMTOKENS";
				case (int)DataTypeCode.XML_DTYPE_NAME:
					return "XML_DTYPE_NAME";
				case (int)DataTypeCode.XML_DTYPE_NCNAME:
					return "XML_DTYPE_NCNAME";
				case (int)DataTypeCode.XML_DTYPE_ID:
					return "XML_DTYPE_ID";
				case (int)DataTypeCode.XML_DTYPE_IDREF:
					return "XML_DTYPE_IDREF";
				case (int)DataTypeCode.XML_DTYPE_ENTITY:
					return "XML_DTYPE_ENTITY";
				case (int)DataTypeCode.XML_DTYPE_INTEGER:
					return "XML_DTYPE_INTEGER";
				case (int)DataTypeCode.XML_DTYPE_NONPOSITIVEINTEGER:
					return "XML_DTYPE_NONPOSITIVEINTEGER";
				case (int)DataTypeCode.XML_DTYPE_NEGATIVEINTEGER:
					return "XML_DTYPE_NEGATIVEINTEGER";
				case (int)DataTypeCode.XML_DTYPE_LONG:
					return "XML_DTYPE_LONG";
				case (int)DataTypeCode.XML_DTYPE_INT:
					return "XML_DTYPE_INT";
				case (int)DataTypeCode.XML_DTYPE_SHORT:
					return "XML_DTYPE_SHORT";
				case (int)DataTypeCode.XML_DTYPE_BYTE:
					return "XML_DTYPE_BYTE";
				case (int)DataTypeCode.XML_DTYPE_NONNEGATIVEINTEGER:
					return "XML_DTYPE_NONNEGATIVEINTEGER";
				case (int)DataTypeCode.XML_DTYPE_UNSIGNEDLONG:
					return "XML_DTYPE_UNSIGNEDLONG";
				case (int)DataTypeCode.XML_DTYPE_UNSIGNEDINT:
					return "XML_DTYPE_UNSIGNEDINT";
				case (int)DataTypeCode.XML_DTYPE_UNSIGNEDSHORT:
					return "XML_DTYPE_UNSIGNEDSHORT";
				case (int)DataTypeCode.XML_DTYPE_UNSIGNEDBYTE:
					return "XML_DTYPE_UNSIGNEDBYTE";
				case (int)DataTypeCode.XML_DTYPE_POSITIVEINTEGER:
					return "XML_DTYPE_POSITIVEINTEGER";
				default:
					return "";
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' 
		//---------------------------------------------------------------------------------------------------
		internal decimal GetMinOccurs(XmlSchemaElement schemaElement)
		{
			// A minOccurs attribute that was not written gives 1, the XML Schema default; explicit
			// values, 0 included, are returned as parsed. A minOccurs of 0 is what makes the
			// generated getters treat a member as optional.
			try
			{
				return (schemaElement.MinOccursString == null ? 1 : schemaElement.MinOccurs);
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting maxoccurs from XmlSchemaElement " + schemaElement.Name + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetMinOccurs";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' 
		//---------------------------------------------------------------------------------------------------
		internal decimal GetMaxOccurs(XmlSchemaElement schemaElement)
		{
			// maxOccurs="unbounded" is returned as decimal.MaxValue, so callers testing maxOccurs
			// > 1 see it as a list. An absent attribute gives 1.
			try
			{
				return (schemaElement.MaxOccursString == null ? 1 : schemaElement.MaxOccurs);
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting maxoccurs from XmlSchemaElement " + schemaElement.Name + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetMaxOccurs";
				throw tdwse;
			}
		}

		//---------------------------------------------------------------------------------------------------
		//' 
		//---------------------------------------------------------------------------------------------------
		internal decimal GetMinOccurs(XmlSchemaAny schemaAny)
		{
			// The same rule applies to xs:any wildcards: an absent minOccurs counts as 1.
			try
			{
				return (schemaAny.MinOccursString == null ? 1 : schemaAny.MinOccurs);
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting maxoccurs from XmlSchemaAny", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetMinOccurs";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' 
		//---------------------------------------------------------------------------------------------------
		internal decimal GetMaxOccurs(XmlSchemaAny schemaAny)
		{
			// An absent maxOccurs on a wildcard counts as 1. An unbounded one makes SaveTypeProxy
			// warn that lists of Any are not fully converted.
			try
			{
				return (schemaAny.MaxOccursString == null ? 1 : schemaAny.MaxOccurs);
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting maxoccurs from XmlSchemaAny", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetMaxOccurs";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' 
		//---------------------------------------------------------------------------------------------------
		internal decimal GetMinOccurs(XmlSchemaComplexType schemaComplex)
		{
			// Reads the occurrence of the type's written top-level particle. For a type without
			// one, such as a derived type whose content sits inside complexContent, Particle is
			// null and the failure comes back wrapped.
			try
			{
				return (schemaComplex.Particle.MinOccursString == null ? 1 : schemaComplex.Particle.MinOccurs);
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting maxoccurs from complex type", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetMinOccurs";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' 
		//---------------------------------------------------------------------------------------------------
		internal decimal GetMaxOccurs(XmlSchemaComplexType schemaComplex)
		{
			try
			{
				return (schemaComplex.Particle.MaxOccursString == null ? 1 : schemaComplex.Particle.MaxOccurs);
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting maxoccurs from complex type", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetMaxOccurs";
				throw tdwse;
			}
		}

		//---------------------------------------------------------------------------------------------------
		//' Get Particle type
		//---------------------------------------------------------------------------------------------------
		internal ParticleType GetParticleType(XmlSchemaType schema)
		{
			// Classifies a complex type's top-level group as all, choice or sequence. Simple
			// types, null, group references and empty content give None. The written Particle is
			// read first; a derived type has none, so the compiled ContentTypeParticle is used in
			// its place.
			if (schema != null)
			{
				if (schema is XmlSchemaComplexType)
				{
					XmlSchemaComplexType schemaComplex = schema as XmlSchemaComplexType;
					XmlSchemaParticle xmlSchemaParticle;
					xmlSchemaParticle = schemaComplex.Particle;

					// see bug report 4420
					if (xmlSchemaParticle == null)
					{
						xmlSchemaParticle = schemaComplex.ContentTypeParticle;
					}

					if (xmlSchemaParticle is XmlSchemaAll)
					{
						return ParticleType.All;
					}
					if (xmlSchemaParticle is XmlSchemaChoice)
					{
						return ParticleType.Choice;
					}
					if (xmlSchemaParticle is XmlSchemaSequence)
					{
						return ParticleType.Sequence;
					}
				}
			}
			return ParticleType.None;
		}


		//---------------------------------------------------------------------------------------------------
		//' Check whether Sequence is true or not
		//---------------------------------------------------------------------------------------------------
		internal bool GetIsSequence(XmlSchemaType schema)
		{
			// True only for a top-level xs:sequence. AddToDataDictionary stores the result with
			// each entry. Every failure is wrapped here, TDWSException included.
			TDWSException tdwse;

			try
			{
				return GetParticleType(schema) == ParticleType.Sequence;
			}
			catch (Exception e)
			{
				tdwse = new TDWSException("Error getting sequence from complex type", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetIsSequence";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Get XmlSchemaObject collection from XmlSchemaComplexType object
		//---------------------------------------------------------------------------------------------------
		internal XmlSchemaObjectCollection GetParticleCollection(XmlSchemaComplexType complexTypeObject, out int maxOccurs)
		{
			// Returns the top-level items of a complex type's sequence, choice or all group, all
			// of which are XmlSchemaGroupBase, together with the group's maxOccurs. The compiled
			// ContentTypeParticle is preferred, which gives the list SaveTypeProxy expects for a
			// derived type, with its base type's members first. The written Particle is the
			// fallback. Group references are not expanded and return null, as does content with no
			// such group; maxOccurs is then 1.
			XmlSchemaGroupBase xmlSchemaGroupBase = null;

			TDWSException tdwse;

			try
			{
				maxOccurs = 1;
				if (complexTypeObject != null)
				{
					if (complexTypeObject.Particle is XmlSchemaGroupRef || complexTypeObject.ContentTypeParticle is XmlSchemaGroupRef)
					{
						return null;
					}
					else
					{
						// 6.1 Processing the XML Schema SEE - http://msdn.microsoft.com/en-us/vstudio/ms187897.aspx
						// GetIsArrayType handles SOAP 1.2 Array processing where MaxOccurs = 0 and MinOccurs = unbounded.
						// See DAT-287
						xmlSchemaGroupBase = complexTypeObject.ContentTypeParticle as XmlSchemaGroupBase;
						if (xmlSchemaGroupBase == null)
						{
							xmlSchemaGroupBase = complexTypeObject.Particle as XmlSchemaGroupBase;
						}

						if (xmlSchemaGroupBase != null)  // process xsd:sequence & xsd:all
						{
							// MaxOccurs is a decimal. Values from int.MaxValue up, including
							// unbounded as decimal.MaxValue, are clamped to int.MaxValue, so
							// maxOccurs="unbounded" gives int.MaxValue and maxOccurs="5" gives 5.
							maxOccurs = (xmlSchemaGroupBase.MaxOccurs < int.MaxValue) ? (int)xmlSchemaGroupBase.MaxOccurs : int.MaxValue;
							return xmlSchemaGroupBase.Items;
						}
                    }
				}
				return null;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				tdwse = new TDWSException("Error getting sequence from complex type", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetParticleCollection";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Get array type from complexContent restriction; an attribute assigns nameOfUDV
		//' (the name of the simple type being derived in restriction).
		//---------------------------------------------------------------------------------------------------
		internal bool GetArrayDataType(XmlSchemaComplexContentRestriction contentRestriction,
									       out SalDataType salDataType, out int salXmlTypeCode, out string nameOfUDV)
		{

			// Finds a restricted array's item type in one of two shapes, and returns true on every
			// path that does not throw. With a sequence particle, the first item decides: an
			// element of a built-in type gives its SAL type and code, an element of any other type
			// leaves zeros, and a non-element such as xs:any gives FunctionalVar with code 1.
			// Without a sequence, the first attribute's first unhandled attribute, an
			// arrayType-style value, is stripped to the item type's local name. That name names
			// the UDV unless it is a built-in.
			XmlSchemaSequence schemaComplexSequence;
			XmlSchemaElement schemaElement;
			DataTypeCode xmlSalMatch;
			XmlSchemaAttribute xmlAttribute;
			XmlAttribute xmlUnhandledAttribute;

			salDataType = 0;
			salXmlTypeCode = 0;
			nameOfUDV = "";

			// MSDN: Optional. A string that represents a simple type definition, either a built-in one or a custom one you define in a <simpleType> element. The simple type's rules are applied to this attribute. This can be useful in situations where you want to base an attribute on a custom type without changing the type's definition. For example, as part of a data-binding wizard, you could allow the developer to change the type of a single field in one instance of a Web service, without changing the field in all instances of the Web service.

			try
			{
				if (contentRestriction != null)
				{
					if (contentRestriction.Particle != null && contentRestriction.Particle is XmlSchemaSequence)
					{
						schemaComplexSequence = contentRestriction.Particle as XmlSchemaSequence;
						schemaElement = schemaComplexSequence.Items[0] as XmlSchemaElement;
						if (schemaElement != null)
						{
							xmlSalMatch = GetXMLSalMatchType(schemaElement.SchemaTypeName.Name);
							if ((int)xmlSalMatch > 0)
							{
								salDataType = ConvertXMLToSalType(xmlSalMatch);
								salXmlTypeCode = (int)xmlSalMatch;
							}
						}
						else
						{
							salDataType = SalDataType.FunctionalVar;
							salXmlTypeCode = 1;
						}
						return true;
					}
					else if (contentRestriction.Attributes.Count > 0)
					{
						xmlAttribute = contentRestriction.Attributes[0] as XmlSchemaAttribute;
						// The schema object model keeps attributes from outside the XML Schema
						// namespace among UnhandledAttributes, which is where the arrayType-style
						// value on the restriction's first attribute is read from.
						xmlUnhandledAttribute = xmlAttribute.UnhandledAttributes.GetValue(0) as XmlAttribute;
						// A value of tns:Item[] becomes Item, and StripUDVArrayName also registers
						// and walks a complex type named Item if one exists. When the converted
						// name is a built-in name, the SAL type comes from it and the UDV name is
						// cleared.
						nameOfUDV = StripUDVArrayName(xmlUnhandledAttribute.Value);

						//This is where we were getting UDV types that were then incorrectly converted in GetTypeProxySig because they appeared as primitives.
                        nameOfUDV = proxyGenerationUtilities.MakeSalName(nameOfUDV);
                        salDataType = SalDataType.FunctionalVar;
						salXmlTypeCode = (int)GetXMLSalMatchType(nameOfUDV);

						if (salXmlTypeCode > 0)
						{
							salDataType = ConvertXMLToSalType((DataTypeCode)salXmlTypeCode);
							nameOfUDV = "";
						}
					}
					return true;
				}

				return true;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting array data type", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetArrayDataType";
				throw tdwse;
			}
		}

		/// <summary>
		/// Works like the restriction overload, for arrays derived by extension, with one
		/// difference: when the extension has no sequence particle, including one with no particle
		/// at all, the item is taken as FunctionalVar with code 1. Returns true on every path that
		/// does not throw.
		/// </summary>
		internal bool GetArrayDataType(XmlSchemaComplexContentExtension contentExtension, 
									       out SalDataType salDataType, out int salXmlTypeCode, out string nameOfUDV)
		{

			XmlSchemaSequence schemaComplexSequence;
			XmlSchemaElement schemaElement;
			DataTypeCode xmlSalMatch;
			XmlSchemaAttribute xmlAttribute;
			XmlAttribute xmlUnhandledAttribute;

			salDataType = 0;
			salXmlTypeCode = 0;
			nameOfUDV = "";

			try
			{
				if (contentExtension != null)
				{
					if (contentExtension.Particle != null && contentExtension.Particle is XmlSchemaSequence)
					{
						schemaComplexSequence = contentExtension.Particle as XmlSchemaSequence;
						schemaElement = schemaComplexSequence.Items[0] as XmlSchemaElement;
						if (schemaElement != null)
						{
							xmlSalMatch = GetXMLSalMatchType(schemaElement.SchemaTypeName.Name);
							if ((int)xmlSalMatch > 0)
							{
								nameOfUDV = "";
								salDataType = ConvertXMLToSalType(xmlSalMatch);
								salXmlTypeCode = (int)xmlSalMatch;
							}
						}
						else
						{
							salDataType = SalDataType.FunctionalVar;
							salXmlTypeCode = 1;
						}
						return true;
					}
					else
					{
						salDataType = SalDataType.FunctionalVar;
						salXmlTypeCode = 1;
						return true;
					}
				}

				if (contentExtension.Attributes.Count > 0)
				{
					xmlAttribute = contentExtension.Attributes[0] as XmlSchemaAttribute;
					xmlUnhandledAttribute = xmlAttribute.UnhandledAttributes.GetValue(0) as XmlAttribute;
					nameOfUDV = StripUDVArrayName(xmlUnhandledAttribute.Value);

					salDataType = SalDataType.FunctionalVar;
					salXmlTypeCode = (int)GetXMLSalMatchType(nameOfUDV);

					if (salXmlTypeCode > 0)
					{
						salDataType = ConvertXMLToSalType((DataTypeCode)salXmlTypeCode);
						nameOfUDV = "";
					}
				}

				return true;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting array data type", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetArrayDataType";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Check whether complexType is derived by extension
		//---------------------------------------------------------------------------------------------------
		internal bool GetIsExtensionBase(XmlSchemaType schema)
		{

			// True for a complex type derived by extension, through complexContent or
			// simpleContent. DerivedBy is filled in by compilation; anything else gives false.
			TDWSException tdwse;

			try
			{
				return (schema is XmlSchemaComplexType) && (schema.DerivedBy.Equals(XmlSchemaDerivationMethod.Extension));
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				tdwse = new TDWSException("Error getting extension type", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetIsExtensionBase";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Get array type from element
		//---------------------------------------------------------------------------------------------------
		internal bool GetArrayDataType(XmlSchemaElement schemaElement, out SalDataType salDataType, out int salXmlTypeCode)
		{
			// Reads an item type from the first unhandled attribute written on the element itself,
			// removing square brackets and matching the remaining text as a whole: a value of
			// int[] gives SalDataType.Number and XML_DTYPE_INT and returns true. When the text
			// does not match, or the element has no unhandled attributes, salType is FunctionalVar
			// and the method returns false. A null element returns false with zeros.
			salDataType = 0;
			salXmlTypeCode = 0;

			XmlAttribute xmlUnhandledAttribute;
			string strName;
			DataTypeCode xmlSalMatch;

			try
			{
				if (schemaElement != null)
				{
					if (schemaElement.UnhandledAttributes != null)
					{
						xmlUnhandledAttribute = schemaElement.UnhandledAttributes.GetValue(0) as XmlAttribute;
						strName = xmlUnhandledAttribute.Value.ToString();
						strName = strName.Replace("[", "");
						strName = strName.Replace("]", "");
						xmlSalMatch = GetXMLSalMatchType(strName);
						if ((int)xmlSalMatch > 0)
						{
							salDataType = ConvertXMLToSalType(xmlSalMatch);
							salXmlTypeCode = (int)xmlSalMatch;
							return true;
						}
					}
					salDataType = SalDataType.FunctionalVar;
				}
				return false;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error getting array data type for " + schemaElement.Name + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "GetArrayDataType";
				throw tdwse;
			}
		}

		// Strip namespace and brackets from array name. Name is formatted like the following
		// xmlns:q2=http://xxxxxxxx.xx[]
		internal string StripUDVArrayName(string nameOfUDV)
		{
			// Besides reducing the value to the item type's local name, this registers and walks a
			// complex type of that name from the current service description's schemas with
			// doNotGenerate false, so the item class gets built. The http scheme text is removed
			// first, then everything through the last colon, then the brackets: q1:Item[] gives
			// Item. A value with no colon left, or an empty value, gives an empty string.
			int index;
			XmlSchemaComplexType foundComplexType;

			TDWSException tdwse;

			try
			{
				if (nameOfUDV != "")
				{
					index = 0;
					foundComplexType = null;
					nameOfUDV = nameOfUDV.Replace("http://", "");
					index = nameOfUDV.LastIndexOf(":");
					if (index > -1)
					{
						nameOfUDV = nameOfUDV.Remove(0, index + 1);
						nameOfUDV = nameOfUDV.Replace("[", "");
						nameOfUDV = nameOfUDV.Replace("]", "");

						// The search uses curServiceDescription, so the item type is taken from
						// the description of the most recent GetTypeInfo call.
						if (FindArrayType(curServiceDescription.Types.Schemas, nameOfUDV, out foundComplexType))
						{
							ProcessComplexTypes(foundComplexType, false);
						}

						return nameOfUDV;
					}
				}
				return string.Empty;
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				tdwse = new TDWSException("Error getting array data type for " + nameOfUDV + ".", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "StripUDVArrayName";
				throw tdwse;
			}
		}

		/// <summary>
		/// Emits one SAL class into proxyFile for each registered entry, skipping entries marked
		/// doNotGenerate and array entries, whose item classes are registered separately. Entries
		/// with the same UDV name produce one class, from the first of them met while enumerating
		/// typeItems.
		/// </summary>
		internal void BuildTypeProxies(CSalFile proxyFile)
		{
			List<string> builtTypes = new List<string>();

			try
			{
				foreach (var curItem in typeItems)
				{
					if (!curItem.Value.xmlDoNotGenerate && !curItem.Value.xmlDicIsArrayType)
					{
						if (!builtTypes.Contains(curItem.Value.xmlUDVName))
						{
							SaveTypeProxy(proxyFile, curItem.Value);
							builtTypes.Add(curItem.Value.xmlUDVName);
						}
					}
				}
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error occurred building the type proxy classes", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "BuildTypeProxies";
				throw tdwse;
			}
		}

		/// <summary>
		/// Gives the local name of a complexContent base, for restriction or extension, or null for
		/// simpleContent and underived types. SaveTypeProxy uses it unchanged as both the SAL base
		/// class name and the typeItems key.
		/// </summary>
		private string GetDerivedFromName(XmlSchemaComplexType complexType)
		{
			string derivedName = null;

			if (complexType.ContentModel != null)
			{
				var model = complexType.ContentModel.Content;
				if (model is XmlSchemaComplexContentRestriction)
				{
					derivedName = (model as XmlSchemaComplexContentRestriction).BaseTypeName.Name;
				}
				else if (model is XmlSchemaComplexContentExtension)
				{
					derivedName = (model as XmlSchemaComplexContentExtension).BaseTypeName.Name;
				}
			}

			return derivedName;
		}

		/// <summary>
		/// Counts the members of a registered base type, looked up by local name. A base that is
		/// not in typeItems, or is not complex, counts 0, and then every member of the derived type
		/// is declared in the derived class.
		/// </summary>
		private int GetNumOfBaseClass(string baseName)
		{
			xmlDataDicTypeInfo baseClass;

			if (typeItems.TryGetValue(baseName, out baseClass))
			{
				if (baseClass.xmlDicSchemaType is XmlSchemaComplexType)
				{
					return NumOfElementInType(baseClass.xmlDicSchemaType as XmlSchemaComplexType);
				}
			}
			return 0;
		}

		/// <summary>
		/// Builds one SAL class for a registered complex type: its member variables, an AddUDVNode
		/// function that writes the members into the SOAP payload, and a GetUDVNode function that
		/// reads them from the SOAP response. Each generated line is a SOAPConsumer call followed
		/// by an indented Return FALSE. Members are emitted in this order: a Value member for
		/// simple content, then attributes, then the content group's elements by index. A type with
		/// neither elements nor attributes gets functions that only return TRUE.
		/// </summary>
		private void SaveTypeProxy(CSalFile proxyFile, xmlDataDicTypeInfo typeItem)
		{
			CSalClass sClass = null;
			CSalFunction addFcn = null;
			CSalFunction getFcn = null;
			CSalVariable curVariable = null;

			int numElements = 0;
			string curElementName;
			ElementType curElementType;
			string curElementUDVName;
			int curElementSalTypeCode = 0;
			SalDataType curElementSalType;
			decimal curElementMaxOccurs = 0;
			decimal curElementMinOccurs = 0;
			string curElementDefault = "";
			string curVariableName = "";
			XmlSchemaComplexType curElementObject;
			string curElementNamespace = "";
			bool bIsArray = false;

			bool isSequential = true;
			XmlSchemaComplexType xmlComplex;
			int numberOfBaseClassElements = 0;
			ParticleType sequenceType;
			string derivedFromName;

			int i;

			try
			{
				xmlComplex = typeItem.xmlDicSchemaType as XmlSchemaComplexType;
				numberOfBaseClassElements = 0;
				sequenceType = GetParticleType(xmlComplex);
				// The type's schema name in SAL form is passed to SOAPConsumer_AddUDV as the type
				// name written with the node. The variable is reused for member names further
				// down.
				curVariableName = proxyGenerationUtilities.MakeSalName(typeItem.xmlDicSchemaTypeName);
				sClass = new CSalClass(proxyGenerationUtilities.MakeSalName(typeItem.xmlUDVName));
				// A derived type declares only its own members. The base class is named, and the
				// count of base members lets the element loop skip declaring inherited members
				// while still serialising them. Its elements are then read with bSequential FALSE.
				if (typeItem.xmlDicIsExtensionBase)
				{
					if (xmlComplex != null)
					{
						derivedFromName = GetDerivedFromName(xmlComplex);
						if (derivedFromName != null)
						{
							sClass.AddDerivedFrom(derivedFromName);
							numberOfBaseClassElements = GetNumOfBaseClass(derivedFromName);
						}
					}
					isSequential = false;
				}

				numElements = NumOfElementInType(xmlComplex);

				// AddUDVNode(nEnv, sUDVTag, sUDVNamespace) and GetUDVNode(nEnv, sUDVTag,
				// bSequential, bOptional) are the signatures that SaveAddUDVCodeForComplexMember
				// and SaveGetUDVCodeForComplexMember call on nested members.
				addFcn = new CSalFunction("AddUDVNode", new CSalVariable("return", SalDataType.Bool, false));
				addFcn.AddParameter(new CSalVariable("nEnv", SalDataType.Number, false));
				addFcn.AddParameter(new CSalVariable("sUDVTag", SalDataType.String, false));
				addFcn.AddParameter(new CSalVariable("sUDVNamespace", SalDataType.String, false));

				getFcn = new CSalFunction("GetUDVNode", new CSalVariable("return", SalDataType.Bool, false));
				getFcn.AddParameter(new CSalVariable("nEnv", SalDataType.Number, false));
				getFcn.AddParameter(new CSalVariable("sUDVTag", SalDataType.String, false));
				getFcn.AddParameter(new CSalVariable("bSequential", SalDataType.Bool, false));
				getFcn.AddParameter(new CSalVariable("bOptional", SalDataType.Bool, false));


				if (numElements > 0 || xmlComplex.AttributeUses.Count > 0)
				{
					// Every member, attributes included, is written with the type's own namespace.
					// An anonymous type has an empty qualified name, so the namespace recorded
					// with its entry is used instead; for an entry registered from an element,
					// that is the element's namespace.
					curElementNamespace = typeItem.xmlDicSchemaType.QualifiedName.IsEmpty ? typeItem.xmlDicQualifiedName.Namespace : typeItem.xmlDicSchemaType.QualifiedName.Namespace;
					addFcn.AddLine("If Not SOAPConsumer_AddUDV( nEnv, sUDVTag, sUDVNamespace , '', '" + curVariableName + "', '" + curElementNamespace + "' )", 0);
					addFcn.AddLine("Return FALSE", 1);

					getFcn.AddLine("If Not SOAPConsumer_GetUDV( nEnv, sUDVTag, '', bSequential, bOptional )", 0);
					getFcn.AddLine("Return FALSE", 1);

					// DAT-542 TDWS generates empty getter and setter when the complextype "has" no elements.
					// TDWS generates a getter and setter for the element "Value" when content, which is a simpleType, is returned.
					if (numElements == 0 && !isSequential && xmlComplex.TypeCode != 0)
					{
						// Take a simpleContent type extending xs:decimal that has one attribute.
						// It has no elements, so one Value member is made: TypeCode Decimal gives
						// XML_DTYPE_DECIMAL and SalDataType.Number. The member is passed with an
						// empty element name and occurs of 0, so its getter line is a Call with no
						// Return FALSE.
						DataTypeCode xmlTypeCode = GetXMLSalMatchType(xmlComplex.TypeCode.ToString());
						curElementSalType = ConvertXMLToSalType(xmlTypeCode);
						curElementSalTypeCode = (int)xmlTypeCode;
						curElementName = "Value";
						curElementType = ElementType.BaseType;

						curVariableName = proxyGenerationUtilities.MakeSalName(curElementName, curElementSalType);
						curVariable = new CSalVariable(curVariableName, curElementSalType, false, "", false);
						sClass.AddLocalVariable(curVariable);
						SaveAddUDVCodeForSimpleMember(addFcn, "", curElementNamespace, curVariableName, curElementType, "", curElementSalTypeCode, curElementSalType, 0, 0, false, false);
						SaveGetUDVCodeForSimpleMember(getFcn, "", curElementNamespace, curVariableName, curElementType, "", curElementSalTypeCode, curElementSalType, 0, 0, false, false, false);
					}

					foreach (XmlSchemaObject curAttributeObject in xmlComplex.AttributeUses.Values)
					{
						XmlQualifiedName curElementQName;
						ElementInType(curAttributeObject, out curElementQName, out curElementName, out curElementType, out curElementUDVName, out curElementSalTypeCode,
										out curElementSalType, out curElementMaxOccurs, out curElementMinOccurs, out curElementDefault, out bIsArray);

						curVariableName = proxyGenerationUtilities.MakeSalName(curElementName, curElementSalType);
						// An Any attribute is held in a String variable. Every attribute is passed
						// with isAttribute TRUE, which the scalar add and get lines write as their
						// attribute flag.
						if (curElementSalType == SalDataType.Any)
						{
							curVariable = new CSalVariable(curVariableName, SalDataType.String, false, "", false);
						}
						else
						{
							curVariable = new CSalVariable(curVariableName, curElementSalType, false, "", false);
						}
						sClass.AddLocalVariable(curVariable);

						SaveAddUDVCodeForSimpleMember(addFcn, curElementName, curElementNamespace, curVariableName, curElementType, curElementUDVName, curElementSalTypeCode,
														curElementSalType, curElementMaxOccurs, curElementMinOccurs, bIsArray, true);

						SaveGetUDVCodeForSimpleMember(getFcn, curElementName, curElementNamespace, curVariableName, curElementType, curElementUDVName, curElementSalTypeCode,
														curElementSalType, curElementMaxOccurs, curElementMinOccurs, bIsArray, isSequential, true);
					}


					for (i = 0; i < numElements; i++)
					{
						ElementInType(xmlComplex, i, out curElementName, out curElementType, out curElementUDVName, out curElementSalTypeCode, out curElementSalType,
														out curElementObject, out curElementMaxOccurs, out curElementMinOccurs, out curElementDefault, out bIsArray);

						curVariableName = proxyGenerationUtilities.MakeSalName(curElementName, curElementSalType);

						// A lone simple member of an xs:all group is written and read without an
						// element name and not in sequence, for example an all group holding only
						// an element n of xs:int. A complex or Any member keeps its name.
						if (numElements == 1 && sequenceType == ParticleType.All && curElementSalType != SalDataType.FunctionalVar && curElementSalType != SalDataType.Any)
						{
							curElementName = "";
							isSequential = false;
						}


						if (curElementSalType == SalDataType.Any)
						{
							// A repeating Any member gets a String array variable, but only
							// placeholder SAL comments in place of add and get calls. An Any
							// member flagged as a SOAP array also triggers the warnings, which
							// name the member and its type.
							curVariable = new CSalVariable(curVariableName, SalDataType.String, false, "", curElementMaxOccurs > 1);
							if (curElementMaxOccurs > 1 || bIsArray)
							{
								WarningSystem.Add("Arrays/lists of type Any not supported in this release of TDWS");
								WarningSystem.Add("     Element " + curVariableName + " of type " + typeItem.xmlDicSchemaTypeName + " not fully converted");
							}
						}
						else if (curElementSalType == SalDataType.FunctionalVar)
						{

							// A complex member is typed by its UDV name, and is declared as an
							// array when it repeats or is a SOAP array.
							curVariable = new CSalVariable(curVariableName, curElementSalType, false, curElementUDVName, (curElementMaxOccurs > 1 ? true : bIsArray));
						}
						else
						{
							curVariable = new CSalVariable(curVariableName, curElementSalType, false, "", (curElementMaxOccurs > 1 ? true : bIsArray));
						}

						// Indexes below the base member count belong to the base class and are not
						// redeclared. A base with 2 members and a derived type adding 1 give
						// indexes 0 to 2: only index 2 is declared, and all three are serialised.
						if (i >= numberOfBaseClassElements)
						{
							sClass.AddLocalVariable(curVariable);
						}

						// FunctionalVar members delegate to their own class's AddUDVNode and
						// GetUDVNode; all other types get direct SOAPConsumer calls.
						if (curElementSalType != SalDataType.FunctionalVar)
						{
							SaveAddUDVCodeForSimpleMember(addFcn, curElementName, curElementNamespace, curVariableName, curElementType, curElementUDVName,
															curElementSalTypeCode, curElementSalType, curElementMaxOccurs, curElementMinOccurs, bIsArray, false);

							SaveGetUDVCodeForSimpleMember(getFcn, curElementName, curElementNamespace, curVariableName, curElementType, curElementUDVName,
															curElementSalTypeCode, curElementSalType, curElementMaxOccurs, curElementMinOccurs, bIsArray, isSequential, false);

						}
						else
						{
							SaveAddUDVCodeForComplexMember(addFcn, curElementName, curElementNamespace, curVariableName, curElementUDVName,
															curElementSalTypeCode, curElementSalType, curElementMaxOccurs, curElementMinOccurs, bIsArray);

							SaveGetUDVCodeForComplexMember(getFcn, curElementName, curElementNamespace, curVariableName, curElementUDVName,
															curElementSalTypeCode, curElementSalType, curElementMaxOccurs, curElementMinOccurs, bIsArray, isSequential);

						}

					}


					// The closing calls sit inside the same test as the opening ones, so a class
					// with no elements and no attributes emits neither.
					addFcn.AddLine("If Not SOAPConsumer_EndUDV( nEnv, sUDVTag )", 0);
					addFcn.AddLine("Return FALSE", 1);

					getFcn.AddLine("If Not SOAPConsumer_EndUDVGet( nEnv, sUDVTag, TRUE )", 0);
					getFcn.AddLine("Return FALSE", 1);

				}

				// Return TRUE closes both functions on every path, so even an empty class has
				// working AddUDVNode and GetUDVNode.
				addFcn.AddLine("Return TRUE", 0);
				sClass.AddFunction(addFcn);

				getFcn.AddLine("Return TRUE", 0);
				sClass.AddFunction(getFcn);

				// The class is added to the file only after both functions are complete, so an
				// exception before this point leaves nothing for this type in the file.
				proxyFile.AddClass(sClass);

			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				TDWSException tdwse = new TDWSException("Error occurred building the type proxy class " + curVariableName, e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "SaveTypeProxy";
				throw tdwse;
			}
		}



		/// <summary>
		/// Appends the add line for one non-UDV member to addUDVFcn. The SOAPConsumer function
		/// family comes from the SAL type, and the shape from the occurrence: a list function when
		/// maxOccurs is above 1, an array function for a SOAP array, the binary function for
		/// base64Binary, and otherwise the scalar function with the XSD type name. Each shape is
		/// followed by an indented Return FALSE, so any failed add ends AddUDVNode with FALSE.
		/// </summary>
		private void SaveAddUDVCodeForSimpleMember(CSalFunction addUDVFcn, string curElementName,
						string curElementNamespace,
						string curVariableName, ElementType curElementType, string curElementUDVName,
						int curElementSalTypeCode, SalDataType curElementSalType, decimal curElementMaxOccurs, decimal curElementMinOccurs,
						bool isArray,
						bool isAttribute)
		{

			StringBuilder addFcnLine = new StringBuilder();

			DataTypeCode curDataTypeCode;
			string curDataTypeString;
			string curXmlType;

			string curAddFcnName = "";
			string curAddListFcnName = "";
			string curAddArrayFcnName = "";

			bool isBase64Binary = false;

			TDWSException tdwse;

			try
			{

				curDataTypeCode = (DataTypeCode)curElementSalTypeCode;
				curDataTypeString = GetXMLTypeName(curElementSalTypeCode);
				curXmlType = GetXmlCoreType(curDataTypeCode);

				switch (curElementSalType)
				{
					case SalDataType.Bool: //Bool
						curAddFcnName = "SOAPConsumer_AddBoolean";
						curAddListFcnName = "SOAPConsumer_AddBooleanList";
						curAddArrayFcnName = "SOAPConsumer_AddBooleanArray";
						break;
					
					case SalDataType.DateTime: //DateTime
						curAddFcnName = "SOAPConsumer_AddDateTime";
						curAddListFcnName = "SOAPConsumer_AddDateTimeList";
						curAddArrayFcnName = "SOAPConsumer_AddDateTimeArray";
						break;

					case SalDataType.String: //String
						// base64Binary members are Strings in SAL, but they use the binary add
						// function, which takes a length computed from the buffer instead of type
						// arguments.
						if (curDataTypeCode == DataTypeCode.XML_DTYPE_BASE64BINARY)
						{
							curAddFcnName = "SOAPConsumer_AddBinary";
							isBase64Binary = true;
						}
						else
						{
							curAddFcnName = "SOAPConsumer_AddString";
						}
						curAddListFcnName = "SOAPConsumer_AddStringList";
						curAddArrayFcnName = "SOAPConsumer_AddStringArray";
						break;

					case SalDataType.Any: //Any
						curAddFcnName = "SOAPConsumer_AddString";
						curAddListFcnName = "SOAPConsumer_AddStringList";
						curAddArrayFcnName = "SOAPConsumer_AddStringArray";
						break;

					case SalDataType.Number: //Number
						curAddFcnName = "SOAPConsumer_AddNumber";
						curAddListFcnName = "SOAPConsumer_AddNumberList";
						curAddArrayFcnName = "SOAPConsumer_AddNumberArray";
						break;

					case SalDataType.FileHandle: //FileHandle		
					case SalDataType.SessionHandle: //SessionHandle		
					case SalDataType.SqlHandle: //SqlHandle
					case SalDataType.WindowHandle: //WindowHandle
						break;
				}

				// maxOccurs above 1 takes priority over the SOAP array flag, so a repeating member
				// uses the list function even when it is also an array.
				if (curElementMaxOccurs > 1)
				{
					if (curElementSalType != SalDataType.Any)
					{
						addFcnLine.Append("If Not ").Append(curAddListFcnName).Append("( nEnv, '").Append(curElementName).Append("', ")
							.Append(curVariableName).Append(", '").Append(curElementNamespace).Append("', '', '', ")
							.Append(curDataTypeString).Append(" )");
					}
					else
					{
						addFcnLine.Append("! Code not generated to add ").Append(curElementName).Append(" to the SOAP payload");
					}
				}
				else if (isArray)
				{
					addFcnLine.Append("If Not ").Append(curAddArrayFcnName).Append("( nEnv, '").Append(curElementName).Append("', '")
						.Append(curXmlType).Append("', ").Append(curVariableName).Append(", '")
						.Append(curElementNamespace).Append("', '', 'array', '', '', '', ").Append(curDataTypeString).Append(" )");
				}
				else if (isBase64Binary)
				{
					addFcnLine.Append("If Not ").Append(curAddFcnName).Append("( nEnv, '").Append(curElementName).Append("', ").Append(curVariableName)
						.Append(", '").Append(curElementNamespace).Append("', SalGetBufferLength( ").Append(curVariableName).Append(" ) - 2, FALSE )");
				}
				else
				{
					// A Number member age of xs:int, with maxOccurs 1 and not an attribute, gives
					// If Not SOAPConsumer_AddNumber( nEnv, 'age', variable, 'namespace', '',
					// 'int', the XML Schema namespace, XML_DTYPE_INT, FALSE ).
					addFcnLine.Append("If Not ").Append(curAddFcnName).Append("( nEnv, '").Append(curElementName).Append("', ").Append(curVariableName)
						.Append(", '").Append(curElementNamespace).Append("', '', '").Append(curXmlType)
						.Append("', 'http://www.w3.org/2001/XMLSchema', ").Append(curDataTypeString).Append(", ").Append((isAttribute ? "TRUE" : "FALSE")).Append(" )");
				}
				addUDVFcn.AddLine(addFcnLine.ToString(), 0);
				addUDVFcn.AddLine("Return FALSE", 1);
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				tdwse = new TDWSException("Error occurred building the type proxy classes", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "SaveAddUDVCodeForMember";
				throw tdwse;
			}
		}

		/// <summary>
		/// Appends the add code for a UDV member. A repeating member or SOAP array is written entry
		/// by entry, calling each array entry's AddUDVNode under the member's name from the lower
		/// bound to the upper bound of the SAL array; an empty array writes nothing. A single
		/// member calls its own AddUDVNode. Block structure in the generated code comes from the
		/// indent level passed to AddLine.
		/// </summary>
		internal void SaveAddUDVCodeForComplexMember(CSalFunction addUDVFcn, string curElementName, 
					string curElementNamespace,
					string curVariableName, string curElementUDVName,
					int curElementSalTypeCode, SalDataType curElementSalType, decimal curElementMaxOccurs, decimal curElementMinOccurs,
					bool isArray)
		{

			DataTypeCode curDataTypeCode;
			string curDataTypeString;
			string curXmlType;
			TDWSException tdwse;

			try
			{

				curDataTypeCode = (DataTypeCode)curElementSalTypeCode;
				curDataTypeString = GetXMLTypeName(curElementSalTypeCode);
				curXmlType = GetXmlCoreType(curDataTypeCode);

				if (curElementMaxOccurs > 1 || isArray)
				{
					addUDVFcn.AddLocalVariable(new CSalVariable("nIdx", SalDataType.Number, false));
					addUDVFcn.AddLocalVariable(new CSalVariable("nLowerBound", SalDataType.Number, false));
					addUDVFcn.AddLocalVariable(new CSalVariable("nUpperBound", SalDataType.Number, false));

					if (isArray)
					{
						addUDVFcn.AddLine("! If Not SOAPConsumer_AddComplexArray( nEnv, '" + curElementName + "', '', TRUE )", 0);
						addUDVFcn.AddLine("! Return FALSE", 1);
					}

					// The SAL array is walked on dimension 1, between the bounds
					// SalArrayGetLowerBound and SalArrayGetUpperBound return.
					addUDVFcn.AddLine("If Not SalArrayIsEmpty( " + curVariableName + " )", 0);
					addUDVFcn.AddLine("Call SalArrayGetLowerBound( " + curVariableName + ", 1, nLowerBound )", 1);
					addUDVFcn.AddLine("Call SalArrayGetUpperBound( " + curVariableName + ", 1, nUpperBound )", 1);
					addUDVFcn.AddLine("Set nIdx = nLowerBound", 1);
					addUDVFcn.AddLine("While nIdx <= nUpperBound", 1);

					addUDVFcn.AddLine("If Not " + curVariableName + "[nIdx].AddUDVNode( nEnv, '" + curElementName + "', '" + curElementNamespace + "' )", 2);
					addUDVFcn.AddLine("Return FALSE", 3);
					addUDVFcn.AddLine("Set nIdx = nIdx + 1", 2);
				}
				else
				{
					addUDVFcn.AddLine("If not " + curVariableName + ".AddUDVNode( nEnv,'" + curElementName + "', '" + curElementNamespace + "' )", 0);
					addUDVFcn.AddLine("Return FALSE", 1);
				}
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				tdwse = new TDWSException("Error occurred building the type proxy classes", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "SaveAddUDVCodeForMember";
				throw tdwse;
			}
		}


		//---------------------------------------------------------------------------------------------------
		//' Get precise type name
		//---------------------------------------------------------------------------------------------------
		private string GetXmlCoreType(DataTypeCode typeCode)
		{
			// Gives the XSD local name for a DataTypeCode. The name is written into generated add
			// lines as the type, and AddToDataDictionary uses it to reach an XmlTypeCode. An
			// unknown code gives an empty string.
			switch (typeCode)
			{
				// 05/23/08 CONFIRMED...
				//   string (primitive)
				//   boolean (primitive)
				//   decimal (primitive)
				//   float (primitive)
				//   double (primitive)
				//   duration (primitive)
				//   dateTime (primitive)
				//   time (primitive)
				//   date (primitive)
				//   gYearMonth (primitive)
				//   gYear (primitive)
				//   gMonth (primitive)
				//   gDay (primitive)
				//   hexBinary (primitive)
				//   base64Binary (primitive)
				//   anyURI (primitive)
				//   QName (primitive)
				//   NOTATION (primitive)
				//   normalizedString (derived from string)
				//   token (derived from normalizedString)
				//   language (derived from token)
				//   NMTOKEN (derived from token)
				//   NMTOKENS (whiteSpace-separated list) (list of NMTOKEN)
				//   Name (derived from token)
				//   NCName (derived from Name)
				//   ID (derived from NCName)
				//   IDREF (derived from NCName)
				//   IDREFS (whiteSpace-separated list) (list of IDREF)
				//   ENTITY (derived from NCName)
				//   ENTITIES (whiteSpace-separated list) (list of ENTITY)
				//   integer (derived from decimal)
				//   nonPositiveInteger (derived from integer)
				//   negativeInteger (derived from nonPositiveInteger)
				//   long (derived from integer)
				//   int (derived from long)
				//   short (derived from int)
				//   byte (derived from short)
				//   nonNegativeInteger (derived from integer)
				//   unsignedLong (derived from nonNegativeInteger)
				//   unsignedInt (derived from unsignedLong)
				//   unsignedShort (derived from unsignedInt)
				//   unsignedByte (derived from unsignedShort)
				//   positiveInteger (derived from nonNegativeInteger)
				// CONFIRMED VIA CODE
				case DataTypeCode.XML_DTYPE_STRING: //string
				case DataTypeCode.XML_DTYPE_ANY: //anyType; attempted to put any in its own category and it failed, needs to be string
					return "string";
				case DataTypeCode.XML_DTYPE_BOOLEAN: //boolean
					return "boolean";
				case DataTypeCode.XML_DTYPE_DECIMAL: //decimal
					return "decimal";
				case DataTypeCode.XML_DTYPE_FLOAT: //float
					return "float";
				case DataTypeCode.XML_DTYPE_DOUBLE: //double
					return "double";
				case DataTypeCode.XML_DTYPE_DURATION: //duration
					return "duration";
				case DataTypeCode.XML_DTYPE_DATETIME: //dateTime
					return "dateTime";
				case DataTypeCode.XML_DTYPE_TIME: //time
					return "time";
				case DataTypeCode.XML_DTYPE_DATE: //date
					return "date";
				case DataTypeCode.XML_DTYPE_GYEARMONTH: //gYearMonth
					return "gYearMonth";
				case DataTypeCode.XML_DTYPE_GYEAR: //gYear
					return "gYear";
				case DataTypeCode.XML_DTYPE_GMONTHDAY: //gMonthDay
					return "gMonthDay";
				case DataTypeCode.XML_DTYPE_GMONTH: //gMonth
					return "gMonth";
				case DataTypeCode.XML_DTYPE_GDAY: //gDay
					return "gDay";
				case DataTypeCode.XML_DTYPE_HEXBINARY: //hexBinary
					return "hexBinary";
				case DataTypeCode.XML_DTYPE_BASE64BINARY: //base64Binary
					return "base64Binary";
				case DataTypeCode.XML_DTYPE_ANYURI: //anyURI
					return "anyURI";
				case DataTypeCode.XML_DTYPE_QNAME: //QName
					return "QName";
				case DataTypeCode.XML_DTYPE_NOTATION: //NOTATION
					return "NOTATION";
				case DataTypeCode.XML_DTYPE_NORMALIZEDSTRING: //normalizedString (derived from string)
					return "normalizedString";
				case DataTypeCode.XML_DTYPE_TOKEN: //token (derived from normalizedString)
					return "token";
				case DataTypeCode.XML_DTYPE_LANGUAGE: //language (derived from token)
					return "language";
				case DataTypeCode.XML_DTYPE_NMTOKEN: //NMTOKEN (derived from token)
					return "NMTOKEN";
				case DataTypeCode.XML_DTYPE_NMTOKENS: //NMTOKENS (derived from token)
					return "NMTOKENS";
				case DataTypeCode.XML_DTYPE_NAME: //Name (derived from token)
					return "Name";
				case DataTypeCode.XML_DTYPE_NCNAME: //NCName (derived from Name)
					return "NCName";
				case DataTypeCode.XML_DTYPE_ID: //ID (derived from NCName)
					return "ID";
				case DataTypeCode.XML_DTYPE_IDREF: //IDREF (derived from NCName)
					return "IDREF";
				case DataTypeCode.XML_DTYPE_IDREFS: //IDREFS (derived from NCName)
					return "IDREFS";
				case DataTypeCode.XML_DTYPE_ENTITY: //ENTITY (derived from NCName)
					return "ENTITY";
				case DataTypeCode.XML_DTYPE_ENTITIES: //ENTITIES (derived from NCName)
					return "ENTITIES";
				case DataTypeCode.XML_DTYPE_INTEGER: //integer (derived from decimal)
					return "integer";
				case DataTypeCode.XML_DTYPE_NONPOSITIVEINTEGER: //nonPositiveInteger (derived from integer)
					return "nonPositiveInteger";
				case DataTypeCode.XML_DTYPE_NEGATIVEINTEGER: //negativeInteger (derived from nonPositiveInteger)
					return "negativeInteger";
				case DataTypeCode.XML_DTYPE_LONG: //long (derived from integer)
					return "long";
				case DataTypeCode.XML_DTYPE_INT: //int (derived from long)
					return "int";
				case DataTypeCode.XML_DTYPE_SHORT: //short (derived from int)
					return "short";
				case DataTypeCode.XML_DTYPE_BYTE: //byte (derived from short)
					return "byte";
				case DataTypeCode.XML_DTYPE_NONNEGATIVEINTEGER: //nonNegativeInteger (derived from integer)
					return "nonNegativeInteger";
				case DataTypeCode.XML_DTYPE_UNSIGNEDLONG: //unsignedLong (derived from nonNegativeInteger)
					return "unsignedLong";
				case DataTypeCode.XML_DTYPE_UNSIGNEDINT: //unsignedInt (derived from unsignedLong)
					return "unsignedInt";
				case DataTypeCode.XML_DTYPE_UNSIGNEDSHORT: //unsignedShort (derived from unsignedInt)
					return "unsignedShort";
				case DataTypeCode.XML_DTYPE_UNSIGNEDBYTE: //unsignedByte (derived from unsignedShort)
					return "unsignedByte";
				case DataTypeCode.XML_DTYPE_POSITIVEINTEGER: //positiveInteger (derived from nonNegativeInteger)
					return "positiveInteger";
				default:
					return "";
			}
		}


		/// <summary>
		/// Appends the get line for one non-UDV member. A member with minOccurs 0 is optional: its
		/// line starts with Call and has no Return FALSE under it, so its absence does not fail
		/// GetUDVNode. A required member uses If Not followed by Return FALSE. The same occurrence
		/// rules as the add side choose list, array, binary or scalar functions. Any is read
		/// through SOAPConsumer_GetAny, and a repeating Any is left as a SAL comment.
		/// </summary>
		private void SaveGetUDVCodeForSimpleMember(CSalFunction getUDVFcn, string curElementName, 
						string curElementNamespace,
						string curVariableName, ElementType curElementType, string curElementUDVName,
						int curElementSalTypeCode, SalDataType curElementSalType, decimal curElementMaxOccurs, decimal curElementMinOccurs,
						bool isArray, bool isSequential, bool isAttribute)
		{

			DataTypeCode curDataTypeCode;
			string curDataTypeString;

			string curGetFcnName = "";
			string curGetListFcnName = "";
			string curGetArrayFcnName = "";
			bool isBase64Binary = false;

			bool isOptional;
			string seqStr;
			string optStr;
			string cmdStr;
			TDWSException tdwse;

			try
			{
				isOptional = (curElementMinOccurs == 0);

				optStr = (isOptional ? "TRUE" : "FALSE");
				seqStr = (isSequential ? "TRUE" : "FALSE");
				cmdStr = (isOptional ? "Call " : "If Not ");

				if (isArray)
				{
					// Declared for the array getter's final argument.
					getUDVFcn.AddLocalVariable(new CSalVariable("numInArray", SalDataType.Number, false));
				}

				curDataTypeCode = (DataTypeCode)curElementSalTypeCode;
				curDataTypeString = GetXMLTypeName(curElementSalTypeCode);

				switch (curElementSalType)
				{
					case SalDataType.Bool: //Bool
						curGetFcnName = "SOAPConsumer_GetBoolean";
						curGetListFcnName = "SOAPConsumer_GetBooleanList";
						curGetArrayFcnName = "SOAPConsumer_GetBooleanArray";
						break;

					case SalDataType.DateTime: //DateTime
						curGetFcnName = "SOAPConsumer_GetDateTime";
						curGetListFcnName = "SOAPConsumer_GetDateTimeList";
						curGetArrayFcnName = "SOAPConsumer_GetDateTimeArray";
						break;

					case SalDataType.String: //String
						if (curDataTypeCode == DataTypeCode.XML_DTYPE_BASE64BINARY)
						{
							curGetFcnName = "SOAPConsumer_GetBinary";
							isBase64Binary = true;
						}
						else
						{
							curGetFcnName = "SOAPConsumer_GetString";
						}
						curGetListFcnName = "SOAPConsumer_GetStringList";
						curGetArrayFcnName = "SOAPConsumer_GetStringArray";
						break;

					case SalDataType.Any: //Any
						curGetFcnName = "SOAPConsumer_GetAny";
						break;

					case SalDataType.Number: //Number
						curGetFcnName = "SOAPConsumer_GetNumber";
						curGetListFcnName = "SOAPConsumer_GetNumberList";
						curGetArrayFcnName = "SOAPConsumer_GetNumberArray";
						break;

					case SalDataType.FileHandle: //FileHandle		
					case SalDataType.SessionHandle: //SessionHandle		
					case SalDataType.SqlHandle: //SqlHandle
					case SalDataType.WindowHandle: //WindowHandle
						break;
				}

				// The list test comes first, so a repeating member that is also a SOAP array uses
				// the list getter.
				if (curElementMaxOccurs > 1 && curElementSalType != SalDataType.Any)
				{
					getUDVFcn.AddLine(cmdStr + curGetListFcnName + "( nEnv, '" + curElementName + "', '" + curElementNamespace + "', " + seqStr + ", " + optStr
										 + ", " + curDataTypeString + "," + curVariableName + " )", 0);
				}
				else if (isArray && curElementSalType != SalDataType.Any)
				{
					getUDVFcn.AddLine(cmdStr + curGetArrayFcnName + "( nEnv, '" + curElementName + "', '" + curElementNamespace + "', " + seqStr + ", " + optStr
										 + ", " + curDataTypeString + ", " + curVariableName + ", numInArray )", 0);
				}
				else if (curElementSalType == SalDataType.Any)
				{
					if (curElementMaxOccurs <= 1)
					{
						getUDVFcn.AddLine("If Not " + curGetFcnName + "( nEnv, " + curVariableName + " )", 0);
					}
					else
					{
						getUDVFcn.AddLine("! Code not generated to retrieve " + curElementName + " from the SOAP response", 0);
					}
				}
				else if (isBase64Binary)
				{
					getUDVFcn.AddLine(cmdStr + "SOAPConsumer_GetBinary" + "( nEnv, '" + curElementName + "', '" + curElementNamespace + "', " + seqStr + ", " + optStr
										 + ", " + curVariableName + " )", 0);
				}
				else
				{
					// An optional attribute id of xs:string in a sequential type gives Call
					// SOAPConsumer_GetString( nEnv, 'id', 'namespace', TRUE, TRUE, '', TRUE,
					// XML_DTYPE_STRING, variable ), with no Return FALSE because minOccurs is 0.
					getUDVFcn.AddLine(cmdStr + curGetFcnName + "( nEnv, '" + curElementName + "', '" + curElementNamespace + "', " + seqStr + ", " + optStr
										 + ", " + "'', " + (isAttribute ? "TRUE" : "FALSE") + ", " + curDataTypeString + ", " + curVariableName + " )", 0);
				}

				// Only required members get Return FALSE, so a failed optional read is ignored and
				// GetUDVNode carries on with the next member.
				if (!isOptional)
				{
					getUDVFcn.AddLine("Return FALSE", 1);
				}
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				tdwse = new TDWSException("Error occurred building the type proxy classes", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "SaveGetUDVCodeForMember";
				throw tdwse;
			}
		}


		/// <summary>
		/// Appends the get code for a UDV member. A repeating member reads entries into the SAL
		/// array starting at its lower bound, calling each entry's GetUDVNode as required until one
		/// fails, then sets the upper bound to the last index read. A SOAP array does this between
		/// GetComplexArray and EndComplexArrayGet. A single member is read as required with If Not
		/// and Return FALSE, or, when minOccurs is 0, as optional with Call and bOptional TRUE.
		/// </summary>
		internal void SaveGetUDVCodeForComplexMember(CSalFunction getUDVFcn, string curElementName, 
							string curElementNamespace,
							string curVariableName, string curElementUDVName,
							int curElementSalTypeCode, SalDataType curElementSalType, decimal curElementMaxOccurs, decimal curElementMinOccurs,
							bool isArray, bool isSequential)
		{

			bool isOptional;
			string seqStr;

			string curDataTypeString;

			TDWSException tdwse;

			try
			{

				isOptional = (curElementMinOccurs == 0);

				seqStr = (isSequential ? "TRUE" : "FALSE");

				curDataTypeString = GetXMLTypeName(curElementSalTypeCode);

				if (curElementMaxOccurs > 1 || isArray)
				{
					getUDVFcn.AddLocalVariable(new CSalVariable("nIdx", SalDataType.Number, false));
					getUDVFcn.AddLocalVariable(new CSalVariable("nLowerBound", SalDataType.Number, false));
					getUDVFcn.AddLocalVariable(new CSalVariable("bDone", SalDataType.Bool, false));

					if (isArray)
					{
						getUDVFcn.AddLine("If Not SOAPConsumer_GetComplexArray( nEnv, '" + curElementName + "', '', " + seqStr + " )", 0);
						getUDVFcn.AddLine("Return FALSE", 1);
					}

					// Reading starts at the array's current lower bound; nIdx, nLowerBound and
					// bDone are locals of GetUDVNode.
					getUDVFcn.AddLine("Call SalArrayGetLowerBound( " + curVariableName + ", 1, nLowerBound)", 0);
					
					getUDVFcn.AddLine("Set nIdx = nLowerBound", 0);
					
					getUDVFcn.AddLine("While Not bDone", 0);

					// SOAP array items are read under the fixed tag Item, and plain repeats under
					// the member's name. Each read passes bOptional FALSE, so a missing entry ends
					// the loop.
					getUDVFcn.AddLine("If " + curVariableName + "[nIdx].GetUDVNode( nEnv, '" + (isArray ? "Item" : curElementName) + "', " + seqStr + ", FALSE )", 1);
					getUDVFcn.AddLine("Set nIdx = nIdx + 1", 2);
					
					getUDVFcn.AddLine("Else", 1);
					getUDVFcn.AddLine("Set bDone = TRUE", 2);

					// Three entries read from lower bound 0 leave nIdx at 3, so the upper bound is
					// set to 2. When the first read fails, nIdx stays at the lower bound and the
					// upper bound is set one below it.
					getUDVFcn.AddLine("Call SalArraySetUpperBound( " + curVariableName + ", 1, nIdx-1 )", 0);

					if (isArray)
					{
						getUDVFcn.AddLine("If Not SOAPConsumer_EndComplexArrayGet( nEnv, '" + curElementName + "', " + seqStr + " )", 0);
						getUDVFcn.AddLine("Return FALSE", 1);
					}
				}
				else if (!isOptional)
				{
					getUDVFcn.AddLine("If Not " + curVariableName + ".GetUDVNode( nEnv, '" + curElementName + "', " + seqStr + ", FALSE )", 0);
					getUDVFcn.AddLine("Return FALSE", 1);
				}
				else
				{
					getUDVFcn.AddLine("Call " + curVariableName + ".GetUDVNode( nEnv, '" + curElementName + "', " + seqStr + ", TRUE )", 0);
				}
			}
			catch (TDWSException)
			{
				throw;
			}
			catch (Exception e)
			{
				tdwse = new TDWSException("Error occurred building the type proxy classes", e);
				tdwse.SourceClass = "DataDictionary";
				tdwse.SourceFcn = "SaveGetUDVCodeForComplexMember";
				throw tdwse;
			}
		}


		/// <summary>
		/// Finds the first global complex type, in schema order, whose Name equals typeName
		/// exactly. The namespace is not compared, and letter case matters. Only named global types
		/// are in SchemaTypes, so an anonymous type is never found. Returns false with null when
		/// nothing matches.
		/// </summary>
		private bool FindArrayType(XmlSchemas sc, string typeName, out XmlSchemaComplexType foundComplexType)
		{
			foreach (XmlSchema curSchema in sc)
			{
				foreach (XmlSchemaObject curSchemaObject in curSchema.SchemaTypes.Values)
				{
					XmlSchemaComplexType curSchemaComplexType = curSchemaObject as XmlSchemaComplexType;
					if (curSchemaComplexType != null)
					{
						if (curSchemaComplexType.Name == typeName)
						{
							foundComplexType = curSchemaComplexType;
							return true;
						}
					}
				}
			}
			foundComplexType = null;
			return false;
		}
	}
}
