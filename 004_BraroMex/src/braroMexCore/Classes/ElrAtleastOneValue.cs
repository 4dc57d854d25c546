/*
 * Gathers the settings of one ELR_Part check: five strings, a string list and two flags, each a
 * private field behind an unchecked get/set pair. The generic collections namespace is imported
 * only for CheckElementsExist.
 */
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    public class ElrAtleastOneValue
    {
        string elrPart;

        public string ELR_Part
        {
            get { return elrPart; }
            set { elrPart = value; }
        }
        string dateMatch;

        public string DateMatch
        {
            get { return dateMatch; }
            set { dateMatch = value; }
        }
        string notCompType;

        public string NotCompType
        {
            get { return notCompType; }
            set { notCompType = value; }
        }
        /// <summary>
        /// This is a single string, unlike the list below, and nothing here splits or parses it.
        /// </summary>
        string excludeElements;

        public string ExcludeElements
        {
            get { return excludeElements; }
            set { excludeElements = value; }
        }
        string nonDimensionalContextMatchID;

        public string NonDimensionalContextMatchID
        {
            get { return nonDimensionalContextMatchID; }
            set { nonDimensionalContextMatchID = value; }
        }

        /// <summary>
        /// Starts null, not empty, so a caller must assign a list before adding to it; the setter
        /// keeps the caller's list instance, so later changes to that list show through.
        /// </summary>
        List<string> checkElementsExist;

        public List<string> CheckElementsExist
        {
            get { return checkElementsExist; }
            set { checkElementsExist = value; }
        }
        bool isSameDimensionCheck;

        public bool IsSameDimensionCheck
        {
            get { return isSameDimensionCheck; }
            set { isSameDimensionCheck = value; }
        }
        bool toSkipZeroContext;

        public bool ToSkipZeroContext
        {
            get { return toSkipZeroContext; }
            set { toSkipZeroContext = value; }
        }
    }
}
