/*
 * Extends the DevExpress SpinEdit with its own edit strategy. That strategy overrides
 * range-service creation and returns a plain RangeEditorService bound to the editor.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Services;

namespace SelectDesktop.Extensions
{
    public class ExtendedSpinEdit : SpinEdit
    {
        protected override EditStrategyBase CreateEditStrategy()
        {
            return new ExtendedSpinEditStrategy(this);
        }
    }

    public class ExtendedSpinEditStrategy : SpinEditStrategy
    {
        public ExtendedSpinEditStrategy(TextEdit editor)
            : base(editor)
        { }

        protected override RangeEditorService CreateRangeEditService()
        {
            return new RangeEditorService(Editor);
        }
    }
}
