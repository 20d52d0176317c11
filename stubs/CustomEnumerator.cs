// Stands in for the CustomEnumerator library (not served). MiriNo only declares a FileEnumerator and creates an
// EnumerationParameter, and calls none of their members.
namespace CustomEnumerator
{
    public class FileEnumerator
    {
    }
}

namespace CustomEnumerator.Model
{
    public class EnumerationParameter
    {
    }
}
