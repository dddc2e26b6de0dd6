// Stand-in for the SAL code-writing library (SalCDK), which no package registry serves: only the
// members that ProxyGeneration calls, written from its callers.
using System.Collections.Generic;
using System.IO;

namespace SalCDK
{
    /// <summary>
    /// A SAL source file held in memory until it is saved.
    /// </summary>
    public class CSalFile
    {
        private List<string> _includes = new List<string>();
        private List<string> _documentation = new List<string>();
        private List<CSalClass> _classes = new List<CSalClass>();

        public void AddFileInclude(string fileName)
        {
            _includes.Add(fileName);
        }

        public void AddDocumentation(string text)
        {
            _documentation.Add(text);
        }

        public void AddClass(CSalClass salClass)
        {
            _classes.Add(salClass);
        }

        /// <summary>
        /// Writes the file as an indented SAL outline, replacing any file at that path.
        /// </summary>
        public void Save(string path)
        {
            using (StreamWriter writer = new StreamWriter(path, false))
            {
                _documentation.ForEach(d => writer.WriteLine("Application Description: " + d));
                _includes.ForEach(i => writer.WriteLine("File Include: " + i));
                _classes.ForEach(c => c.Write(writer));
            }
        }
    }
}
