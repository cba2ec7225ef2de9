/*
 * Callback carrying one string, used by INvr.NameChanged; the @ prefix lets the parameter be named
 * string.
 */
namespace TorreVio {
    public delegate void StringHandler(string @string);
}
