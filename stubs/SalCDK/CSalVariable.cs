// Stand-in for the SAL code-writing library (SalCDK), which no package registry serves: only the
// members that ProxyGeneration calls, written from its callers.
using System.Collections.Generic;

namespace SalCDK
{
    /// <summary>
    /// A SAL variable, parameter or return value.
    /// </summary>
    public class CSalVariable
    {
        private string _name;
        private SalDataType _type;
        private bool _isReceive;
        private string _className;
        private bool _isArray;

        public CSalVariable(string name, SalDataType type, bool isReceive)
            : this(name, type, isReceive, string.Empty, false)
        {
        }

        /// <summary>
        /// className names the class of a FunctionalVar value.
        /// </summary>
        public CSalVariable(string name, SalDataType type, bool isReceive, string className)
            : this(name, type, isReceive, className, false)
        {
        }

        public CSalVariable(string name, SalDataType type, bool isReceive, string className, bool isArray)
        {
            _name = name;
            _type = type;
            _isReceive = isReceive;
            _className = className;
            _isArray = isArray;
        }

        /// <summary>
        /// Adds the variable to the list unless a variable of that name is already there.
        /// </summary>
        internal static void AddOnce(List<CSalVariable> variables, CSalVariable variable)
        {
            if (!variables.Exists(v => v._name == variable._name))
            {
                variables.Add(variable);
            }
        }

        /// <summary>
        /// The outline line, e.g. "Receive String: sName" or "BookClass: oBooks[*]".
        /// </summary>
        internal string Declaration()
        {
            return (_isReceive ? "Receive " : "") + TypeName() + ": " + _name + (_isArray ? "[*]" : "");
        }

        private string TypeName()
        {
            switch (_type)
            {
                case SalDataType.Bool:
                    return "Boolean";
                case SalDataType.DateTime:
                    return "Date/Time";
                case SalDataType.Number:
                    return "Number";
                case SalDataType.FileHandle:
                    return "File Handle";
                case SalDataType.SessionHandle:
                    return "Session Handle";
                case SalDataType.SqlHandle:
                    return "Sql Handle";
                case SalDataType.WindowHandle:
                    return "Window Handle";
                case SalDataType.FunctionalVar:
                    return string.IsNullOrEmpty(_className) ? "FunctionalVar" : _className;
                default:
                    return "String";
            }
        }
    }
}
