/*
 * Drives the scoping answers through the ActionScopingQuestion singleton against sheets made by
 * StandInWorkbook, plus one start-date lookup and one extended-link filtering call. Each test sets
 * static state on DataStructure or CommonData, and the tests read it back, so the class sits in
 * the "AddIn" xUnit collection, which keeps these tests from running in parallel with each other
 * in that collection.
 */
using System;
using System.Collections.Generic;
using braroMex.braroMexCore.Classes;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.Utility;
using Xunit;

namespace braroMex.Tests
{
    /// <summary>
    /// The scoping (filing information) answers are kept in the workbook and give the start-up its period and taxonomy
    /// </summary>
    [Collection("AddIn")]
    public class ScopingAnswersTests
    {
        [Fact]
        public void SavedAnswersAreReadBackAndSelectTheTaxonomy()
        {
            StandInWorkbook.Get();
            StandInWorkbook.NewSheet("Scoping1");
            // Both taxonomies share the name "SFRS" and differ in year, and only the newer one is
            // flagged IsLatest.
            TaxonomyName older = new TaxonomyName { name = "SFRS", year = "2016", TaxonomyTableXMLPath = new TaxonomyTableXMLPath { TaxonomyPath = "old.xsd" } };
            TaxonomyName newer = new TaxonomyName { name = "SFRS", year = "2018", IsLatest = true, TaxonomyTableXMLPath = new TaxonomyTableXMLPath { TaxonomyPath = "new.xsd" } };
            DataStructure.CustomConfigureAppObject = new CustomConfigureApp
            {
                Scoping = new Scoping { SheetName = "Scoping1", SavedCell = "B2" },
                MappingTaxonomy = new MappingTaxonomy { TaxonomyNames = new List<TaxonomyName> { older, newer } }
            };
            List<Question> answers = new List<Question>
            {
                new Question { ElementID = "sg-dei_UniqueEntityNumber", TextValue = "201912345a" },
                new Question { ElementID = "sg-dei_CurrentPeriodStartDate", TextValue = "01/01/2023" },
                new Question { ElementID = "sg-dei_LevelOfRoundingUsedInFinancialStatements", TextValue = "Thousands", DefaultValue = "3" },
                new Question { ElementID = "sg-dei_TaxonomyVersion", TextValue = "SFRS 2016" },
                new Question { ElementID = "sg-dei_WhetherCompanyIsPreparingFinancialStatementsForFirstTimeSinceIncorporation", TextValue = "No" }
            };

            ActionScopingQuestion scoping = ActionScopingQuestion.GetInstance();
            // Saving must come before the taxonomy is selected from the object, because the
            // asserts then read values from the saved answers.
            scoping.SaveScopingToSheet(answers);
            scoping.SetTaxonomySelectedFromObject();

            Assert.True(scoping.IsScopingSavedDataExist());
            Assert.Equal("201912345a", scoping.CompanyRegisterationNo);
            // The answer was typed as "201912345a", so the global copy is expected upper-cased to
            // "201912345A", while the scoping property keeps the text as typed.
            Assert.Equal("201912345A", DataStructure.CompanyRegistrationNo);
            Assert.Equal("01/01/2023", scoping.CurrentStartDate);
            Assert.Equal("Thousands", scoping.LevelOfRoundingText);
            // The rounding value comes from the question's DefaultValue "3", and the text comes
            // from TextValue.
            Assert.Equal("3", scoping.LevelOfRoundingValue);
            Assert.False(scoping.IsFirstYearIncorporation);
            // The answer "SFRS 2016" is expected to pick the older entry's path, not the one
            // flagged IsLatest.
            Assert.Equal("old.xsd", DataStructure.TaxonomyTableXMLPathObject.TaxonomyPath);
        }

        [Fact]
        public void AStartDateCellHoldingADateGivesThatDate()
        {
            // Value2 stores a real DateTime in the cell, so the lookup has to handle a date and
            // not a text value.
            StandInWorkbook.NewSheet("Dates1").get_Range("B2").Value2 = new DateTime(2023, 12, 31);
            ApplicationConfig appConfig = CommonData._APPCONFIG;
            // The config holds a "sheet!cell" reference instead of a date.
            CommonData._APPCONFIG = new ApplicationConfig { CurrentStartDate = "Dates1!B2" };
            try
            {
                Assert.Equal(new DateTime(2023, 12, 31), GetPlaceholderValue.GlobalCurrentStartDate());
            }
            finally
            {
                // The config is restored here so later tests still see the original static config.
                CommonData._APPCONFIG = appConfig;
            }
        }

        [Fact]
        public void ABalanceSheetItemWithoutItsTypeRemovesNoStatement()
        {
            const string classified = "http://example.com/tiny/role/BalanceSheet", liquidity = "http://example.com/tiny/role/LiquidityBalanceSheet";
            TaxonomyTableXMLPath links = new TaxonomyTableXMLPath
            {
                Version = "SFRS 2024",
                AllExtendedLink = new List<Item> { new Item { value = classified }, new Item { value = liquidity } },
                BalancesheetItem = { new BalancesheetItem { value = liquidity }, new BalancesheetItem { typeOfFinancialStatement = "1", value = classified } }
            };
            DataStructure.CustomConfigureAppObject = new CustomConfigureApp
            {
                MappingTaxonomy = new MappingTaxonomy { TaxonomyNames = new List<TaxonomyName> { new TaxonomyName { name = "SFRS", TaxonomyTableXMLPath = links } } }
            };
            List<string> sheetsToRemove = new List<string>();

            // Statement type "1" is passed with the version and name that match the configured
            // taxonomy, and every other argument is null.
            ActionScopingQuestion.SetMinimumExtendedLinksListCommon(null, null, null, null, "1", null, ref sheetsToRemove, "SFRS 2024", "SFRS");

            Assert.DoesNotContain(classified, sheetsToRemove);
        }
    }
}
