namespace SelectDesktop.Controls {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using SelectDesktop.Extensions;
    
    
    /// <summary>
    /// CompressorCycleDiagram
    /// </summary>
    public partial class CompressorCycleDiagram : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        internal SelectDesktop.Extensions.ExtendedSpinEdit spnLiquidTemp;
        
        internal SelectDesktop.Extensions.ExtendedSpinEdit spnDischargeLine;
        
        internal SelectDesktop.Extensions.ExtendedSpinEdit spnSGR;
        
        internal SelectDesktop.Extensions.ExtendedSpinEdit spnSuperheat;
        
        internal SelectDesktop.Extensions.ExtendedSpinEdit spnSuctionLine;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/SelectDesktop;component/controls/compressorcyclediagram.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\Controls\CompressorCycleDiagram.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 16 "..\..\..\Controls\CompressorCycleDiagram.xaml"
            ((System.Windows.Controls.Image)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LiqTemp_MouseDown);
            
            #line default
            #line hidden
            return;
            case 2:
            
            #line 18 "..\..\..\Controls\CompressorCycleDiagram.xaml"
            ((System.Windows.Controls.WrapPanel)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.LiqTemp_MouseDown);
            
            #line default
            #line hidden
            return;
            case 3:
            this.spnLiquidTemp = ((SelectDesktop.Extensions.ExtendedSpinEdit)(target));
            return;
            case 4:
            
            #line 35 "..\..\..\Controls\CompressorCycleDiagram.xaml"
            ((System.Windows.Controls.Image)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.DischargeLine_MouseDown);
            
            #line default
            #line hidden
            return;
            case 5:
            
            #line 39 "..\..\..\Controls\CompressorCycleDiagram.xaml"
            ((System.Windows.Controls.WrapPanel)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.DischargeLine_MouseDown);
            
            #line default
            #line hidden
            return;
            case 6:
            this.spnDischargeLine = ((SelectDesktop.Extensions.ExtendedSpinEdit)(target));
            return;
            case 7:
            
            #line 55 "..\..\..\Controls\CompressorCycleDiagram.xaml"
            ((System.Windows.Controls.Image)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.SuctionGasReturn_MouseDown);
            
            #line default
            #line hidden
            return;
            case 8:
            
            #line 58 "..\..\..\Controls\CompressorCycleDiagram.xaml"
            ((System.Windows.Controls.WrapPanel)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.SuctionGasReturn_MouseDown);
            
            #line default
            #line hidden
            return;
            case 9:
            this.spnSGR = ((SelectDesktop.Extensions.ExtendedSpinEdit)(target));
            return;
            case 10:
            
            #line 78 "..\..\..\Controls\CompressorCycleDiagram.xaml"
            ((System.Windows.Controls.Image)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Superheat_MouseDown);
            
            #line default
            #line hidden
            return;
            case 11:
            
            #line 82 "..\..\..\Controls\CompressorCycleDiagram.xaml"
            ((System.Windows.Controls.WrapPanel)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Superheat_MouseDown);
            
            #line default
            #line hidden
            return;
            case 12:
            this.spnSuperheat = ((SelectDesktop.Extensions.ExtendedSpinEdit)(target));
            return;
            case 13:
            
            #line 98 "..\..\..\Controls\CompressorCycleDiagram.xaml"
            ((System.Windows.Controls.Image)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.SuctionLine_MouseDown);
            
            #line default
            #line hidden
            return;
            case 14:
            
            #line 101 "..\..\..\Controls\CompressorCycleDiagram.xaml"
            ((System.Windows.Controls.WrapPanel)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.SuctionLine_MouseDown);
            
            #line default
            #line hidden
            return;
            case 15:
            this.spnSuctionLine = ((SelectDesktop.Extensions.ExtendedSpinEdit)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}
