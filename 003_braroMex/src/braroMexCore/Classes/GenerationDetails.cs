/*
 * Holds the prefix, namespace, scheme and schema file name used for generation. The constructor
 * loads them from the stored "PrefixNamespace" XML via CommonData and fills gaps with defaults
 * built from the prefix and a date. WriteGenerationDetails saves the current values back under the
 * same key.
 */
namespace braroMex.braroMexCore.Classes
{
	using System;
	using System.Linq;
	using System.Security;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml.Linq;

	internal class GenerationDetails
	{
		private String _identifier;

		public String Prefix { get; set; }
		public String Namespace { get; set; }
		public String Scheme { get; set; }
		public String SchemaFileName { get; set; }


		public String Identifier
		{
			get
			{
				return this._identifier;
			}
			set
			{
				// Keeps only ASCII letters, digits and hyphen (45), so "a_b c-1" is stored as
				// "abc-1".
				StringBuilder builder = new StringBuilder();

				for (Int32 i = 0; i < value.Length; i++)
				{
					int ch = value[i];
					if ((65 <= ch && ch <= 90) || (97 <= ch && ch <= 122) || (48 <= ch && ch <= 57) || ch == 45)
					{
						builder.Append(value[i]);
					}
				}

				this._identifier = builder.ToString();
			}
		}

		// Constructor
		public GenerationDetails()
		{
			// Getting Prefix, Namespace, Scheme and Schema Name Details
			XDocument doc = CommonData.GetXml("PrefixNamespace");
			if (doc != null)
			{
				// Each of the four keys must exist, because First throws when no element matches.
				this.Prefix = doc.Root.Elements("add").First(p => p.Attribute("key").Value == "Prefix").Attribute("value").Value;
				this.Namespace = doc.Root.Elements("add").First(p => p.Attribute("key").Value == "Namespace").Attribute("value").Value;
				this.Scheme = doc.Root.Elements("add").First(p => p.Attribute("key").Value == "Scheme").Attribute("value").Value;
				this.SchemaFileName = doc.Root.Elements("add").First(p => p.Attribute("key").Value == "SchemaFileName").Attribute("value").Value;
			}

			// Setting Prefix, Namespace, Scheme and Schema Name Values to Defaults (if Null or Blank)
			if (this.Prefix == null) this.Prefix = "cmp";
			if (this.Namespace == null || this.Namespace == "") this.Namespace = "http://www." + this.Prefix + ".com/" + this.Prefix + "-" + DateTime.Now.ToString("yyyy-MM-dd");
			if (this.Scheme == null || this.Scheme == "") this.Scheme = "http://www.sca.gov.ae/";
			if (this.SchemaFileName == null || this.SchemaFileName == "")
			{
				// DateTime.MinValue is read as "no end date", so today's date is used instead.
				var value = GetPlaceholderValue.GlobalCurrentEndDate();
				if (value == DateTime.MinValue)
					this.SchemaFileName = this.Prefix + "_" + DateTime.Now.ToString("yyyy-MM-dd") + ".xsd";
				else
					this.SchemaFileName = this.Prefix + "_" + value.ToString("yyyy-MM-dd") + ".xsd";
			}
		}

		// Method to write Prefix, Namespace, Scheme and SchemaFileName to XML file (through CommonData)
		public void WriteGenerationDetails()
		{
			// Escape turns quotes and other XML special characters into entities, so values stay
			// valid inside the single-quoted attributes.
			String declareString = "<PrefixNamespace><add key='Prefix' value='" + SecurityElement.Escape(this.Prefix) + "' /><add key='Namespace' value='" + SecurityElement.Escape(this.Namespace) + "' /><add key='Scheme' value='" + SecurityElement.Escape(this.Scheme) + "' /><add key='SchemaFileName' value='" + SecurityElement.Escape(this.SchemaFileName) + "' /></PrefixNamespace>";
			XDocument doc = XDocument.Parse(declareString);
			// The data is stored under the key the constructor reads, so a later instance loads
			// these values.
			CommonData.SetXml("PrefixNamespace", doc);
		}
	}
}
