// Stands in for the Freedb library (not served). MiriNo only creates a FreedbHelper and calls none of its members.
namespace Freedb
{
    public class FreedbHelper
    {
    }
}
