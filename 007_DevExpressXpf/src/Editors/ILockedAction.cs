/*
 * Adds an executability check to the base action contract.
 */
namespace DevExpress.Xpf.Editors {
    public interface ILockedAction : IAction {
        bool CanExecute();
    }
}
