using System.Collections.Generic;

namespace braroMex
{
    /// <summary>
    /// The ribbons of the add-in (Globals.Ribbons): it has none; its menu is the "Worksheet Menu Bar" command bar.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "9.0.0.0")]
    internal sealed partial class ThisRibbonCollection : System.Collections.ObjectModel.ReadOnlyCollection<object>
    {
        /// <summary>
        /// Wraps a new empty list, so the collection always has no items.
        /// </summary>
        internal ThisRibbonCollection() :
                base(new List<object>())
        {
        }
    }
}
