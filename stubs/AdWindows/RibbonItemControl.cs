// Stand-in for the host's AdWindows assembly (the ribbon controls of 3ds Max), so that the panel
// builds and runs outside the host. It holds only what the panel calls.
using System.Windows.Controls;

namespace Autodesk.Windows
{
    /// <summary>
    /// How a ribbon item takes the room of its cell.
    /// </summary>
    public enum RibbonItemResizeStyles
    {
        FillSpace
    }

    /// <summary>
    /// Shows a ribbon item, such as a spinner, as the content of a WPF element.
    /// </summary>
    public class RibbonItemControl : ContentControl
    {
    }
}
