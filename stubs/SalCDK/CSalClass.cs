// Stand-in for the SAL code-writing library (SalCDK), which no package registry serves: only the
// members that ProxyGeneration calls, written from its callers.
using System.Collections.Generic;
using System.IO;

namespace SalCDK
{
    /// <summary>
    /// A SAL functional class: the classes it derives from, its instance variables and functions.
    /// </summary>
    public class CSalClass
    {
        private string _name;
        private List<string> _derivedFrom = new List<string>();
        private List<CSalVariable> _instanceVariables = new List<CSalVariable>();
        private List<CSalFunction> _functions = new List<CSalFunction>();

        public CSalClass(string name)
        {
            _name = name;
        }

        public void AddDerivedFrom(string className)
        {
            _derivedFrom.Add(className);
        }

        /// <summary>
        /// Adds an instance variable; a name already declared in this class is not declared again.
        /// </summary>
        public void AddLocalVariable(CSalVariable variable)
        {
            CSalVariable.AddOnce(_instanceVariables, variable);
        }

        public void AddFunction(CSalFunction function)
        {
            _functions.Add(function);
        }

        internal void Write(TextWriter writer)
        {
            writer.WriteLine("Functional Class: " + _name);
            writer.WriteLine("\tDerived From");
            _derivedFrom.ForEach(d => writer.WriteLine("\t\tClass: " + d));
            writer.WriteLine("\tInstance Variables");
            _instanceVariables.ForEach(v => writer.WriteLine("\t\t" + v.Declaration()));
            writer.WriteLine("\tFunctions");
            _functions.ForEach(f => f.Write(writer, "\t\t"));
        }
    }
}
