namespace TorreVio {
    /// <summary>
    /// A bookmark kept on the server; InfoChanged tells of its changes.
    /// </summary>
    public interface IBookmark : IItem {
    }
}
