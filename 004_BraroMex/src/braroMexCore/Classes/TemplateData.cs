/*
 * Plain property holders form a tree: TemplateData owns a list of ExtendedLink, each pairing a
 * LabelNotes of Element entries with a list of ElementInfo. Each ElementInfo points to a
 * ContextInfo that carries period dates and Dimension entries. Constructors create every list as
 * empty, so callers can Add without a null check. LayoutVariables starts from an optional
 * GlobalVariables.
 */
using System;
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    class TemplateData
    {
        public List<ExtendedLink> ExtendedLinks { get; set; }
        public TemplateData()
        {
            // The setter is public, so the list can still be replaced or set to null after
            // construction.
            this.ExtendedLinks = new List<ExtendedLink>();
        }

        internal class ExtendedLink
        {
            public string Name { get; set; }
            /// <summary>
            /// The constructor does not create LabelNotes, so it stays null until it is assigned.
            /// </summary>
            public LabelNotes LabelNotes { get; set; }
            public List<ElementInfo> ElementInfos { get; set; }

            public ExtendedLink()
            {
                this.ElementInfos = new List<ElementInfo>();
            }
        }

        internal class LabelNotes
        {
            public List<Element> Elements { get; set; }
            public LabelNotes()
            {
                this.Elements = new List<Element>();
            }
        }

        internal class ElementInfo
        {
            public string Id { get; set; }
            public string Value { get; set; }
            public string Unit { get; set; }
            public string Scale { get; set; }
            public string FootNote { get; set; }
            public string LabelRole { get; set; }
            /// <summary>
            /// ContextInfo is not created here either and stays null until it is set.
            /// </summary>
            public ContextInfo ContextInfo { get; set; }
            public string Label { get; set; }
            public string CellNo { get; set; }
            public string SheetName { get; set; }
        }

        internal class Element
        {
            public string Id { get; set; }
            public string PreferredLabel { get; set; }
            public string CompanyLabel { get; set; }
            public string SerialToNote { get; set; }
        }

        internal class ContextInfo
        {
            public string StartDate { get; set; }
            public string EndDate { get; set; }
            public List<Dimension> Dimensions { get; set; }
            public string HypercubeId { get; set; }

            public ContextInfo()
            {
                this.Dimensions = new List<Dimension>();
            }
        }

        internal class Dimension
        {
            public string Id { get; set; }
            public string DomainId { get; set; }
            /// <summary>
            /// IsTyped defaults to false when it is not set.
            /// </summary>
            public Boolean IsTyped { get; set; }
        }

        internal class GlobalVariables
        {
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public string Unit { get; set; }
            public string Scale { get; set; }
        }

        internal class LayoutVariables
        {
            public LayoutVariables(GlobalVariables globalVariables)
            {
                // With a null argument, StartDate and EndDate keep DateTime.MinValue, and Unit and
                // Scale stay null.
                if (globalVariables != null)
                {
                    // DateTime is a value type and strings are immutable, so assigning new values
                    // to the source's properties later does not change this instance.
                    StartDate = globalVariables.StartDate;
                    EndDate = globalVariables.EndDate;
                    Unit = globalVariables.Unit;
                    Scale = globalVariables.Scale;
                }
            }

            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public string Unit { get; set; }
            public string Scale { get; set; }
        }
    }
}
