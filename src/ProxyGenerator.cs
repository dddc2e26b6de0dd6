/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace ProxyGeneration
{
    internal class ProxyGenerator
    {
        public ProxyGenerator()
        {
        }
    }
}
