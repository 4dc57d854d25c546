/*
 * Reads an XBRL instance file into an InstanceData object, and later filters, sorts and writes
 * that data back out as instance XML. ReadInstance opens the file twice. An XDocument supplies the
 * root-name check and the tuple trees. A forward-only XmlReader pass collects contexts, units,
 * footnote records, top-level facts and schemaRef hrefs. After both passes, footnotes are attached
 * to facts through SearchFootnote and ResolveTupleChild, and SetElementHrefs fills hrefs and ids
 * from TaxonomyManaging. Callers then typically use GetValidInstanceContexts, GetUniqueDates and
 * GetValidElements on the returned data, and GenerateInstance rebuilds the XML text from an
 * InstanceData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.IO;

namespace TaxonomyLoader
{
  /// <summary>
  /// InstanceClass contains methods to parse instance XBRL file and interpret instance class.
  /// </summary>
  [Serializable]
  public class InstanceClass
  {
    /// <summary>
    /// Static, so one dictionary is shared by every InstanceClass object; ReadInstance only creates
    /// it when it is still null and never replaces an existing one.
    /// </summary>
    public static Dictionary<string, string> NamespacesPrefix = null;

    /// <summary>
    /// This function parses the instance XBRL file.
    /// </summary>
    /// <param name="path">Instance XBRL file path.</param>
    /// <returns>InstanceData object containing instance class details.</returns>
    public InstanceData ReadInstance(string path)
    {
      if(NamespacesPrefix == null)
        NamespacesPrefix = new Dictionary<string, string>();
      // This reader drives the later streaming pass and stays open until every exit path closes
      // it, including the early null returns and the rethrow.
      XmlReader xreader = null;
      XmlReaderSettings readerSettings = new XmlReaderSettings();
      // DTDs are ignored and no resolver is set, so loading never fetches a DTD or other external
      // resource named in the file.
      readerSettings.DtdProcessing = DtdProcessing.Ignore;
      readerSettings.XmlResolver = null;
      XDocument xdoc = null;
      try
      {
        // Two readers are opened on the same path: this one is kept for the node-by-node pass,
        // while the one in the using block is consumed entirely by XDocument.Load.
        xreader = XmlReader.Create(path, readerSettings);
        using (XmlReader docReader = XmlReader.Create(path, readerSettings))
        {
          xdoc = XDocument.Load(docReader);
        }
        // Only the root's local name is checked, compared case-insensitively with "xbrl" and
        // without its namespace, so a prefixed root such as xbrli:xbrl passes and any other root
        // makes the method return null.
        string rootElementInstanceName = xdoc.Root.Name.LocalName;
        if (!rootElementInstanceName.ToLower().Equals("xbrl"))
        {
          xreader.Close();
          return null;
        }
      }
      catch
      {
        // Any failure while opening or loading the file is swallowed and reported as a null
        // result, so callers must check for null rather than expect an exception.
        if (xreader != null)
          xreader.Close();
        return null;
      }

      // These working variables are reused across loop iterations; each parsed context, unit,
      // footnote or fact gets a fresh object before it is filled.
      InstanceData insd = new InstanceData();
      List<InstanceElement> iels = new List<InstanceElement>();
      List<InstanceFootNote> xfns = new List<InstanceFootNote>();
      InstanceContext ic;
      ExplicitMember em;
      string[] spl;
      InstanceUnit iu;
      InstanceFootNote xfn;
      InstanceElement iel;
      string[] elem;

      // iterating the xml file to get all the elements
      try
      {
        // Each Read advances one node. The context, unit, footnote, fact and schemaRef tests below
        // are separate ifs, so once a nested loop stops on an end tag, that same node is still
        // tested by the later blocks before the next Read.
        while (xreader.Read())
        {
          #region For instance context
          if (xreader.LocalName == "context" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
          {
            // The context's id is kept so facts can later be matched to it through their
            // contextRef in GetValidElements.
            ic = new InstanceContext();
            ic.Id = xreader.GetAttribute("id");

            #region iterating for entity,period,explicitmember and typedmwmber
            // This loop consumes every node inside the context and stops at the context end tag,
            // which is the next node with local name "context" in the instance namespace.
            while (xreader.Read())
            {

              #region For entity
              if (xreader.LocalName == "entity" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
              {

                #region iterating for identifier and segment
                while (xreader.Read())
                {
                  if (xreader.LocalName == "identifier" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                  {
                    ic.EntityScheme = xreader.GetAttribute("scheme");
                    // ReadString returns the identifier's text and moves the reader past it, so
                    // the loop continues after the identifier.
                    ic.EntityIdentifier = xreader.ReadString();
                  }
                  else if (xreader.LocalName == "segment" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                  {
                    // Members found inside segment get isScenario false; they share the
                    // explicitMembers list with scenario members, and only this flag tells the two
                    // apart.
                    em = null;
                    #region For explicit member and typed member
                    while (xreader.Read())
                    {
                      if (xreader.LocalName == "explicitMember" && xreader.NamespaceURI == "http://xbrl.org/2006/xbrldi")
                      {
                        em = new ExplicitMember();
                        em.isScenario = false;
                        // The dimension attribute is a QName "prefix:local". For dimension
                        // "abc:RegionAxis" the split gives DimPref "abc" and Dimension
                        // "RegionAxis", and DimensionNs is whatever namespace "abc" maps to at
                        // this point in the file.
                        spl = xreader.GetAttribute("dimension").Split(':');
                        em.DimensionNs = xreader.LookupNamespace(spl[0]);
                        em.DimPref = spl[0];
                        em.Dimension = spl[1];
                        // The member's text content is also a QName, split and resolved the same
                        // way into DomPref, Domain and DomainNs.
                        spl = xreader.ReadString().Split(':');
                        em.DomainNs = xreader.LookupNamespace(spl[0]);
                        em.DomPref = spl[0];
                        em.Domain = spl[1];
                        ic.explicitMembers.Add(em);
                      }
                      else if (xreader.LocalName == "typedMember" && xreader.NamespaceURI == "http://xbrl.org/2006/xbrldi")
                      {
                        em = new ExplicitMember();
                        em.isScenario = false;
                        spl = xreader.GetAttribute("dimension").Split(':');
                        em.DimensionNs = xreader.LookupNamespace(spl[0]);
                        em.DimPref = spl[0];
                        em.Dimension = spl[1];
                        // For a typed member, Read steps inside the element and MoveToContent
                        // skips whitespace to its child. The child's name and namespace are
                        // recorded, then Read moves onto its text, which ReadString returns as the
                        // typed value.
                        xreader.Read();    // <xbrldi:typedMember
                        xreader.MoveToContent();
                        em.TypedDtName = xreader.LocalName;
                        em.TypedDtNs = xreader.NamespaceURI;
                        xreader.Read();  //tag value
                        em.TypedDomian = xreader.ReadString(); // domain tag value
                        ic.explicitMembers.Add(em);
                        // Skips ahead to the typedMember end tag so nodes inside the typed value
                        // are not tested again by the loop above.
                        while (xreader.Read())
                        {
                          if (xreader.LocalName == "typedMember" && xreader.NamespaceURI == "http://xbrl.org/2006/xbrldi")
                            break;
                        }
                      }
                      else if (xreader.LocalName == "segment")
                        break;
                    }
                    #endregion For explicit member and typed member
                  }
                  else if (xreader.LocalName == "entity" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                    break;
                }
                #endregion iterating for identifier and segment
              }
              #endregion For entity

              #region For scenario
              else if (xreader.LocalName == "scenario" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")					//for scenario explicit members
              {
                // Scenario members are parsed exactly like segment members but flagged with
                // isScenario true.
                em = null;
                #region For scenario explicit and typed members
                while (xreader.Read())
                {
                  if (xreader.LocalName == "explicitMember" && xreader.NamespaceURI == "http://xbrl.org/2006/xbrldi")
                  {
                    em = new ExplicitMember();
                    em.isScenario = true;
                    spl = xreader.GetAttribute("dimension").Split(':');
                    em.DimensionNs = xreader.LookupNamespace(spl[0]);
                    em.DimPref = spl[0];
                    em.Dimension = spl[1];
                    spl = xreader.ReadString().Split(':');
                    em.DomainNs = xreader.LookupNamespace(spl[0]);
                    em.DomPref = spl[0];
                    em.Domain = spl[1];
                    ic.explicitMembers.Add(em);
                  }
                  else if (xreader.LocalName == "typedMember" && xreader.NamespaceURI == "http://xbrl.org/2006/xbrldi")
                  {
                    em = new ExplicitMember();
                    em.isScenario = true;
                    spl = xreader.GetAttribute("dimension").Split(':');
                    em.DimensionNs = xreader.LookupNamespace(spl[0]);
                    em.DimPref = spl[0];
                    em.Dimension = spl[1];
                    xreader.Read();    // <xbrldi:typedMember
                    xreader.MoveToContent();
                    em.TypedDtName = xreader.LocalName;
                    em.TypedDtNs = xreader.NamespaceURI;
                    xreader.Read();  //tag value
                    em.TypedDomian = xreader.ReadString(); // domain tag value
                    ic.explicitMembers.Add(em);
                    while (xreader.Read())
                    {
                      if (xreader.LocalName == "typedMember" && xreader.NamespaceURI == "http://xbrl.org/2006/xbrldi")
                        break;
                    }
                  }
                  else if (xreader.LocalName == "scenario")
                    break;
                }
                #endregion For scenario explicit and typed members
              }
              #endregion For scenario
              #region For period
              else if (xreader.LocalName == "period" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
              {
                #region iterating for startdate,enddate
                // A duration period fills PeriodStartDate and PeriodEndDate, and an instant fills
                // InstanceDate and sets IsInstant. Convert.ToDateTime parses with the current
                // culture, and text it cannot parse throws into the outer catch below.
                while (xreader.Read())
                {
                  if (xreader.LocalName == "startDate" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                    ic.PeriodStartDate = Convert.ToDateTime(xreader.ReadString());
                  else if (xreader.LocalName == "endDate" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                    ic.PeriodEndDate = Convert.ToDateTime(xreader.ReadString());
                  else if (xreader.LocalName == "instant" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                  {
                    ic.InstanceDate = Convert.ToDateTime(xreader.ReadString());
                    ic.IsInstant = true;
                  }
                  else if (xreader.LocalName == "period" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                    break;
                }
                #endregion iterating for startdate,enddate
              }
              #endregion For period
              else if (xreader.LocalName == "context" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
              {
                // A context is added only when its end tag is reached, after all its entity,
                // scenario and period data has been collected.
                insd.insCtxs.Add(ic);
                break;
              }
            }
            #endregion iterating for entity,period,explicitmember and typedmwmber
          }
          #endregion For instance context
          #region for unit details

          // A unit holds either a single measure, stored in Measure, or a divide with a numerator
          // and a denominator. If a unit holds several measures, each ReadString overwrites the
          // field, so the last one read is kept.
          if (xreader.LocalName == "unit" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
          {
            iu = new InstanceUnit();
            iu.Id = xreader.GetAttribute("id");

            #region iterating for unit
            while (xreader.Read())
            {
              if (xreader.LocalName == "measure" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
              {
                iu.Measure = xreader.ReadString();
              }
              if (xreader.LocalName == "unit" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
              {
                // The unit is stored at its end tag; this check comes before the divide check, so
                // the unit end tag always stops the loop.
                insd.insUns.Add(iu);
                break;
              }
              if (xreader.LocalName == "divide" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
              {
                #region iterating for divide unit
                while (xreader.Read())
                {
                  // The numerator and denominator loops each stop at their own end tag, so a
                  // measure is assigned to UnitNumerator or UnitDenominator by which block
                  // encloses it.
                  if (xreader.LocalName == "unitNumerator" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                  {
                    #region iterating unitnumerator

                    while (xreader.Read())
                    {

                      if (xreader.LocalName == "measure" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                      {
                        iu.UnitNumerator = xreader.ReadString();
                      }
                      if (xreader.LocalName == "unitNumerator" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                      {
                        break;
                      }
                    }
                    #endregion iterating unitnumerator
                  }
                  if (xreader.LocalName == "unitDenominator" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                  {
                    #region iterating unitdenominator

                    while (xreader.Read())
                    {

                      if (xreader.LocalName == "measure" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                      {
                        iu.UnitDenominator = xreader.ReadString();
                      }
                      if (xreader.LocalName == "unitDenominator" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                      {
                        break;
                      }
                    }
                    #endregion iterating unitdenominator
                  }
                  // The divide loop ends at its own end tag, and the outer unit loop then
                  // continues until the unit end tag.
                  if (xreader.LocalName == "divide" && xreader.NamespaceURI == "http://www.xbrl.org/2003/instance")
                  {
                    break;
                  }
                }

                #endregion iterating for divide unit
              }
            }
            #endregion iterating for unit
          }
          #endregion for unit details

          #region Process Footnote
          if (xreader.LocalName == "footnoteLink" && xreader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
          {
            // Footnote records are built in document order: a loc sets Id, an arc sets the from
            // and to labels, and each footnote element completes the current record with its text.
            // Each stored record therefore carries the latest loc and arc seen before its
            // footnote.
            xfn = new InstanceFootNote();
            while (xreader.Read())
            {
              if (xreader.LocalName == "footnoteArc")
              {
                // These attributes are looked up by qualified name, so they are found only when
                // written with the literal prefix "xlink".
                xfn.FromFootnoteId = xreader.GetAttribute("xlink:from");
                xfn.ToFootnoteId = xreader.GetAttribute("xlink:to");
              }
              if (xreader.LocalName == "footnote")
              {
                xfn.FootnoteText = xreader.ReadString();
                xfns.Add(xfn);
                xfn = new InstanceFootNote();
              }
              // The footnoteLink end tag is matched by local name only, in any namespace.
              if (xreader.LocalName == "footnoteLink")
                break;
              if (xreader.LocalName == "loc")
              {
                // The locator's href is split on '#' and the part after it is kept; href "#f1"
                // gives Id "f1".
                xfn.Id = xreader.GetAttribute("href", "http://www.w3.org/1999/xlink").Split('#')[1];
              }

            }
          }
          #endregion Process Footnote

          #region Process Elements
          // Any element with a contextRef attribute is treated as a fact. Facts nested in tuples
          // are not reached here, because attribute-less tuple elements are skipped below; they
          // are collected from the XDocument instead.
          if (xreader.GetAttribute("contextRef") != null)
          {
            iel = new InstanceElement();
            // For a prefixed name such as "abc:Revenue" this gives ElPref "abc" and Element
            // "Revenue". For an unprefixed name the split yields one part, so elem[1] throws and
            // the empty catch leaves Element unset while ElPref already holds the whole name.
            elem = xreader.Name.Split(':');
            try
            {
              iel.ElPref = elem[0];
              iel.ElementNs = xreader.LookupNamespace(elem[0]);
              iel.Element = elem[1];
            }
            catch { }
            iel.contextRef = xreader.GetAttribute("contextRef");
            if (xreader.GetAttribute("unitRef") != null)
              iel.unitRef = xreader.GetAttribute("unitRef");
            if (xreader.GetAttribute("id") != null)
              iel.footnoteId = xreader.GetAttribute("id");
            if (xreader.GetAttribute("decimals") != null)
              iel.decimals = xreader.GetAttribute("decimals");
            if (xreader.GetAttribute("precision") != null)
              iel.precision = xreader.GetAttribute("precision");
            // ReadString takes the fact's text and moves the reader on, so the fact's end tag is
            // the node tested below.
            iel.value = xreader.ReadString();
            iels.Add(iel);
          }
          // An element with no attributes is treated as a tuple, and its whole subtree is skipped
          // so its child facts are not added to the top-level list. Namespace declarations count
          // as attributes for XmlReader, so a root that declares namespaces is not skipped.
          if (!xreader.HasAttributes && xreader.NodeType == XmlNodeType.Element)
            MoveToEndOfElement(xreader);
          #endregion Process Elements
          if (xreader.LocalName == "schemaRef" && xreader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
          {
            // Every schemaRef href is appended, so an instance with several schema references
            // keeps all of them in order.
            insd.SchemaRef.Add(xreader.GetAttribute("href", "http://www.w3.org/1999/xlink"));
          }
        }
      }
      catch (Exception ex)
      {
        // The error is appended to the shared log only when a log path is set, under the shared
        // lock so concurrent loads do not interleave their writes; the exception is then rethrown
        // to the caller.
        if (!String.IsNullOrEmpty(TaxonomyLoading._logFilePath))
        {
          lock (TaxonomyLoading.lockLog)
          {
            File.AppendAllText(TaxonomyLoading._logFilePath, Environment.NewLine + Environment.NewLine + "TaxonomyLoading: " + DateTime.Now.ToString() + "InstanceFileError: " + path + ex.ToString());
          }
        }
        xreader.Close();
        throw ex;
      }
      xreader.Close();

      List<TupleInstance> insTpls = new List<TupleInstance>();
      int tplCount = 1;
      TupleInstance tele;
      // The tuple pass walks only the root's direct children. Any child with an attribute, such as
      // a context, unit, fact or schemaRef, is excluded, and each attribute-less child becomes a
      // TupleInstance tree.
      foreach (XElement xeit in xdoc.Root.Elements())
      {
        if (!xeit.HasAttributes)
        {
          List<TupleInstance> xtplAdd = new List<TupleInstance>();
          tele = GetRecursiveTuple(xeit);
          insTpls.Add(tele);
          tplCount++;
        }
      }
      // The lists gathered during the streaming pass are attached only after that pass has
      // finished without an exception.
      insd.insEls = iels;
      insd.insFns = xfns;
      insd.TplTnst = insTpls;

      List<ResolveFootNote> resF = new List<ResolveFootNote>();

      //Searching for footnote refference in element tag

      for (int i = 0; i < insd.insEls.Count; i++)
      {
        iel = insd.insEls[i];
        SearchFootnote(ref iel, insd.FnArcs, insd.FnLocators, insd.FnNotes, ref resF);
      }

      foreach (TupleInstance tpl in insd.TplTnst)
      {
        for (int i = 0; i < tpl.ChildElements.Count; i++)
        {
          iel = tpl.ChildElements[i];
          SearchFootnote(ref iel, insd.FnArcs, insd.FnLocators, insd.FnNotes, ref resF);
        }

        foreach (TupleInstance childTuple in tpl.ChildTuples)
        {
          ResolveTupleChild(childTuple, insd.FnArcs, insd.FnLocators, insd.FnNotes, ref resF);
        }
      }
      // SetElementHrefs runs last, so contexts and top-level facts are complete before taxonomy
      // hrefs and ids are looked up.
      insd.ResFootNote = resF;
      SetElementHrefs(ref insd);
      return insd;
    }

    /// <summary>
    /// This function resolves all the child tuples.
    /// </summary>
    /// <param name="tins">TupleInstance object which is to be resolved.</param>
    /// <param name="FnArcs">Footnote Arcs.</param>
    /// <param name="FnLocators">Footnote locators associated with the arcs.</param>
    /// <param name="FnNotes">Footnote notes associated with the arcs.</param>
    /// <param name="ResolveFootnote">List of footnotes which are resolved.</param>
    private void ResolveTupleChild(TupleInstance tins, List<FootNoteArc> FnArcs, List<Locator> FnLocators, List<FootNote> FnNotes, ref List<ResolveFootNote> ResolveFootnote)
    {
      // Visits this tuple's own facts before descending into its child tuples, so resolved
      // footnotes are collected depth first in document order.
      for (int k = 0; k < tins.ChildElements.Count; k++)
      {
        InstanceElement iel = tins.ChildElements[k];
        SearchFootnote(ref iel, FnArcs, FnLocators, FnNotes, ref ResolveFootnote);
      }

      foreach (TupleInstance childTuple in tins.ChildTuples)
      {
        ResolveTupleChild(childTuple, FnArcs, FnLocators, FnNotes, ref ResolveFootnote);
      }

    }

    /// <summary>
    /// Skips the rest of the current element: it records the start depth and reads until the end
    /// tag at that same depth. An empty element has no end tag, so the method returns at once. The
    /// reader is left on the end tag, and the main loop's next Read continues after the subtree.
    /// </summary>
    private static void MoveToEndOfElement(XmlReader reader)
    {
      if (reader.IsEmptyElement)
        return;
      int depth = reader.Depth;
      while (reader.Read())
      {
        if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
          break;
      }
    }

    /// <summary>
    /// A fact matches a locator when its id equals the locator href with every '#' removed and
    /// surrounding spaces trimmed; for example, id "f1" matches href "#f1". For each arc whose from
    /// label is that locator's label, the first note whose label equals the arc's to label is added
    /// both to the resolved list and to the fact's FootNotes. Every matching locator and arc pair
    /// adds an entry, so the same text can appear more than once.
    /// </summary>
    private void SearchFootnote(ref InstanceElement ele, List<FootNoteArc> FnArcs, List<Locator> FnLocators, List<FootNote> FnNotes, ref List<ResolveFootNote> ResFootNote)
    {
      ResolveFootNote rfn;
      foreach (var loc in FnLocators)
      {
        if (ele.footnoteId == loc.Href.Replace("#", "").Trim())
        {
          foreach (var farc in FnArcs)
          {
            if (farc.FromFootnote == loc.Label)
            {
              foreach (var fnotes in FnNotes)
              {
                if (fnotes.label == farc.ToFootnote)
                {
                  rfn = new ResolveFootNote();
                  rfn.FootnoteId = loc.Href.Replace("#", "").Trim();
                  rfn.FootnoteText = fnotes.value;
                  ResFootNote.Add(rfn);
                  ele.FootNotes.Add(fnotes.value);
                  break;
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// This function resolves the child tuples of the tuple element.
    /// </summary>
    /// <param name="xele">XElement object consisting of tuple element.</param>
    /// <param name="ctxref">Parent context ref of the tuple.</param>
    /// <returns>It returns TupleInstance object consisting of parent and child tuple elements.</returns>
    private TupleInstance GetRecursiveTuple(XElement xele, string ctxref)
    {
      // In this variant, child elements that have attributes are treated as facts and kept only
      // when their contextRef equals ctxref. Attribute-less children become nested tuples filtered
      // by the same ctxref.
      TupleInstance tins = new TupleInstance();
      tins.Element = xele.Name.LocalName;
      tins.ElementNs = xele.Name.NamespaceName;
      foreach (XElement xe in xele.Elements())
      {
        if (xe.HasAttributes)
        {
          if (xe.Attribute("contextRef").Value == ctxref)
          {
            InstanceElement iele = new InstanceElement();
            iele.Element = xe.Name.LocalName;
            iele.ElementNs = xe.Name.NamespaceName;
            iele.contextRef = xe.Attribute("contextRef").Value;
            if (xe.Attribute("precision") != null)
              iele.precision = xe.Attribute("precision").Value;
            if (xe.Attribute("unitRef") != null)
              iele.unitRef = xe.Attribute("unitRef").Value;
            if (xe.Attribute("id") != null)
              iele.footnoteId = xe.Attribute("id").Value;
            if (xe.Attribute("decimals") != null)
              iele.decimals = xe.Attribute("decimals").Value;
            // Value concatenates all descendant text, so a fact with child elements yields their
            // joined text.
            iele.value = xe.Value.ToString();
            tins.ChildElements.Add(iele);
          }
        }
        else
        {
          TupleInstance it = new TupleInstance();
          it = GetRecursiveTuple(xe, ctxref);
          tins.ChildTuples.Add(it);
        }
      }
      return tins;
    }
    /// <summary>
    /// This function resolves the child tuples of the tuple element for validation purpose.
    /// </summary>
    /// <param name="xele">XElement object consisting of tuple element.</param>
    /// <returns>It returns TupleInstance object consisting of parent and child tuple elements.</returns>
    private TupleInstance GetRecursiveTuple(XElement xele)
    {
      // Each child with a contextRef becomes a fact of this tuple, and every other child becomes a
      // nested tuple built by recursion. The tuple and its facts get ElementHref from
      // TaxonomyManaging by namespace and local name, but no ElementId is set here.
      TupleInstance tins = new TupleInstance();
      tins.Element = xele.Name.LocalName;
      tins.ElementNs = xele.Name.NamespaceName;
      // A new TaxonomyManaging is created for every tuple level visited.
      TaxonomyManaging tm = new TaxonomyManaging();
      tins.ElementHref = tm.GetHrefByPrefixName(tins.ElementNs, tins.Element);
      foreach (XElement xe in xele.Elements())
      {
        if (xe.Attribute("contextRef") != null)
        {
          InstanceElement iele = new InstanceElement();
          iele.Element = xe.Name.LocalName;
          iele.ElementNs = xe.Name.NamespaceName;
          iele.ElementHref = tm.GetHrefByPrefixName(iele.ElementNs, iele.Element);
          iele.contextRef = xe.Attribute("contextRef").Value;
          if (xe.Attribute("precision") != null)
            iele.precision = xe.Attribute("precision").Value;
          if (xe.Attribute("unitRef") != null)
            iele.unitRef = xe.Attribute("unitRef").Value;
          if (xe.Attribute("id") != null)
            iele.footnoteId = xe.Attribute("id").Value;
          if (xe.Attribute("decimals") != null)
            iele.decimals = xe.Attribute("decimals").Value;
          iele.value = xe.Value.ToString();
          tins.ChildElements.Add(iele);
        }
        else
        {
          TupleInstance it = new TupleInstance();
          it = GetRecursiveTuple(xe);
          tins.ChildTuples.Add(it);
        }
      }
      return tins;
    }


    /// <summary>
    /// This funtion sets the href of the element associated with the Prefix of the element, for validation purpose.
    /// </summary>
    /// <param name="insd">InstanceData object containing instance element details.</param>
    public void SetElementHrefs(ref InstanceData insd)
    {
      // Gives every explicit member of every context, and every top-level fact, an href and an id
      // from the taxonomy. Tuple children are not visited here, because they already received
      // hrefs in GetRecursiveTuple.
      TaxonomyManaging tm = new TaxonomyManaging();
      string Id = string.Empty;
      foreach (InstanceContext insctxs in insd.insCtxs)
      {

        foreach (ExplicitMember expl in insctxs.explicitMembers)
        {
          Id = string.Empty;
          expl.DimensionHref = tm.GetHrefByPrefixName(expl.DimensionNs, expl.Dimension, out Id);
          // When the taxonomy returns no id, the id falls back to prefix, underscore and local
          // name; DimPref "abc" with Dimension "RegionAxis" gives "abc_RegionAxis".
          if (string.IsNullOrEmpty(Id))
            expl.DimensionId = expl.DimPref + "_" + expl.Dimension;
          else
            expl.DimensionId = Id;
          expl.DomainHref = tm.GetHrefByPrefixName(expl.DomainNs, expl.Domain, out Id);
          if (string.IsNullOrEmpty(Id))
            expl.DomainId = expl.DomPref + "_" + expl.Domain;
          else
            expl.DomainId = Id;
        }
      }
      foreach (InstanceElement ielm in insd.insEls)
      {
        Id = string.Empty;
        ielm.ElementHref = tm.GetHrefByPrefixName(ielm.ElementNs, ielm.Element, out Id);
        if (string.IsNullOrEmpty(Id))
          ielm.ElementId = ielm.ElPref + "_" + ielm.Element;
        else
          ielm.ElementId = Id;
      }
    }
    /// <summary>
    /// This function gives the list of instance contexts containing selected explicit members.
    /// </summary>
    /// <param name="inpExplMems">List of user selected explicit members.</param>
    /// <param name="InstData">InstanceData object containing instance details.</param>
    /// <returns>List of instance contexts containing selected explicit member.</returns>
    public List<InstanceContext> GetValidInstanceContexts(List<ExplicitMember> inpExplMems, InstanceData InstData)
    {
      // A context is kept only if every one of its explicit members matches some input member on
      // both Dimension and Domain local names; namespaces are not compared. A context with no
      // members is always kept, and an empty input list keeps only such contexts. For example,
      // members (A,x) and (B,y) checked against inputs (A,x) and (B,z) fail on B, so that context
      // is dropped.
      List<InstanceContext> validInstContexts = new List<InstanceContext>();
      bool isValid;
      bool emvalid;
      foreach (InstanceContext insCtxs in InstData.insCtxs)
      {
        isValid = true;
        if (insCtxs.explicitMembers.Count > 0)
        {
          foreach (ExplicitMember insCtxsEx in insCtxs.explicitMembers)
          {
            emvalid = false;
            foreach (ExplicitMember inputEx in inpExplMems)
            {
              if (inputEx.Dimension == insCtxsEx.Dimension)
              {
                if (inputEx.Domain == insCtxsEx.Domain)
                {
                  emvalid = true;
                }
              }
            }
            if (!emvalid)
            {
              isValid = false;
              break;
            }
          }
        }
        if (isValid)
          validInstContexts.Add(insCtxs);
      }
      // The kept contexts are reordered in place to follow the order of the selected members
      // before they are returned.
      SortContextsAccordingToPresentation(inpExplMems, ref validInstContexts);
      return validInstContexts;
    }
    /// <summary>
    /// This function sorts the contexts according to the presentation.
    /// </summary>
    /// <param name="explMems">List of selected explicit members.</param>
    /// <param name="insCtxs">List of instance contexts.</param>
    public void SortContextsAccordingToPresentation(List<ExplicitMember> explMems, ref List<InstanceContext> insCtxs)
    {
      List<string> valDomains;
      int i;
      ExplicitMember valEx;
      int k;
      // Dimension order is the first-seen order of distinct DimensionHref values among the
      // selected members; for each dimension, the domain order is the first-seen order of its
      // distinct DomainHref values.
      List<string> dimensions = explMems.Select(expl => expl.DimensionHref).Distinct().ToList();
      foreach (var dimension in dimensions)
      {
        valDomains = explMems.Where(expl => expl.DimensionHref == dimension).Select(expl => expl.DomainHref).Distinct().ToList();
        for (i = 0; i < insCtxs.Count; i++)
        {
          valEx = null;
          // The context member is located through prefixDimension, compared with the selected
          // DimensionHref. Given dimension hrefs [D1, D2] and D1 domains [m1, m2], a member for D1
          // with DomainHref m2 gets DimensionOrder 0 and DomainOrder 1. A member with no match
          // keeps its earlier order values.
          if ((valEx = insCtxs[i].explicitMembers.Find(p => p.prefixDimension == dimension)) != null)
          {
            valEx.DimensionOrder = dimensions.IndexOf(dimension);
            for (k = 0; k < valDomains.Count; k++)
            {
              if (valDomains[k] == valEx.DomainHref)
              {
                valEx.DomainOrder = k;
              }
            }
          }
        }
      }
      foreach (InstanceContext ctx in insCtxs)
      {
        // List.Sort with no comparer uses the default comparison of ExplicitMember and
        // InstanceContext, so those types decide the final order from the values set above.
        ctx.explicitMembers.Sort();
      }
      insCtxs.Sort();
    }
    /// <summary>
    /// This function fetches the unique dates associated with each context.
    /// </summary>
    /// <param name="InsCtxs">List of instance context.</param>
    /// <returns>List of strings consisting of unique dates.</returns>
    public List<string> GetUniqueDates(List<InstanceContext> InsCtxs)
    {
      List<string> ret = new List<string>();
      string tmp;
      foreach (InstanceContext ic in InsCtxs)
      {
        if (ic.IsInstant)
        {
          // An instant becomes one "dd-MMM-yyyy" string, and a duration becomes "start@end" with
          // both parts in that format. MMM is rendered with the current culture's month
          // abbreviations.
          tmp = ic.InstanceDate.ToString("dd-MMM-yyyy");
        }
        else
        {
          tmp = ic.PeriodStartDate.ToString("dd-MMM-yyyy") + "@" + ic.PeriodEndDate.ToString("dd-MMM-yyyy");
        }
        // Contains keeps only the first occurrence of each string, so the result follows the order
        // in which contexts first produce each date.
        if (!ret.Contains(tmp))
          ret.Add(tmp);
      }
      return ret;
    }
    /// <summary>
    /// This function fetches the instance elements which are selected by the user from the specified contexts .
    /// </summary>
    /// <param name="valInsCtxs">List of selected instance contexts.</param>
    /// <param name="InstData">InstanceData object containing instance details.</param>
    /// <returns>List of instance elements details.</returns>
    public List<InstanceElement> GetValidElements(List<InstanceContext> valInsCtxs, ref InstanceData InstData)
    {
      // The result is grouped by the order of the given contexts, and within each context facts
      // keep their document order. Only top-level facts are searched; tuple children are not. A
      // fact appears once for each given context whose Id equals its contextRef.
      List<InstanceElement> validEle = new List<InstanceElement>();
      foreach (InstanceContext insCtxs in valInsCtxs)
      {
        foreach (InstanceElement insEle in InstData.insEls)
        {
          if (insCtxs.Id == insEle.contextRef)
          {
            validEle.Add(insEle);
          }
        }
      }
      return validEle;

    }
    /// <summary>
    /// This function generates instance xml according to users selection.
    /// </summary>
    /// <param name="insd">InstanceData object containing instance element details.</param>
    /// <param name="schFilNam">Taxonomy schema file name.</param>
    /// <param name="allPrfNs">Dictionary containing all the prefixes and their name space.</param>
    /// <param name="NamespacesUsed">List of used name spaces.</param>
    /// <returns></returns>
    public string GenerateInstance(InstanceData insd, string schFilNam, Dictionary<string, string> allPrfNs, List<string> NamespacesUsed)
    {
      StringBuilder sb = new StringBuilder();
      // The declaration states UTF-8, but the method returns a string, so the caller must encode
      // it as UTF-8 when writing it out.
      sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
      sb.Append(Environment.NewLine);
      sb.Append("<xbrli:xbrl ");
      sb.Append("xmlns:xbrli=\"http://www.xbrl.org/2003/instance\" ");
      sb.Append("xmlns:link=\"http://www.xbrl.org/2003/linkbase\" ");
      sb.Append("xmlns:xlink=\"http://www.w3.org/1999/xlink\" ");
      bool unitFlag = false;
      // The iso4217 namespace is declared only when some unit's measure, numerator or denominator
      // starts with "iso4217", for example "iso4217:USD"; the loop stops at the first such unit.
      foreach (InstanceUnit iu in insd.insUns)
      {
        if (iu.Measure != null && iu.Measure.StartsWith("iso4217"))
        {
          unitFlag = true; break;
        }
        if (iu.UnitNumerator != null && iu.UnitNumerator.StartsWith("iso4217"))
        {
          unitFlag = true; break;
        }
        if (iu.UnitDenominator != null && iu.UnitDenominator.StartsWith("iso4217"))
        {
          unitFlag = true; break;
        }
      }
      if (unitFlag)
        sb.Append("xmlns:iso4217=\"http://www.xbrl.org/2003/iso4217\" ");

      // The xbrldi namespace is declared only if at least one context has explicit members, since
      // only those write dimension elements.
      bool emFlag = false;
      foreach (InstanceContext insCtx in insd.insCtxs)
      {
        if (insCtx.explicitMembers != null && insCtx.explicitMembers.Count > 0)
        {
          emFlag = true; break;
        }
      }
      if (emFlag)
        sb.Append("xmlns:xbrldi=\"http://xbrl.org/2006/xbrldi\" ");

      sb.Append(Environment.NewLine);

      // For each used namespace, every prefix mapped to it in allPrfNs gets a declaration, so two
      // prefixes for one namespace produce two declarations. A used namespace with no prefix in
      // the dictionary gets none.
      for (int i = 0; i < NamespacesUsed.Count; i++)
      {
        foreach (string prefix in allPrfNs.Keys)
        {
          if (allPrfNs[prefix] == NamespacesUsed[i])
          {
            sb.Append("xmlns:");
            sb.Append(prefix);
            sb.Append("=\"");
            sb.Append(NamespacesUsed[i]);
            sb.Append("\"");
            sb.Append(Environment.NewLine);
          }

        }
      }
      sb.Append(">");
      sb.Append(Environment.NewLine);
      // schemaRef is written straight after the root tag and before any context, unit or fact,
      // with schFilNam as its href.
      sb.Append("<link:schemaRef xlink:type=\"simple\" xlink:href=\"" + schFilNam + "\" />");
      sb.Append(Environment.NewLine);
      string ss = InstanceContext.GetXML(insd.insCtxs);
      sb.Append(ss);
      sb.Append(Environment.NewLine);
      ss = InstanceUnit.GetXML(insd.insUns);
      sb.Append(ss);
      sb.Append(Environment.NewLine);
      ss = InstanceElement.GetXML(insd.insEls);
      sb.Append(ss);
      sb.Append(Environment.NewLine);

      // Tuples are written after the top-level facts, so they follow all facts in the generated
      // file.
      ss = TupleInstance.GetXmlForTupleInstance(insd.TplTnst);
      sb.Append(ss);
      sb.Append(Environment.NewLine);

      // The footnoteLink wrapper is written only when footnotes exist, which avoids an empty link
      // element in the output.
      if (insd.insFns != null && insd.insFns.Count > 0)
      {
        sb.Append("<link:footnoteLink xlink:type=\"extended\" xlink:role=\"http://www.xbrl.org/2003/role/link\">");
        ss = InstanceFootNote.GetXML(insd.insFns);
        sb.Append(ss);
        sb.Append("</link:footnoteLink>");
      }
      sb.Append("</xbrli:xbrl>");
      return sb.ToString();
    }
  }


}
