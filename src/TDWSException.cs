/*
 * Exception carrying a message, an optional inner exception and three settable strings naming the
 * source class, source function and operation, each null until a caller assigns it.
 */
using System;

namespace ProxyGeneration
{
public class TDWSException : System.ApplicationException
{
  /// <summary>
  /// Keeps ex as InnerException.
  /// </summary>
  public TDWSException(string message, Exception ex) : base(message, ex)
  {
  }
  public TDWSException(string message) : base(message)
  {
  }
  public TDWSException()
  {
  }
  
  private string _sourceClass;

  public string SourceClass
  {
    get { return _sourceClass; }
    set { _sourceClass = value; }
  }

  private string _sourceFcn;

  public string SourceFcn
  {
    get { return _sourceFcn; }
    set { _sourceFcn = value; }
  }

  private string _opName;

  public string OperationName
  {
    get { return _opName; }
    set { _opName = value; }
  }
  
} // end TDWSException
}// end namespace
