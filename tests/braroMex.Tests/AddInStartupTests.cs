/*
 * Checks the add-in's start against its workbook template by running the start inside a separate
 * application domain configured with braroMex.dll.config, then asserting on what it left behind.
 * Inputs go into that domain with SetData, a static callback runs there, and the callback reports
 * back through SetData. The values it reports are strings, string arrays, numbers or a dictionary.
 * StartAndShutDown opens Excel, saves default scoping answers, and starts every StartupObject host
 * item in Index order across three passes. It then records settings, taxonomy roles, menu commands
 * and actions-pane controls, and shuts the items down again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using braroMex.braroMexCore.Classes;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.Utility;
using TaxonomyLoader;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.Tests
{
    /// <summary>
    /// The add-in's start on its workbook template, run as the Excel host runs it: the customization in an application domain
    /// of its own whose configuration is braroMex.dll.config, the [StartupObject] host items created in Index order, then
    /// Initialize on each, InitializeDataBindings on each, FinishInitialization on each (ThisWorkbook's Startup).
    /// The workbook holds scoping answers (the questions' default answers, kept as the scoping screen keeps them), so the
    /// start asks nothing.
    /// </summary>
    [Collection("AddIn")]
    public class AddInStartupTests
    {
        /// <summary>
        /// File name of the template, looked up in the test assembly's folder.
        /// </summary>
        private const string Template = "MiriNia Preparation Tool.xltx";

        [Fact]
        public void StartupReadsTheSettingsLoadsTheTaxonomyAndBuildsTheMenu()
        {
            // CodeBase is a file URI of the assembly's original location even when the runner
            // shadow-copies it; LocalPath turns it into a path, so the template, Conf and Taxonomy
            // folders are found beside it.
            string folder = Path.GetDirectoryName(new Uri(typeof(ThisWorkbook).Assembly.CodeBase).LocalPath);
            // The add-in reads its settings from this config file, so the new domain must use it
            // rather than the test runner's.
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = folder, ConfigurationFile = Path.Combine(folder, "braroMex.dll.config") };
            AppDomain domain = AppDomain.CreateDomain("braroMex", null, setup);
            // Loaded in the test's own domain so the menu title can be passed in and the expected
            // commands built below.
            XDocument menuXml = XDocument.Load(Path.Combine(folder, "Conf", "MenuItems.xml"));
            try
            {
                domain.SetData("folder", folder);
                domain.SetData("menu", menuXml.Root.Attribute("Title").Value);
                // DoCallBack takes a static method; only the data slots carry values between the
                // two domains.
                domain.DoCallBack(StartAndShutDown);

                Assert.Equal("MiriNia", domain.GetData("PackageName"));
                Assert.Equal("Package", domain.GetData("ProjectMode"));
                Assert.Equal("en-GB", domain.GetData("Culture"));
                Assert.Equal("1.0.0.0", domain.GetData("AppVersion"));
                Assert.Equal("01/01/2024", domain.GetData("CurrentStartDate"));

                // GetFullPath normalises the stored entry path before the comparison.
                Assert.Equal(Path.Combine(folder, "Taxonomy", "tiny.xsd"), Path.GetFullPath((string)domain.GetData("EntryPath")));
                Assert.Equal(new[] { "http://example.com/tiny/role/BalanceSheet", "http://example.com/tiny/role/Branches", "http://example.com/tiny/role/Directors",
                    "http://example.com/tiny/role/FilingInformation", "http://example.com/tiny/role/LiquidityBalanceSheet",
                    "http://example.com/tiny/role/Policies", "http://example.com/tiny/role/Revenue" },
                    (string[])domain.GetData("Roles"));

                // Expected commands in MenuCommands' format: a Main without Items gives
                // "Label=Key", otherwise each Item gives "MainLabel/ItemLabel=Key". For example,
                // Main "Tools" with Item "Export" and Key "EXP" gives "Tools/Export=EXP".
                List<string> expected = new List<string>();
                foreach (XElement main in menuXml.Root.Elements("Main"))
                {
                    if (!main.Elements("Item").Any())
                        expected.Add(main.Attribute("Label").Value + "=" + main.Attribute("Key").Value);
                    else
                        expected.AddRange(main.Elements("Item").Select(i => main.Attribute("Label").Value + "/" + i.Attribute("Label").Value + "=" + i.Attribute("Key").Value));
                }
                Assert.Equal(expected.ToArray(), (string[])domain.GetData("MenuItems"));
                Assert.Contains("SelectSheetCntrl", (string[])domain.GetData("ActionsPane"));

                // Shutdown must remove the add-in's menu from the menu bar.
                Assert.Equal(0, domain.GetData("MenusAfterShutdown"));
            }
            finally
            {
                // Unloading drops the domain's assemblies and static state, so a later test starts
                // from nothing.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// Runs in the add-in's domain: opens the template with saved answers, starts the host items, notes what the start
        /// did, then shuts them down
        /// </summary>
        private static void StartAndShutDown()
        {
            AppDomain current = AppDomain.CurrentDomain;
            string folder = (string)current.GetData("folder");
            string menuTitle = (string)current.GetData("menu");
            // The start may change the thread cultures, so both are saved here and restored in
            // finally; Culture is recorded before that restore.
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Excel.Application app = new Excel.ApplicationClass();
                // Workbooks.Add with a template path creates a new workbook based on that
                // template.
                Excel.Workbook wb = app.Workbooks.Add(Path.Combine(folder, Template));
                // The answers must be in the workbook before any host item starts, so the start
                // asks nothing.
                SaveDefaultAnswers(wb, folder);

                List<IStartup> items = new List<IStartup>();
                // Only attributes declared on the type itself count, and Index sets the creation
                // order; each item is initialized before the next one is created.
                foreach (Type t in typeof(ThisWorkbook).Assembly.GetTypes()
                    .Where(t => t.GetCustomAttribute<StartupObjectAttribute>(false) != null)
                    .OrderBy(t => t.GetCustomAttribute<StartupObjectAttribute>(false).Index))
                {
                    // Passing true allows a non-public parameterless constructor.
                    IStartup item = (IStartup)Activator.CreateInstance(t, true);
                    item.Initialize(new WorkbookHostItemProvider(wb));
                    items.Add(item);
                }
                // Every item finishes Initialize before any gets InitializeDataBindings, and all
                // bindings come before any FinishInitialization.
                foreach (IStartup item in items)
                    item.InitializeDataBindings();
                foreach (IStartup item in items)
                    item.FinishInitialization();

                current.SetData("PackageName", CommonData._PROJECTCONFIG.PackageName);
                current.SetData("ProjectMode", CommonData._PROJECTCONFIG.ProjectMode);
                current.SetData("Culture", Thread.CurrentThread.CurrentCulture.Name);
                current.SetData("AppVersion", CommonData._APPCONFIG.Version);
                // The setting names a cell as "Sheet!Address", so "Sheet1!A1" splits into the
                // sheet Sheet1 and the range A1.
                string[] startCell = CommonData._APPCONFIG.CurrentStartDate.Split('!');
                current.SetData("CurrentStartDate", Convert.ToString(((Excel.Worksheet)wb.Sheets[startCell[0]]).get_Range(startCell[1], Type.Missing).Value2));
                // Null rather than an exception when no taxonomy was loaded, so the test's
                // assertion reports the miss.
                current.SetData("EntryPath", TaxonomyManaging._DTS == null ? null : TaxonomyManaging._DTS.EntryPath);
                // Sorted so the comparison does not depend on the order in which roles were found.
                current.SetData("Roles", TaxonomyManaging._DTS == null ? null : new TaxonomyManaging().GetRoleTypesFromEntryPoint().Select(r => r.RoleUri).OrderBy(r => r).ToArray());

                // The menu is looked for on Excel's built-in menu bar by its caption.
                CommandBar menuBar = app.CommandBars["Worksheet Menu Bar"];
                CommandBarPopup menu = menuBar.Controls.OfType<CommandBarPopup>().FirstOrDefault(p => p.Caption == menuTitle);
                current.SetData("MenuItems", menu == null ? null : MenuCommands(menu, "").ToArray());
                current.SetData("ActionsPane", Globals.ThisWorkbook.ActionsPane.Controls.Cast<System.Windows.Forms.Control>().Select(c => c.GetType().Name).ToArray());

                foreach (IStartup item in items)
                    item.OnShutdown();
                // Counted after OnShutdown; the test expects zero.
                current.SetData("MenusAfterShutdown", menuBar.Controls.OfType<CommandBarPopup>().Count(p => p.Caption == menuTitle));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void AWorkbookWhoseProjectSettingsLackAnEntryStartsWithTheOthers()
        {
            // Runs StartWithoutPackageVersion in the add-in's domain; the callback stores what it
            // found under "got".
            Dictionary<string, object> got = AddInDomain.Run(StartWithoutPackageVersion);

            Assert.Equal("Package", got["ProjectMode"]);
        }

        /// <summary>
        /// In the add-in's domain: a new workbook whose project settings (MainSheet!B23) lack their PackageVersion entry, started
        /// </summary>
        private static void StartWithoutPackageVersion()
        {
            Excel.Workbook wb = AddInDomain.NewWorkbook();
            Excel.Range settings = ((Excel.Worksheet)wb.Sheets["MainSheet"]).get_Range("B23", Type.Missing);
            XDocument config = XDocument.Parse(Convert.ToString(settings.Value2));
            // Single throws unless there is exactly one PackageVersion entry, so the test also
            // fails if the template's settings stop holding one.
            config.Root.Elements("add").Single(e => e.Attribute("key").Value == "PackageVersion").Remove();
            // Written back as text before the start runs.
            settings.Value2 = config.ToString();
            AddInDomain.Start(wb);
            AppDomain.CurrentDomain.SetData("got", new Dictionary<string, object> { { "ProjectMode", CommonData._PROJECTCONFIG.ProjectMode } });
        }

        /// <summary>
        /// Keeps each scoping question's default answer (a list question's first item; the prior period, which has none, the year
        /// 2023) in the workbook, as the scoping screen keeps the answers it is given
        /// </summary>
        internal static void SaveDefaultAnswers(Excel.Workbook wb, string folder)
        {
            CustomConfigureApp config = ActionXMLSerializer<CustomConfigureApp>.Load(Path.Combine(folder, "Conf", "CustomConfigureApp.xml"), null);
            // The prior-period questions have no default of their own, so fixed 2023 dates are set
            // before the answers are built.
            config.Scoping.Question.Find(q => q.ElementID == "sg-dei_PriorPeriodStartDate").DefaultValue = "2023-01-01";
            config.Scoping.Question.Find(q => q.ElementID == "sg-dei_PriorPeriodEndDate").DefaultValue = "2023-12-31";
            List<Question> answers = new List<Question>();
            foreach (Question question in config.Scoping.Question)
            {
                // ?? binds tighter than ?:, so a list question picks the item named by
                // DefaultValue, or else its first item (null if the list is empty). Example: items
                // Yes/1 and No/0 with default "No" answer TextValue "No" and DefaultValue "0";
                // default "Maybe" answers "Yes" and "1".
                Item chosen = question.Item == null ? null : question.Item.Find(p => p.Name == question.DefaultValue) ?? question.Item.FirstOrDefault();
                answers.Add(new Question
                {
                    ElementID = question.ElementID,
                    type = question.type,
                    Label = question.Label,
                    Scope = question.Scope,
                    TextValue = chosen != null ? chosen.Name : question.DefaultValue,
                    DefaultValue = chosen != null ? chosen.value : question.DefaultValue
                });
            }
            // The serialized answers go to the sheet and cell named in the scoping configuration.
            string xml = ActionXMLSerializer<ActionScopingQuestion>.Save(new ActionScopingQuestion { ScopingQuestion = answers });
            ((Excel.Worksheet)wb.Sheets[config.Scoping.SheetName]).get_Range(config.Scoping.SavedCell, Type.Missing).Value2 = xml;
        }

        /// <summary>
        /// "caption=parameter" of each command of a menu, a submenu's commands as "submenu/caption=parameter"
        /// </summary>
        private static IEnumerable<string> MenuCommands(CommandBarPopup popup, string path)
        {
            // Recursion adds each submenu's caption and a slash to the path; the top popup's own
            // caption is never included.
            foreach (CommandBarControl control in popup.Controls)
            {
                // A control that is not a popup is cast to CommandBarButton, so any other kind of
                // control throws InvalidCastException.
                CommandBarPopup sub = control as CommandBarPopup;
                if (sub != null)
                {
                    foreach (string command in MenuCommands(sub, path + sub.Caption + "/"))
                        yield return command;
                }
                else
                    yield return path + control.Caption + "=" + ((CommandBarButton)control).Parameter;
            }
        }
    }
}
