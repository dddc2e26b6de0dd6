using System;

namespace ProxyGeneration
{
    /// <summary>
    /// Exception class to be thrown whenever there's a problem with the DataDictionary classes.
    /// This is necessary to be able to extend the functionality to include source class and function.
    /// </summary>
    public class  DataDictionaryException : Exception
    {
        /// <summary>
        /// Both stay null unless a caller sets them; the constructor fills only the message and
        /// inner exception.
        /// </summary>
        private string sourceClass;
        private string sourceFcn;

        /// <summary>
        /// Constructor that takes in the inner exception and error message as input.
        /// </summary>
        public DataDictionaryException( Exception inner, String msg ) : base ( msg, inner ){}

        /// <summary>
        /// Set or Get the source class info.
        /// </summary>
        public string SourceClass
        {
            get { return sourceClass; }
            set { sourceClass = value; }
        }

        /// <summary>
        /// Set or Get the source function info.
        /// </summary>
        public string SourceFcn
        {
            get { return sourceFcn; }
            set { sourceFcn = value; }
        }
    }
}
