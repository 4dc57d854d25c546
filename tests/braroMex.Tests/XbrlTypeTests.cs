/*
 * Unit tests check how XbrlType treats type names written as a namespace URI, a colon, then a
 * local name: which types are known, which count as numeric or text, and how they become prefixed
 * names. The last test builds schema element markup for new extension elements. The prefix and
 * schema tests first clear TaxonomyManaging._DTS, so their results come from the standard prefixes
 * rather than a loaded taxonomy.
 */
using braroMex.braroMexCore.Classes;
using TaxonomyLoader;
using Xunit;

namespace braroMex.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which matters because these tests write
    /// the static TaxonomyManaging._DTS.
    /// </summary>
    [Collection("AddIn")]
    public class XbrlTypeTests
    {
        /// <summary>
        /// Ends with a colon, so appending a local name gives the full type string the XbrlType
        /// methods take.
        /// </summary>
        private const string Xbrli = "http://www.xbrl.org/2003/instance:";

        [Theory]
        [InlineData(Xbrli + "monetaryItemType", true)]
        [InlineData(Xbrli + "stringItemType", true)]
        [InlineData("http://www.w3.org/2001/XMLSchema:date", true)]
        [InlineData("http://www.xbrl.org/dtr/type/numeric:percentItemType", true)]
        [InlineData("http://example.com/taxonomy:ratingItemType", false)]
        [InlineData("stringItemType", false)]
        public void OnlyXbrlXmlSchemaAndRegistryTypesAreKnown(string type, bool known)
        {
            // A bare local name with no namespace is not known, and neither is a type from a
            // namespace outside XBRL, XML Schema and the type registry.
            Assert.Equal(known, XbrlType.IsKnownXbrlType(type));
        }

        [Theory]
        [InlineData(Xbrli + "monetaryItemType", true, false)]
        [InlineData(Xbrli + "sharesItemType", true, false)]
        [InlineData("http://www.xbrl.org/dtr/type/numeric:perShareItemType", true, false)]
        [InlineData(Xbrli + "stringItemType", false, true)]
        [InlineData("http://www.xbrl.org/dtr/type/non-numeric:textBlockItemType", false, true)]
        [InlineData(Xbrli + "dateItemType", false, false)]
        [InlineData(Xbrli + "booleanItemType", false, false)]
        public void ATypeIsANumberATextOrNeither(string type, bool numeric, bool text)
        {
            // Date and boolean types are neither numeric nor text, so both checks return false for
            // them.
            Assert.Equal(numeric, XbrlType.IsNumericType(type));
            Assert.Equal(text, XbrlType.IsStringType(type));
        }

        [Fact]
        public void WithoutATaxonomyTheStandardPrefixesAreUsed()
        {
            TaxonomyManaging._DTS = null;
            Assert.Equal("xbrli:monetaryItemType", XbrlType.GetPrefixType(Xbrli + "monetaryItemType"));
            Assert.Equal("xsd:string", XbrlType.GetPrefixType("http://www.w3.org/2001/XMLSchema:string"));
            // Substitution groups map the same way, with the xbrldt namespace becoming the xbrldt
            // prefix.
            Assert.Equal("xbrldt:hypercubeItem", SubstitutionGroupType.GetPrefixItem("http://xbrl.org/2005/xbrldt:hypercubeItem"));
        }

        [Fact]
        public void AnExtensionElementIsWrittenAsASchemaElement()
        {
            TaxonomyManaging._DTS = null;
            NewElement revenue = new NewElement
            {
                ElName = "OtherRevenue",
                ElType = "PrimaryElement",
                DataType = Xbrli + "monetaryItemType",
                PeriodType = "duration",
                BalanceType = "credit"
            };
            NewElement axis = new NewElement { ElName = "SegmentsAxis", ElType = "DimensionElement", DataType = Xbrli + "stringItemType" };

            // The "ext" argument prefixes each id, so OtherRevenue gets ext_OtherRevenue.
            string schema = NewElement.GetElementString(new System.Collections.Generic.List<NewElement> { revenue, axis }, "ext");

            Assert.Contains("<xsd:element name=\"OtherRevenue\" id=\"ext_OtherRevenue\" type=\"xbrli:monetaryItemType\" substitutionGroup=\"xbrli:item\" " +
                "abstract=\"false\" nillable=\"true\" xbrli:periodType=\"duration\" xbrli:balance=\"credit\" />", schema);
            // A DimensionElement gets substitution group xbrldt:dimensionItem and abstract true.
            // With no period type set, it is still written as duration, and with no balance set,
            // no balance attribute appears.
            Assert.Contains("<xsd:element name=\"SegmentsAxis\" id=\"ext_SegmentsAxis\" type=\"xbrli:stringItemType\" substitutionGroup=\"xbrldt:dimensionItem\" " +
                "abstract=\"true\" nillable=\"true\" xbrli:periodType=\"duration\" />", schema);
        }
    }
}
