/*
 * Holds the shared constant sets of the core. These are string keys for settings folders,
 * placeholder tokens, mandatory options and table formats, plus integer enums for colors, font
 * sizes, load state and taxonomy tabs. None of these types has logic, so callers only compare
 * against these exact values. Changing a text or number changes what existing callers and stored
 * data match. The string fields are const and are compiled into the calling code, so any assembly
 * that uses them must be rebuilt after an edit.
 */
using System;
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Members are listed alphabetically, but their integer values are set explicitly and are not
    /// in sequence. Code that stores or casts these values depends on the numbers, not on member
    /// order: for example Black is 1 and White is 2, though they sit far apart in the list.
    /// </summary>
    public enum ExcelColor2003
    {
        Aqua = 42,
        Black = 1,
        Blue = 5,
        BlueGray = 47,
        BrightGreen = 4,
        Brown = 53,
        Cream = 19,
        DarkBlue = 11,
        DarkGreen = 51,
        DarkPurple = 21,
        DarkRed = 9,
        DarkTeal = 49,
        DarkYellow = 12,
        Gold = 44,
        Gray25 = 15,
        Gray40 = 48,
        Gray50 = 16,
        Gray80 = 56,
        Green = 10,
        Indigo = 55,
        Lavender = 39,
        LightBlue = 41,
        LightGreen = 35,
        LightLavender = 24,
        LightOrange = 45,
        LightTurquoise = 20,
        LightYellow = 36,
        Lime = 43,
        NavyBlue = 23,
        OliveGreen = 52,
        Orange = 46,
        PaleBlue = 37,
        Pink = 7,
        Plum = 18,
        PowderBlue = 17,
        Red = 3,
        Rose = 38,
        Salmon = 22,
        SeaGreen = 50,
        SkyBlue = 33,
        Tan = 40,
        Teal = 14,
        Turquoise = 8,
        Violet = 13,
        White = 2,
        Yellow = 6
    }
}

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Key names for the settings folder entries; PresRoleTyp is the one whose stored text,
    /// PresentationRoleType, differs from its member name.
    /// </summary>
    public static class FolderSettingKeys
    {
        public const string Menu = "Menu";
        public const string RightClickMenu = "RightClickMenu";
        public const string Layout = "Layout";
        public const string Download = "Download";
        public const string Taxonomy = "Taxonomy";
        public const string AppConf = "AppConf";
        public const string ProjectConfig = "ProjectConfig";
        public const string Units= "Units";
        public const string Scale = "Scale";
        public const string SpecialChars = "SpecialChars";
        public const string NewSpecialChars = "NewSpecialChars";
        public const string PresRoleTyp = "PresentationRoleType";
        public const string GroupSheet = "GroupSheet";
        public const string Groups = "Groups";
        public const string PrefixNamespace = "PrefixNamespace";
        public const string DropDownList = "DropDownList";
        public const string Tablexml = "Tablexml";
        public const string DefaultSheets = "DefaultSheets";
    }

}
namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Each member's integer is one less than the number in its name, so Three is 2, and NA takes
    /// 7, right after Seven.
    /// </summary>
    public enum FontSize
    {
        One = 0,
        Two = 1,
        Three = 2,
        Four = 3,
        Five = 4,
        Six = 5,
        Seven = 6,
        NA = 7
    }
}
namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Internal string choices for how strictly a layout requires values; callers compare against
    /// these exact texts.
    /// </summary>
    static class LayoutMandatoryOptions
    {
        public const string NotMandatory = "NotMandatory";
        public const string AtleastOneValueInTheLayout = "AtleastOneValueInTheLayout";
        public const string AllValues = "AllValues";
    }
}
namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Each token is wrapped in '#' characters. The Global tokens pair with plain ones, such as
    /// GlobalUnit with Unit and GlobalScale with Scale.
    /// </summary>
    static class PlaceholderIdentifier
    {        
        public const string LayoutSCSR = "#LAYOUTSCSR#";
        public const string LayoutECSR = "#LAYOUTECSR#";
        public const string LayoutSCER = "#LAYOUTSCER#";
        public const string LayoutECER = "#LAYOUTECER#";
        public const string Table = "#TABLE#";
        public const string GlobalStartDate = "#GLSTDT#";
        public const string GlobalEndDate = "#GLENDT#";
        public const string GlobalScale = "#GLSCL#";
        public const string GlobalUnit = "#GLUN#";
        public const string GlobalDomain = "#GLDOM#";
        public const string StartDate = "#STDT#";
        public const string EndDate = "#ENDT#";
        public const string Scale = "#SCL#";
        public const string Unit = "#UN#";
        public const string ExtDomain = "#EXTDOM#";
        public const string DynDomain = "#DYNDOM#";
        public const string Domain = "#DOM#";
        public const string Primary = "#PRIM#";
        public const string Serial = "#SERIAL#";
        public const string PrmUserLabel = "#PRMUSRLBL#";
        public const string DomUserLabel = "#DIMUSRLBL#";
        public const string Tuple = "#TUPLE#";
        public const string StartEndDate = "#STDTENDTDATE#";
        public const string UnitScale = "#UNITSCALE#";
    }
}
namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Members take the default values 0 to 4 in listed order, so Uninitialized is 0 and Complete
    /// is 4.
    /// </summary>
    public enum ReadyState
    {
        Uninitialized,
        Loading,
        Loaded,
        Interactive,
        Complete
    }

}

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Sheet-level counterpart of LayoutMandatoryOptions, with two choices.
    /// </summary>
    static class SheetMandatoryOptions
    {
        public const string NotMandatory = "NotMandatory";
        public const string AtleastOneValueInAnyLayout = "AtleastOneValueInAnyLayout";
    }
}
namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Table cell format names, compared as exact strings.
    /// </summary>
    public static class TableFormatType
    {
        public const string Abstract = "Abstract";
        public const string List = "List";
        public const string String = "String";
        public const string Date = "Date";
        public const string Decimal = "Decimal";
        public const string Percentage = "Percentage";
    }
}
namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Internal enum with default values 0 to 4, ElementTab first and DefinitionTab last.
    /// </summary>
    internal enum TaxonomyTabType
    {
        ElementTab,
        LabelTab,
        PresentationTab,
        CalculationTab,
        DefinitionTab
    }

}
