/*
 * Parameterless callback used by InfoChanged and the other notification events declared here.
 */
namespace TorreVio {
    public delegate void VoidHandler();
}
