/*
 * Code-behind for a WPF window whose layout lives entirely in its XAML.
 */
using System.Drawing.Printing;
using System.Windows;

namespace windows_cockpit;

public partial class MarkWindow : Window
{
    /// <summary>
    /// InitializeComponent builds the XAML-declared controls before the window is shown.
    /// </summary>
    public MarkWindow() => InitializeComponent();
}
