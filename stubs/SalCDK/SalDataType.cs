// Stand-in for the SAL code-writing library (SalCDK), which no package registry serves: only the
// members that ProxyGeneration calls, written from its callers.
namespace SalCDK
{
    /// <summary>
    /// The SAL data types. Names that stand for the same SAL type share one value.
    /// </summary>
    public enum SalDataType
    {
        Any = 0,
        SalNoValue = Any,
        Bool = 1,
        Logic = Bool,
        SalBool = Bool,
        DateTime = 2,
        SalDate = DateTime,
        Number = 3,
        SalNumber = Number,
        String = 4,
        SalString = String,
        FileHandle = 5,
        SalHandle = FileHandle,
        SessionHandle = 6,
        SalSessionHandle = SessionHandle,
        SqlHandle = 7,
        SalSqlHandle = SqlHandle,
        WindowHandle = 8,
        SalWindowHandle = WindowHandle,
        FunctionalVar = 9,
        UserDefined = FunctionalVar,
        SalObject = FunctionalVar
    }
}
