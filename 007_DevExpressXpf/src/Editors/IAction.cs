namespace DevExpress.Xpf.Editors {
    // The base of ILockedAction and IGlobalLockedAction; nothing calls a member of it.
    public interface IAction {
    }
}
