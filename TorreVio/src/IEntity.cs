namespace TorreVio {
    // ReSharper disable once InconsistentNaming
    public interface IEntity {
        /// <summary>
        /// Ids of the device, and of the server and data store that report it.
        /// </summary>
        string DeviceId { get; }
        string Name { get; }
        string ReportingNvrUuid { get; }
        string ReportingDataStoreUuid { get; }
    }
}
