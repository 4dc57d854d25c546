using System.Text.RegularExpressions;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// What the filing portal answered to an uploaded file's validation: its text as received, and the address of the
    /// review copy (the financial statements as the portal renders them) that the answer names, if any
    /// </summary>
    public class ReturnValidationResult
    {
        #region Properties

        public string ResultText { get; set; }

        public string ReviewCopyUrl { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the portal's answer: the review copy is the first http(s) address in it
        /// </summary>
        public static ReturnValidationResult Read(string answer)
        {
            ReturnValidationResult result = new ReturnValidationResult();
            // A null answer becomes empty text, so ResultText is never null.
            result.ResultText = answer ?? string.Empty;
            Match url = Regex.Match(result.ResultText, @"https?://[^\s""'<>]+");
            result.ReviewCopyUrl = url.Success ? url.Value : null;
            return result;
        }

        #endregion
    }
}
