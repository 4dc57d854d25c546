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
				string result = extendedLinkId;
				return result;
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
				string result = sheetName;
				return result;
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
				TablesSheet result = sheetDetails;
				return result;
			}
			set
			{
				sheetDetails = value;
			}
		}
	}
}
