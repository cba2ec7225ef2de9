namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IItem {
        /// <summary>
        /// Raised when the item changes on the server, so its values must be read again.
        /// </summary>
        event VoidHandler InfoChanged;
    }
}
