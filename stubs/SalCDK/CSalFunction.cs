// Stand-in for the SAL code-writing library (SalCDK), which no package registry serves: only the
// members that ProxyGeneration calls, written from its callers.
using System.Collections.Generic;
using System.IO;

namespace SalCDK
{
    /// <summary>
    /// A SAL function: its return value, parameters, local variables and action lines.
    /// </summary>
    public class CSalFunction
    {
        private string _name;
        private CSalVariable _returns;
        private List<CSalVariable> _parameters = new List<CSalVariable>();
        private List<CSalVariable> _localVariables = new List<CSalVariable>();
        private List<string> _lines = new List<string>();

        public CSalFunction(string name, CSalVariable returns)
        {
            _name = name;
            _returns = returns;
        }

        public void AddParameter(CSalVariable parameter)
        {
            _parameters.Add(parameter);
        }

        /// <summary>
        /// A name already declared in this function is not declared again.
        /// </summary>
        public void AddLocalVariable(CSalVariable variable)
        {
            CSalVariable.AddOnce(_localVariables, variable);
        }

        /// <summary>
        /// Adds an action line; level is its nesting depth in the actions, 0 at the top.
        /// </summary>
        public void AddLine(string code, int level)
        {
            _lines.Add(new string('\t', level) + code);
        }

        internal void Write(TextWriter writer, string indent)
        {
            writer.WriteLine(indent + "Function: " + _name);
            writer.WriteLine(indent + "\tReturns");
            writer.WriteLine(indent + "\t\t" + _returns.Declaration());
            writer.WriteLine(indent + "\tParameters");
            _parameters.ForEach(p => writer.WriteLine(indent + "\t\t" + p.Declaration()));
            writer.WriteLine(indent + "\tLocal variables");
            _localVariables.ForEach(v => writer.WriteLine(indent + "\t\t" + v.Declaration()));
            writer.WriteLine(indent + "\tActions");
            _lines.ForEach(l => writer.WriteLine(indent + "\t\t" + l));
        }
    }
}
