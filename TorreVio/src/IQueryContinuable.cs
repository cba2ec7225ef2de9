/*
 * Adds Serialize to a query; it returns a MidalinError and passes the serialized value out as a
 * string.
 */
namespace TorreVio {
    public interface IQueryContinuable : IQuery {
        MidalinError Serialize(out string serializedVal);
    }
}
