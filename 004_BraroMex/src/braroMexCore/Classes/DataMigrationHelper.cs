/*
 * Reads and writes three XML formats: template data, task lists and content-page backups. It also
 * records two one-time values in the shared project config held in CommonData._PROJECTCONFIG. Each
 * Load method streams the file with XmlReader, using nested loops that follow the element nesting,
 * and returns null if anything throws. Each Save method writes the matching shape with
 * XmlTextWriter and returns false on an exception. Attribute values are HTML-encoded before the
 * writer escapes them again for XML, and the loaders HTML-decode after XML unescaping. For
 * example, "A&B" is stored as "A&amp;amp;B" and read back as "A&B". The loaders assume the layout
 * the savers produce, so element order and self-closing tags in the savers must stay in step with
 * the reader loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Win32;
using System.Web;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Security.Policy;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// common methods for data operations
    /// </summary>
    internal class DataMigrationHelper
    {
        /// <summary>
        /// used to write template version during installation (one time task)
        /// task  ID = 4002,5031
        /// </summary>
        public bool WriteTemplateVersion()
        {
            bool Result = false;
            if (string.IsNullOrEmpty(CommonData._PROJECTCONFIG.VersionNo))
            {
                CommonData._PROJECTCONFIG.VersionNo = ConfigurationManager.AppSettings["AppVersion"];
                CommonData._PROJECTCONFIG.WriteProjectConfig();

                Result = true;
            }

            return Result;
        }

        /// <summary>
        /// used to write is triggered flag during first equalize operation (one time task)
        /// task  ID = 4002,5031
        /// </summary>
        public bool WriteIsTriggered()
        {
            bool Result = false;
            CommonData._PROJECTCONFIG.IsTriggered = CommonData.linksAlreadyReplaced.ToNullString();
            CommonData._PROJECTCONFIG.WriteProjectConfig();

            Result = true;
            return Result;
        }
        #region "Data Load Methods"
        /// <summary>
        /// Load Templatedata at specified path
        /// </summary>
        /// <param name="path">Path of Template Data</param>
        /// <returns>Return Template Data</returns>
        /// <example>
        /// TemplateData obj = LoadTemplateData("C:/customTaxonomyUpload/savemodel_11May_2015/output")
        /// </example>
        internal TemplateData  LoadTemplateData(string path)
        {
            XmlReader reader = null;
            try
            {
                TemplateData data = new TemplateData();
                reader = XmlReader.Create(path);

                while (reader.Read())
                {
                    // Check to make sure this is an element node
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "TemplateData")
                        {
                            while (reader.Read())
                            {
                                // filters out noise
                                if (reader.NodeType == XmlNodeType.Whitespace) continue;

                                // The closing ExtendedLink tag also has this LocalName, but the
                                // inner loop below breaks on that closing tag first. That leaves
                                // the closing tag behind, so the next outer Read moves past it.
                                if (reader.LocalName == "ExtendedLink")
                                {
                                    TemplateData.ExtendedLink extendedlink = new TemplateData.ExtendedLink();
                                    extendedlink.Name = HttpUtility.HtmlDecode(reader.GetAttribute("Name"));

                                    // Each pass handles one child of the ExtendedLink: either the
                                    // LabelNotes block or one ElementInfo. The loop ends when the
                                    // reader reaches the ExtendedLink closing tag.
                                    while (reader.Read())
                                    {
                                        // filters out noise
                                        if (reader.NodeType == XmlNodeType.Whitespace) continue;

                                        if (reader.LocalName == "LabelNotes")
                                        {
                                            TemplateData.LabelNotes label = new TemplateData.LabelNotes();
                                            // Element entries are self-closing, so every node read
                                            // here is either an Element or the LabelNotes closing
                                            // tag, which ends the loop. Because LabelNotes is
                                            // assigned only inside the loop, a LabelNotes block
                                            // with no Element leaves extendedlink.LabelNotes
                                            // unset.
                                            while (reader.Read())
                                            {
                                                // filters out noise
                                                if (reader.NodeType == XmlNodeType.Whitespace) continue;

                                                if (reader.LocalName == "Element")
                                                {
                                                    TemplateData.Element element = new TemplateData.Element();
                                                    element.Id = HttpUtility.HtmlDecode(reader.GetAttribute("Id"));
                                                    element.PreferredLabel = HttpUtility.HtmlDecode(reader.GetAttribute("PreferredLabel"));
                                                    element.CompanyLabel = HttpUtility.HtmlDecode(reader.GetAttribute("CompanyLabel"));
                                                    element.SerialToNote = HttpUtility.HtmlDecode(reader.GetAttribute("SerialToNote"));

                                                    label.Elements.Add(element);
                                                }
                                                else
                                                    break;
                                                extendedlink.LabelNotes = label;
                                            }

                                            if (reader.NodeType == XmlNodeType.Whitespace) continue;

                                            // Reaching the ExtendedLink closing tag here ends this
                                            // link; otherwise the next Read moves past the
                                            // LabelNotes closing tag.
                                            if (reader.LocalName == "ExtendedLink") break;
                                        }
                                        else if (reader.LocalName == "ElementInfo")
                                        {
                                            TemplateData.ElementInfo element = new TemplateData.ElementInfo();
                                            element.Id = HttpUtility.HtmlDecode(reader.GetAttribute("Id"));
                                            element.Unit = HttpUtility.HtmlDecode(reader.GetAttribute("Unit"));
                                            element.Scale = HttpUtility.HtmlDecode(reader.GetAttribute("Scale"));
                                            element.LabelRole = HttpUtility.HtmlDecode(reader.GetAttribute("LabelRole"));
                                            element.SheetName = HttpUtility.HtmlDecode(reader.GetAttribute("SheetName"));
                                            element.CellNo = HttpUtility.HtmlDecode(reader.GetAttribute("CellNo"));
                                            element.Label = HttpUtility.HtmlDecode(reader.GetAttribute("Label"));

                                            // Reads the children of one ElementInfo in the order
                                            // SaveTemplateData writes them: an optional
                                            // ContextInfo, then ElementData. The ElementInfo
                                            // closing tag falls into the final else and ends the
                                            // loop.
                                            while (reader.Read())
                                            {
                                                // filters out noise
                                                if (reader.NodeType == XmlNodeType.Whitespace) continue;
                                                if (reader.LocalName == "ElementData")
                                                {
                                                    // ReadString collects the CDATA text and leaves the
                                                    // reader on the child's closing tag, so the next
                                                    // Read moves on to the footnote or to the
                                                    // ElementData closing tag, which ends this loop.
                                                    // FootNote stays unset when no ElementFootnote was
                                                    // written.
                                                    while (reader.Read())
                                                    {
                                                        if (reader.LocalName == "ElementValue")
                                                        {
                                                            element.Value = reader.ReadString();
                                                        }
                                                        else if (reader.LocalName == "ElementFootnote")
                                                        {
                                                            element.FootNote = reader.ReadString();
                                                        }
                                                        else if (reader.LocalName == "ElementData") break;
                                                    }
                                                }
                                                else if (reader.LocalName == "ContextInfo")
                                                {
                                                    TemplateData.ContextInfo contextInfo = new TemplateData.ContextInfo();
                                                    contextInfo.StartDate = HttpUtility.HtmlDecode(reader.GetAttribute("StartDate"));
                                                    contextInfo.EndDate = HttpUtility.HtmlDecode(reader.GetAttribute("EndDate"));
                                                    contextInfo.HypercubeId = HttpUtility.HtmlDecode(reader.GetAttribute("HypercubeId"));

                                                    // Dimension entries are self-closing, so only the
                                                    // explicit ContextInfo closing tag ends this loop.
                                                    // Without that tag, the loop would read on into
                                                    // ElementData and beyond.
                                                    while (reader.Read())
                                                    {
                                                        // filters out noise
                                                        if (reader.NodeType == XmlNodeType.Whitespace) continue;
                                                        else if (reader.LocalName == "Dimension")
                                                        {
                                                            TemplateData.Dimension dimension  = new TemplateData.Dimension ();
                                                            dimension.Id = HttpUtility.HtmlDecode(reader.GetAttribute("Id"));
                                                            dimension.DomainId = HttpUtility.HtmlDecode(reader.GetAttribute("DomainId"));
                                                            bool val = false;
                                                            // bool.TryParse ignores case, so the "True" or
                                                            // "False" written by SaveTemplateData parses back. A
                                                            // missing or unparsable attribute leaves IsTyped at
                                                            // its default value.
                                                            if (bool.TryParse(reader.GetAttribute("isTyped"),out val))
                                                            {
                                                                dimension.IsTyped = val;
                                                            }
                                                            contextInfo.Dimensions.Add(dimension);
                                                        }
                                                        else if (reader.LocalName == "ContextInfo") break;
                                                    }

                                                    element.ContextInfo  = contextInfo;
                                                }
                                                else break;
                                            }
                                            // The element is added after its ElementData has been
                                            // read. The loop ended on the ElementInfo closing tag,
                                            // so the ExtendedLink check below only matches in
                                            // unusual layouts.
                                            extendedlink.ElementInfos.Add(element);

                                            if (reader.NodeType == XmlNodeType.Whitespace) continue;

                                            if (reader.LocalName == "ExtendedLink") break;
                                        }
                                        else if (reader.LocalName == "ExtendedLink") break;
                                    }

                                    data.ExtendedLinks.Add(extendedlink);
                                }
                            }
                        }
                    }
                }

                // Successful path closes the reader explicitly; the catch block below closes it
                // when an exception interrupts parsing.
                reader.Close();
                return data;
            }
            catch
            {
                if (reader != null)
                    reader.Close();
                return null;
            }
        }
        #endregion

        #region "Data Save Methods"
        /// <summary>
        /// Save Templatedata at specified path
        /// </summary>
        /// <param name="data">Template Data Object</param>
        /// <param name="path">Template Data save file path</param>
        /// <returns>Return true on successfull save</returns>
        /// <example>
        /// bool saved = SaveTemplateData(TemplateDataObj , "C:/customTaxonomyUpload/savemodel_11May_2015/output")
        /// </example>
        internal bool SaveTemplateData(TemplateData data,string path)
        {
            try
            {
                if (data == null)
                    return false;

                using (XmlTextWriter writer = new XmlTextWriter(path, null))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("TemplateData");
                    foreach (var ExtendedLink in data.ExtendedLinks)
                    {
                        // ignore nulls
                        if (string.IsNullOrEmpty(ExtendedLink.Name) || (ExtendedLink.LabelNotes == null ||  ExtendedLink.LabelNotes.Elements.Count <= 0)
                            && (ExtendedLink.ElementInfos == null || ExtendedLink.ElementInfos.Count <= 0))
                            continue;

                        string name = HttpUtility.HtmlEncode(ExtendedLink.Name);
                        writer.WriteStartElement("ExtendedLink");
                        writer.WriteAttributeString(null, "Name", null, name);

                        if (ExtendedLink.LabelNotes != null && ExtendedLink.LabelNotes.Elements.Count > 0)
                        {
                            writer.WriteStartElement("LabelNotes");
                            foreach (var element in ExtendedLink.LabelNotes.Elements)
                            {
                                writer.WriteStartElement("Element");

                                var id = HttpUtility.HtmlEncode(element.Id);
                                writer.WriteAttributeString(null, "Id", null, id);

                                var PreferredLabel = HttpUtility.HtmlEncode(element.PreferredLabel);
                                writer.WriteAttributeString(null, "PreferredLabel", null, PreferredLabel);

                                var CompanyLabel = HttpUtility.HtmlEncode(element.CompanyLabel);
                                writer.WriteAttributeString(null, "CompanyLabel", null, CompanyLabel);

                                var SerialToNote = HttpUtility.HtmlEncode(element.SerialToNote);
                                writer.WriteAttributeString(null, "SerialToNote", null, SerialToNote);

                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }

                        // ElementInfo attributes are written in a different order than
                        // LoadTemplateData reads them; this does not matter because attributes are
                        // read by name.
                        foreach (var ElementInfo in ExtendedLink.ElementInfos)
                        {
                            writer.WriteStartElement("ElementInfo");

                            var id = HttpUtility.HtmlEncode(ElementInfo.Id);
                            writer.WriteAttributeString(null, "Id", null, id);

                            var Unit = HttpUtility.HtmlEncode(ElementInfo.Unit);
                            writer.WriteAttributeString(null, "Unit", null, Unit);


                            var LabelRole = HttpUtility.HtmlEncode(ElementInfo.LabelRole);
                            writer.WriteAttributeString(null, "LabelRole", null, LabelRole);

                            var Scale = HttpUtility.HtmlEncode(ElementInfo.Scale);
                            writer.WriteAttributeString(null, "Scale", null, Scale);



                            var SheetName = HttpUtility.HtmlEncode(ElementInfo.SheetName);
                            writer.WriteAttributeString(null, "SheetName", null, SheetName);

                            var CellNo = HttpUtility.HtmlEncode(ElementInfo.CellNo);
                            writer.WriteAttributeString(null, "CellNo", null, CellNo);

                            var Label = HttpUtility.HtmlEncode(ElementInfo.Label);
                            writer.WriteAttributeString(null, "Label", null, Label);

                            // ContextInfo must come before ElementData, because the loader handles
                            // the two blocks in that order inside one loop.
                            if (ElementInfo.ContextInfo != null)
                            {
                                writer.WriteStartElement("ContextInfo");

                                var StartDate = HttpUtility.HtmlEncode(ElementInfo.ContextInfo.StartDate);
                                writer.WriteAttributeString(null, "StartDate", null, StartDate);

                                var EndDate = HttpUtility.HtmlEncode(ElementInfo.ContextInfo.EndDate);
                                writer.WriteAttributeString(null, "EndDate", null, EndDate);

                                var HypercubeId = HttpUtility.HtmlEncode(ElementInfo.ContextInfo.HypercubeId);
                                writer.WriteAttributeString(null, "HypercubeId", null, HypercubeId);

                                foreach (var Dimension in ElementInfo.ContextInfo.Dimensions  )
                                {
                                    writer.WriteStartElement("Dimension");

                                    var Id = HttpUtility.HtmlEncode(Dimension.Id);
                                    writer.WriteAttributeString(null, "Id", null, Id);

                                    var DomainId = HttpUtility.HtmlEncode(Dimension.DomainId);
                                    writer.WriteAttributeString(null, "DomainId", null, DomainId);

                                    var isTyped = HttpUtility.HtmlEncode(Dimension.IsTyped.ToString ());
                                    writer.WriteAttributeString(null, "isTyped", null, isTyped);

                                    writer.WriteEndElement();
                                }


                                // WriteFullEndElement forces an explicit ContextInfo closing tag
                                // even when no Dimension was written. The loader's dimension loop
                                // needs that closing node in order to stop.
                                writer.WriteRaw("");
                                writer.WriteFullEndElement();
                            }
                            writer.WriteStartElement("ElementData");


                            // Value is written as CDATA without HTML encoding. A null value is
                            // written as an empty CDATA section, so it loads back as an empty
                            // string rather than null.
                            var Value = ElementInfo.Value;
                            writer.WriteStartElement("ElementValue");
                            writer.WriteCData(Value);
                            writer.WriteEndElement();

                            // The footnote element is omitted when empty, which the loader
                            // tolerates by leaving FootNote unset.
                            if (!string.IsNullOrEmpty(ElementInfo.FootNote))
                            {
                                writer.WriteStartElement("ElementFootnote");
                                writer.WriteCData(ElementInfo.FootNote);
                                writer.WriteEndElement();
                            }

                            // The first call closes ElementData and the second closes ElementInfo;
                            // the ExtendedLink is closed after the loop.
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();

                    }
                    writer.Close();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region "XDocument Run Once"

        /// <summary>
        /// Builds a Tasks object with one Task per Task element, in file order. It returns null on
        /// any exception. The parameter parsing steps the reader by single nodes, so it expects the
        /// unindented layout that SaveTasks writes.
        /// </summary>
        internal Tasks LoadTaks(string path)
        {
            XmlReader reader = null;
            try
            {
                var TaskData = new Tasks();
                reader = XmlReader.Create(path);
                while (reader.Read())
                {
                    // Check to make sure this is an element node
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.LocalName == "Task")
                        {
                            var task = new Tasks.Task();
                            var taskName = reader.GetAttribute("Name");
                            if (!string.IsNullOrEmpty(taskName))
                            {
                                task.Name = HttpUtility.HtmlDecode(taskName);
                            }
                            // A Task with no parameters is saved as a self-closing element. In
                            // that case the reader stays on the Task itself, the Parameters check
                            // fails, and the task is added with an empty parameter list.
                            if (!reader.IsEmptyElement)
                                reader.Read();

                            if (reader.LocalName == "Parameters")
                            {
                                // Parameter entries are self-closing, so the loop meets only
                                // Parameter start nodes and then the Parameters closing tag, which
                                // ends it.
                                while (reader.Read())
                                {
                                    var parameter = new Tasks.Parameter();
                                    if (reader.LocalName == "Parameter")
                                    {
                                        string name = reader.GetAttribute("Name");
                                        string value = reader.GetAttribute("Value");

                                        parameter.Name = HttpUtility.HtmlDecode(name);
                                        parameter.Value = HttpUtility.HtmlDecode(value);

                                        // Parameters without a Name attribute are dropped, so a
                                        // saved parameter with an empty name is not restored on
                                        // load.
                                        if (!string.IsNullOrEmpty(name))
                                        {
                                            task.Parameters.Add(parameter);
                                        }
                                    }
                                    else if (reader.LocalName == "Parameters")
                                    {
                                        break;
                                    }
                                }
                            }
                            TaskData.TaskList.Add(task);
                        }
                    }
                }
                reader.Close();
                return TaskData;
            }
            catch
            {
                if (reader != null)
                    reader.Close();
                return null;
            }
        }


        /// <summary>
        /// Save Tasks
        /// </summary>
        /// <param name="tasks">Tasks Object</param>
        /// <returns>Return true on successfull save</returns>
        internal bool SaveTasks(Tasks tasks, string path)
        {
            try
            {
                if (tasks == null)
                    return false;
                using (XmlTextWriter writer = new XmlTextWriter(path, null))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Tasks");
                    foreach (var task in tasks.TaskList)
                    {

                        writer.WriteStartElement("Task");
                        if (!string.IsNullOrEmpty(task.Name))
                        {
                            var taskName = HttpUtility.HtmlEncode(task.Name);
                            writer.WriteAttributeString(null, "Name", null, taskName);
                        }

                        if (task.Parameters != null && task.Parameters.Count > 0)
                        {
                            writer.WriteStartElement("Parameters");
                            foreach (var parameter in task.Parameters)
                            {
                                writer.WriteStartElement("Parameter");
                                var name = HttpUtility.HtmlEncode(parameter.Name);
                                var value = HttpUtility.HtmlEncode(parameter.Value);
                                writer.WriteAttributeString(null, "Name", null, name);
                                writer.WriteAttributeString(null, "Value", null, value);
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Save ContentPage data.
        /// </summary>
        /// <param name="lretvalue">Content-Page data according to entity.</param>
        /// <param name="path">Content-Page data save file path.</param>
        /// <returns>bool state.</returns>
        internal bool SaveContentPageData(List<BackupInformation> lretvalue, string path)
        {
            try
            {
                if (lretvalue == null || lretvalue.Count == 0)
                    return false;

                using (XmlTextWriter writer = new XmlTextWriter(path, null))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("ContentPageInformation");

                    foreach (BackupInformation sBackData in lretvalue)
                    {
                        writer.WriteStartElement("Page");
                        if (!string.IsNullOrEmpty(sBackData.address))
                        {
                            var title = HttpUtility.HtmlEncode(sBackData.address);
                            writer.WriteAttributeString(null, "Title", null, title);
                            // Content is written only together with a non-empty Title; a value
                            // with no address is not saved.
                            var content = HttpUtility.HtmlEncode(sBackData.value.ToNullString());
                            writer.WriteAttributeString(null, "Content", null, content);
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Load ContentPage data.
        /// </summary>
        /// <param name="path">Content-Page data save file path.</param>
        /// <returns>Content-Page List according to entity.</returns>
        internal List<BackupInformation> LoadContentPageData(string path)
        {
            XmlReader reader = null;
            try
            {
                List<BackupInformation> CPartList = new List<BackupInformation>();
                reader = System.Xml.XmlReader.Create(path);
                while (reader.Read())
                {
                    // Check to make sure this is an element node
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.LocalName == "ContentPageInformation")
                        {
                            while (reader.Read())
                            {
                                // Pages are self-closing, so skipping non-element nodes avoids
                                // turning the root's closing tag or any whitespace into an extra
                                // entry.
                                if (reader.NodeType != XmlNodeType.Element) continue;
                                BackupInformation BackupInformation = new BackupInformation();
                                //Get title attribute.
                                var title = reader.GetAttribute("Title");
                                if (!string.IsNullOrEmpty(title))
                                {
                                    BackupInformation.address = HttpUtility.HtmlDecode(title);
                                }
                                //Get content attribute.
                                var content = reader.GetAttribute("Content");
                                if (!string.IsNullOrEmpty(content))
                                {
                                    BackupInformation.value = HttpUtility.HtmlDecode(content);
                                }

                                CPartList.Add(BackupInformation);
                            }
                        }
                    }
                }
                reader.Close();
                return CPartList;
            }
            catch
            {
                if (reader != null)
                    reader.Close();
                return null;
            }
        }
        #endregion
    }


    /// <summary>
    /// Task list used by LoadTaks and SaveTasks. The constructor creates the list so the loader can
    /// add to it without a null check.
    /// </summary>
    internal class Tasks
    {
        public List<Task> TaskList { get; set; }

        public Tasks()
        {
            TaskList = new List<Task>();
        }


        /// <summary>
        /// A named task with its parameters. Parameters starts as an empty list, so LoadTaks can
        /// add to it directly; SaveTasks still treats a null list as no parameters.
        /// </summary>
        internal class Task
        {
            public string Name { get; set; }

            public List<Parameter> Parameters { get; set; }

            public Task()
            {
                Parameters = new List<Parameter>();
            }
        }

        /// <summary>
        /// Defines data needed to perform a task
        /// </summary>
        internal class Parameter
        {
            public string Name{ get; set; }
            public string Value{ get; set;}
        }


        /// <summary>
        /// Task related constants
        /// </summary>
        public class Constants
        {
            public const string ImportInstance = "ImportInstance";
        }

    }
}
