/*
 * Pairs a success flag with an untyped result object.
 */
namespace MiriNo.Model
{
    public class MethodResponse
    {
        public bool IsSuccess { get; set; }
        public object Data { get; set; }
    }
}
