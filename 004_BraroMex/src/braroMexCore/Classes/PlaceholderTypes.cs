namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The placeholder identifiers under the names the 004 code uses; the values are those of PlaceholderIdentifier (GlobalEnum.cs).
    /// The "GeneratedLabel" placeholders are the layout-wide (global, GL) ones.
    /// </summary>
    static class PlaceholderTypes
    {
        /// <summary>
        /// These constants alias PlaceholderIdentifier, so either name compares equal. They must
        /// stay const because Placeholder uses them as switch case labels.
        /// </summary>
        public const string TablePlaceholder = PlaceholderIdentifier.Table;
        public const string GeneratedLabelStartDate = PlaceholderIdentifier.GlobalStartDate;
        public const string GeneratedLabelEndDate = PlaceholderIdentifier.GlobalEndDate;
        public const string GeneratedLabelScale = PlaceholderIdentifier.GlobalScale;
        public const string GeneratedLabelUnit = PlaceholderIdentifier.GlobalUnit;
        public const string GeneratedLabelDomain = PlaceholderIdentifier.GlobalDomain;
        public const string StartDatePlaceholder = PlaceholderIdentifier.StartDate;
        public const string EndDatePlaceholder = PlaceholderIdentifier.EndDate;
        public const string Scale = PlaceholderIdentifier.Scale;
        public const string UnitPlaceholder = PlaceholderIdentifier.Unit;
        public const string ExtensibleDomainPlaceholder = PlaceholderIdentifier.ExtDomain;
        public const string DynamicDomainPlaceholder = PlaceholderIdentifier.DynDomain;
        public const string DomainPlaceholder = PlaceholderIdentifier.Domain;
        public const string PrimaryItem = PlaceholderIdentifier.Primary;
        public const string SerialNoPlaceHolder = PlaceholderIdentifier.Serial;
        public const string PrimaryItemLabel = PlaceholderIdentifier.PrmUserLabel;
        public const string DimensionLabelPlaceholder = PlaceholderIdentifier.DomUserLabel;
        public const string TuplePlaceholder = PlaceholderIdentifier.Tuple;
        /// <summary>The group header row of a consolidated (group/company) layout (GroupCompanyEditor.AddGroupHeader)</summary>
        public const string GroupHead = "#GRPHEAD#";
    }

    /// <summary>
    /// The placeholder identifiers under the names the 003 template generation uses (Placeholder.S_*)
    /// </summary>
    public partial class Placeholder
    {
        /// <summary>
        /// These names share values with PlaceholderTypes. A single switch may list each value only
        /// once, so two names for the same identifier cannot both be case labels there.
        /// </summary>
        public const string S_Primary = PlaceholderIdentifier.Primary;
        public const string S_Domain = PlaceholderIdentifier.Domain;
        public const string S_StartDate = PlaceholderIdentifier.StartDate;
        public const string S_EndDate = PlaceholderIdentifier.EndDate;
        public const string S_StartEndDate = PlaceholderIdentifier.StartEndDate;
        public const string S_UnitScale = PlaceholderIdentifier.UnitScale;
    }
}
