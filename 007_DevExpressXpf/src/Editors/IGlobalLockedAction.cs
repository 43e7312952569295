/*
 * Extends the locked-action contract with a check on whether global locking is allowed.
 */
namespace DevExpress.Xpf.Editors {
    public interface IGlobalLockedAction : ILockedAction, IAction {
        bool CanGlobalLock();
    }
}
