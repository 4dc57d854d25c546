/*
 * Stores an extended link id, a sheet name and a TablesSheet as plain read/write properties with
 * no validation, so null or empty values are kept as given.
 */
namespace braroMex.IXVIVEL.Classes
{
	public class ExtendedLinkSource
	{
		private string extendedLinkId;

		private string sheetName;

		private TablesSheet sheetDetails;

		public string ExtendedLinkID
		{
			get
			{
				return extendedLinkId;
			}
			set
			{
				extendedLinkId = value;
			}
		}

		public string SheetName
		{
			get
			{
				return sheetName;
			}
			set
			{
				sheetName = value;
			}
		}

		public TablesSheet SheetDetails
		{
			get
			{
				return sheetDetails;
			}
			set
			{
				sheetDetails = value;
			}
		}
	}
}
