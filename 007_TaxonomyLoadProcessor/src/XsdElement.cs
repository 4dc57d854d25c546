/*
 * Describes one schema element declaration with its XBRL attributes, such as period type, balance
 * and typed domain ref, plus child references when the element is a tuple.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TaxonomyLoaderProcessor
{
    public class XsdElement
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public string Type { get; set; }
        public bool IsAbstract { get; set; }
        public string SubstitutionGroup { get; set; }
        public bool Nillable { get; set; }
        public string PeriodType { get; set; }
        public string Balance { get; set; }
        public string TypedDomainRef { get; set; }
        /// <summary>
        /// Browsable(false) hides this list from property-grid editors that honour
        /// System.ComponentModel attributes.
        /// </summary>
        [Browsable(false)]
        public List<TupleChild> TupleChildren { get; set; }
    }
    public class TupleChild
    {
        public string ElementRef { get; set; }
        /// <summary>
        /// Null means the occurrence bound is not specified.
        /// </summary>
        public int? MinOccurs { get; set; }
        public int? MaxOccurs { get; set; }
    }
   
   
    
}
