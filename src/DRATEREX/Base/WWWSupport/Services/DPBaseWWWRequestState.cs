/*
 * Lifecycle states of a web request, from none and pending through running to an end state.
 */
namespace DRATEREX.Base.WWWSupport.Services
{
    public enum DPBaseWWWRequestState
    {
        None,
        Pending,
        Running,
        Completed,
        Cancelled,
        Timeout
    }
}
