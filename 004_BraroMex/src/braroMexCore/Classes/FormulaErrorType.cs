/*
 * Pairs a formula id with an error type, keeping both as plain strings that callers set and read
 * directly.
 */
namespace braroMex.braroMexCore.Classes {
    using System.Xml.Serialization;

    public class FormulaErrorType
    {

        private string formulaIdField;
        private string errorTypeField;
        /// <summary>
        /// The setter stores the value as given, with no checks, so a null or empty id is accepted.
        /// </summary>
        public string FormulaId
        {
            get
            {
                return this.formulaIdField;
            }
            set
            {
                this.formulaIdField = value;
            }
        }

        public string ErrorType
        {
            get
            {
                return this.errorTypeField;
            }
            set
            {
                this.errorTypeField = value;
            }
        }
    }
}
