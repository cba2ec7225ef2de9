namespace TorreVio {
    /// <summary>
    /// An email message sent through the server's SMTP settings.
    /// </summary>
    public interface IEmailMessage {
    }
}
