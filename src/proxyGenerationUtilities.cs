using System;

using System.Xml;
using System.Web.Services.Description;
using System.Xml.Schema;
using SalCDK;

namespace ProxyGeneration
{
    internal static class proxyGenerationUtilities
    {
        #region Code conversion functions

        internal static string MakeSalName(string xmlName, SalDataType tdType)
        {
            // The type prefix goes first, so an operation part "user-id" of type SalString becomes
            // "suser_DASH_id".
            return SalPrefix(tdType) + MakeSalName(xmlName);
        }

        internal static string MakeSalName(string xmlName)
        {
            // A null name maps to an empty string rather than throwing.
            if (xmlName == null)
            {
                return String.Empty;
            }
            else
            {
                // Replace invalid characters
                if (xmlName.IndexOf(".") > -1)  xmlName = xmlName.Replace(".", "_");
                // Replacements run in this order; "a.b:c" becomes "a_b_COL_c".
                if (xmlName.IndexOf(":") > -1)  xmlName = xmlName.Replace(":", "_COL_");
                if (xmlName.IndexOf("-") > -1)  xmlName = xmlName.Replace("-", "_DASH_");
                if (xmlName.IndexOf("$") > -1)  xmlName = xmlName.Replace("$", "_");
                return xmlName;
            }
        }


        /// <summary>
        /// Method for determining a naming prefix to begin the name of all SAL variable names.  
        /// This is done since SAL does not have strict typing and it is useful to quickly identify
        /// what type of data is stored in the variable by the first letter of the name.  For example
        /// [hSql] a variable that was declared as type SalSqlHandle.
        /// Refer to SAL users guide "Naming conventions" for more information.
        /// </summary>
        private static string SalPrefix(SalDataType tdType)
        {
            // SalHandle and SalSessionHandle share the "h" prefix; any type not listed, such as
            // SalNoValue, gets no prefix.
            switch (tdType)
            {
                case SalDataType.SalBool:
                    return "b";
                case SalDataType.SalDate:
                    return "dt";
                case SalDataType.SalHandle:
                    return "h";
                case SalDataType.SalObject:
                    return "o";
                case SalDataType.SalNumber:
                    return "n";
                case SalDataType.SalSessionHandle:
                    return "h";
                case SalDataType.SalSqlHandle:
                    return "hSql";
                case SalDataType.SalString:
                    return "s";
                case SalDataType.SalWindowHandle:
                    return "hWnd";
                default:
                    return "";

            }
        }

        /// <summary>
        /// Method to get a name in its human readable format instead of the serialized format used 
        /// in queries (i.e. without the NamespaceURI).
        /// </summary>
        /// <param name="qName">XmlQualified name</param>
        /// <returns>The human-readable name</returns>
        internal static string GetUnqualifiedName(XmlQualifiedName qName)
        {
            if (qName != null)
            {
                string name = qName.Name;
                // Strips a prefix left in the local name, so "tns:Foo" gives "Foo"; the namespace
                // URI is never part of the result.
                int index = name.IndexOf(":");
                if (index >= 0)
                    return name.Substring(index + 1);
                else
                    return name;
            }
            else
                return string.Empty;
        }
        #endregion

    }
}
