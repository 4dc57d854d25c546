/*
 * Holds everything known about one data cell of a layout sheet: its primary element, explicit and
 * typed domain members, period, unit and scale, the cell's position, and its text. Each property
 * only reads and writes its backing field, with no checks, so null lists and strings pass through
 * unchanged. GetLayoutData creates one instance per visible table cell that passes validation and
 * fills most of the properties.
 */
using System;
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    public class LayoutCellProperties
    {
        #region Properties Propritaries
        private PrimaryElement primElem;
        /// <summary>
        /// GetLayoutData gives every cell the same list object of dimension hrefs, so changing this
        /// list through one cell changes it for every cell from that call.
        /// </summary>
        private List<String> dimenHrefs;
        private List<DomainElement> domEls;
        private List<DomainElement> typeDomPtr;
        /// <summary>
        /// GetLayoutData uses DateTime.MinValue in both date fields to mean no date. A period-start
        /// item ends up with only an end date.
        /// </summary>
        private DateTime startDate;
        private DateTime endDate;
        private String usedUnit;
        private String usedscale;
        private String contSheetName;
        private String contCol;
        private int contRow;
        private String cellValue;
        private String cellRangeName;
        private String cellRichTextValue;
        private String cellRichTextFuntNote;
        /// <summary>
        /// Backs FormulaText, despite the field's name.
        /// </summary>
        private String key;
        /// <summary>
        /// Both custom flags start false. GetLayoutData never sets them, and it also leaves
        /// RangeName, RichText, FootnoteText and FormulaText unset.
        /// </summary>
        private bool isCustomeUnit = false;
        private bool isCustomeScale = false;
        #endregion

        #region Properties

        public PrimaryElement PrimaryElement
        {
            get { return primElem; }
            set { primElem = value; }
        }
        public List<String> DimensionHrefs
        {
            get { return dimenHrefs; }
            set { dimenHrefs = value; }
        }
        public List<DomainElement> DomainElements
        {
            get { return domEls; }
            set { domEls = value; }
        }
        public List<DomainElement> TypedDomainElements
        {
            get { return typeDomPtr; }
            set { typeDomPtr = value; }
        }
        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }
        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }
        public String Unit
        {
            get { return usedUnit; }
            set { usedUnit = value; }
        }
        public String Scale
        {
            get { return usedscale; }
            set { usedscale = value; }
        }
        public String SheetName
        {
            get { return contSheetName; }
            set { contSheetName = value; }
        }

        public String ColName
        {
            get { return contCol; }
            set { contCol = value; }
        }
        public int RowNo
        {
            get { return contRow; }
            set { contRow = value; }
        }

        public String CellValue
        {
            get { return cellValue; }
            set { cellValue = value; }
        }
        public String RangeName
        {
            get { return cellRangeName; }
            set { cellRangeName = value; }
        }
        public String RichText
        {
            get { return cellRichTextValue; }
            set { cellRichTextValue = value; }
        }
        public String FootnoteText
        {
            get { return cellRichTextFuntNote; }
            set { cellRichTextFuntNote = value; }
        }

        public String FormulaText
        {
            get { return key; }
            set { key = value; }
        }

        public bool HasCustomUnit
        {
            get { return isCustomeUnit; }
            set { isCustomeUnit = value; }
        }
        public bool HasCustomScale
        {
            get { return isCustomeScale; }
            set { isCustomeScale = value; }
        }
        #endregion
    }
}
