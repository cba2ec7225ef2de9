/*
 * Carries a single settable Server string, which starts as null.
 */
namespace TelviRa
{
    public class Metadata
    {
        public string Server { get; set; }
    }
}
