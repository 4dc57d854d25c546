/*
 * Defines two data holders: ExtendedLinkSource pairs an extended link ID and a sheet name with a
 * TablesSheet through plain get/set properties, and PeriodDetails has no members.
 */
namespace braroMex.IXVIVEL.Classes
{
    public class ExtendedLinkSource
    {
        private string _extendedLinkID;
        private string _sheetName;
        private TablesSheet _sheetDetails;

        public string ExtendedLinkID { get => _extendedLinkID; set => _extendedLinkID = value; }
        public string SheetName { get => _sheetName; set => _sheetName = value; }
        public TablesSheet SheetDetails { get => _sheetDetails; set => _sheetDetails = value; }
    }

    public class PeriodDetails
    {
    }
}
