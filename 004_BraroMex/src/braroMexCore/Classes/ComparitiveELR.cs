/*
 * Stores the options of one comparison as five strings and two flags, each exposed through a
 * get/set pair that adds no logic, so a caller can set them in any order and combination.
 */
namespace braroMex.braroMexCore.Classes
{
    public class ComparitiveELR
    {
        string elrPart;

        public string ELR_Part
        {
            get { return elrPart; }
            set { elrPart = value; }
        }
        string compType;

        public string CompType
        {
            get { return compType; }
            set { compType = value; }
        }
        /// <summary>
        /// This is independent of CompType, and nothing here stops both being set to the same
        /// value.
        /// </summary>
        string notCompType;

        public string NotCompType
        {
            get { return notCompType; }
            set { notCompType = value; }
        }
        string typeofMatch;

        public string TypeofMatch
        {
            get { return typeofMatch; }
            set { typeofMatch = value; }
        }
        string matchPara;

        public string MatchPara
        {
            get { return matchPara; }
            set { matchPara = value; }
        }
        /// <summary>
        /// Both flags stay false until assigned.
        /// </summary>
        bool isignoreDim;

        public bool IsignoreDim
        {
            get { return isignoreDim; }
            set { isignoreDim = value; }
        }
        bool allDates;

        public bool AllDates
        {
            get { return allDates; }
            set { allDates = value; }
        }
    }
}
