namespace braroMex.IXVIVEL.Classes
{
    /// <summary>
    /// The extended link (ELR part) whose presentation lists the filing-information elements the questions answer
    /// </summary>
    public partial class Scoping
    {
        private string eLRField;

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
    }
}
