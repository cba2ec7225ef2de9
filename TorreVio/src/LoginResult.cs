/*
 * Outcomes of a login. Successful is zero and is the only success value; every other member names
 * a reason the login was refused.
 */
namespace TorreVio {
    public enum LoginResult {
        Successful,
        ErrBadPassword,
        ErrPasswordExpired,
        ErrSamePassword,
        ErrUserDisabled,
        ErrMaxClients,
        ErrInvalidAddr,
        ErrNoUser,
        ErrNoOsCreds,
        ErrFailure,
        ErrAlreadyLoggedIn
    }
}
