namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The placeholders the imported user labels and serial notes go to: the line items (HasUserLbl), their user-label text
    /// (HasUserLbl2), the members' user-label text (HasUserLbl3) and the serial-to-note text (HasUserLbl4)
    /// </summary>
    public partial class Placeholder
    {
        /// <summary>
        /// Each flag compares PlaceholderId with a single identifier, so at most one of the four
        /// flags is true for a given placeholder.
        /// </summary>
        public bool HasUserLbl
        {
            get { return PlaceholderId == PlaceholderIdentifier.Primary; }
        }

        public bool HasUserLbl2
        {
            get { return PlaceholderId == PlaceholderIdentifier.PrmUserLabel; }
        }

        public bool HasUserLbl3
        {
            get { return PlaceholderId == PlaceholderIdentifier.DomUserLabel; }
        }

        public bool HasUserLbl4
        {
            get { return PlaceholderId == PlaceholderIdentifier.Serial; }
        }
    }
}
