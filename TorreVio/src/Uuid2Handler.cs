/*
 * Callback carrying two uuid strings.
 */
namespace TorreVio {
    public delegate void Uuid2Handler(string uuid1, string uuid2);
}
