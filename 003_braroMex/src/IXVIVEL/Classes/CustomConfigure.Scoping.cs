namespace braroMex.IXVIVEL.Classes
{
    /// <summary>
    /// The extended link (ELR part) whose presentation lists the filing-information elements the questions answer
    /// </summary>
    public partial class Scoping
    {
        /// <summary>
        /// Both attributes stay null when they are absent from the XML, so readers must allow for a
        /// missing ELR or enum item.
        /// </summary>
        private string eLRField;

        private string enumItemNameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ELR
        {
            get
            {
                return this.eLRField;
            }
            set
            {
                this.eLRField = value;
            }
        }

        /// <summary>
        /// The first item of a list answer that stands for no answer chosen
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EnumItemName
        {
            get
            {
                return this.enumItemNameField;
            }
            set
            {
                this.enumItemNameField = value;
            }
        }
    }
}
