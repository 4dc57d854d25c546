// Stand-in for TX Text Control's enumerations (TXTextControl namespace) that the add-in's editor screen uses:
// document formats for Load/Save, table row/column insertion, view mode, ruler alignment and measuring unit.
namespace TXTextControl
{
    /// <summary>Formats of TextControl.Load/Save with a file.</summary>
    public enum StreamType
    {
        PlainText = 1,
        RichTextFormat = 2,
        HTMLFormat = 4,
        MSWord = 8,
        WordprocessingML = 16
    }

    /// <summary>Formats of TextControl.Load/Save with a string.</summary>
    public enum StringStreamType
    {
        PlainText = 1,
        RichTextFormat = 2,
        HTMLFormat = 4
    }

    /// <summary>Where table rows and columns are inserted, relative to the one at the input position.</summary>
    public enum TableAddPosition
    {
        Before = 0,
        After = 1
    }

    /// <summary>How the text is shown: on a plain area or as a page on a grey background.</summary>
    public enum ViewMode
    {
        Normal = 0,
        PageView = 1,
        SimpleControl = 2
    }

    /// <summary>Which side of the text a RulerBar measures.</summary>
    public enum RulerBarAlignment
    {
        Top = 0,
        Left = 1
    }

    /// <summary>The unit the dialog boxes show indents and distances in.</summary>
    public enum MeasuringUnit
    {
        Twips = 0,
        Inch = 1,
        Centimeter = 2,
        Millimeter = 3,
        Point = 4
    }
}
