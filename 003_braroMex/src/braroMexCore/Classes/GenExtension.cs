/*
 * Builds XBRL taxonomy-extension links for one Excel worksheet by reading each layout's
 * placeholders and turning the primary, domain and hypercube elements it finds into presentation,
 * definition and calculation arcs. CreateTaxonomyExtension drives the work: each layout on the
 * sheet is turned into element trees, which are flattened into arcs by the recursive helpers.
 * Those helpers share two scratch arc lists held in fields. Results leave through the ref lists,
 * which the caller owns and which may already hold entries from earlier sheets. New hypercubes and
 * dimension-default arcs are appended there rather than replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;
using PresentationLink = TaxonomyLoader.PresentationLink;

namespace braroMex.braroMexCore.Classes
{
	class GenExtension
	{
		/// <summary>
		/// Scratch list filled by CreatePresentationArcsRecursive; CreatePresentationArcs replaces
		/// it on each call, so a returned list stays valid only until the next call.
		/// </summary>
		List<PresentationArc> m_PresArcs;
		/// <summary>
		/// Scratch list for CreateDefinitionArcs, recreated on each call; its duplicate check scans
		/// only the arcs built in that call.
		/// </summary>
		List<DefinitionArc> m_DefArcs;

		/// <summary>
		/// Taxonomy lookup shared by the context-element query and by the label lookups made while
		/// tuple columns are read.
		/// </summary>
		TaxonomyManaging txm = new TaxonomyManaging();

		/// <summary>
		/// Per sheet, every non-tuple layout with a hypercube adds one definition link, and every
		/// layout with calculation arcs adds one calculation link. When _WithExtension is set, the
		/// sheet also adds a single presentation link that gathers every layout's arcs. allHycs,
		/// tempdefaultDefArcs and NewHypercubes are only appended to, so they can gather results
		/// across several sheets.
		/// </summary>
		public void CreateTaxonomyExtension(Worksheet ws, bool _WithExtension, ref List<string> allHycs, ref List<DefinitionArc> tempdefaultDefArcs, ref List<DefinitionLink> tempDfLinks, ref List<CalculationLink> tempCaLinks, ref List<PresentationLink> tempPrLinks, ref List<NewElement> NewHypercubes)
		{
			GenerationDetails gd = new GenerationDetails();
			NewElementRep ner = new NewElementRep();
			SheetEditorBL SheetEditorBl = new SheetEditorBL();
			
			// Global period, scale and unit values are read once here, before the loop, and serve
			// as fallbacks for any layout that does not set its own.
			DateTime preload_GlbCurStartDT = GetPlaceholderValue.GlobalCurrentStartDate();
			DateTime preload_GlbCurEndDT = GetPlaceholderValue.GlobalCurrentEndDate();
			DateTime preload_GlbPrStartDT = GetPlaceholderValue.GlobalPreviousStartDate();
			DateTime preload_GlbPrEndDT = GetPlaceholderValue.GlobalPreviousEndDate();
			string preload_GlbScale = GetPlaceholderValue.GlobalScale();
			string preload_GlbUnit = GetPlaceholderValue.GlobalUnit();

			try
			{
				SheetDetails ShtDetails = SheetEditorBl.GetSheetDetails(ws.Name, true, true);
				string RoleName = ShtDetails.ExtendedLink;
				string[] arrRole = RoleName.Split('/');
				// Keeps only the last path segment of the extended-link role, so
				// ".../role/BalanceSheet" becomes "BalanceSheet", which is the base for every link
				// title and role built below.
				RoleName = arrRole[arrRole.Length - 1];
				Worksheet curWs = ws;  
				List<PresentationArc> presArcs = new List<PresentationArc>();
				
				
				//DONE: For Calculation Link and DEftination Link Title
				int calcCount = 0;
				// Counters that give the second and later definition and calculation links on the
				// same sheet a suffix, so their titles and roles differ from the first one.
				int defCount = 0;
				//DONE: For Hypercube Elements.
				
				Dictionary<string, string> dctNewHypercubes = new Dictionary<string, string>();

				for (int lytCount = 0; lytCount < ShtDetails.Layouts.Count; lytCount++)
				{
					LayoutDetails curLyt = ShtDetails.Layouts[lytCount];

					// Tuple layouts go straight to presentation arcs; they get no dimensions,
					// definition links or calculation links.
					if (curLyt.isTupleLayout())
					{
						// Deal With it ...
						if (curLyt.LayoutAbsPrHref != null)
						{
							string[] tupleElements = Regex.Split(curLyt.LayoutAbsPrHref, "::");

							List<PrimaryElement> allPrimElements =new List<PrimaryElement>();
							List<PrimaryElement> tuplePrimEl = GetTupleElements(curLyt, ref ws);
							PrimaryElement prevPrimEl = null;

							// Walks the "::" path from last to first, so each segment becomes the
							// parent of the one after it. For "A::B::C", C takes the tuple column
							// trees as children, B takes C, A takes B, and A ends in prevPrimEl as
							// the root.
							for (int pocount = tupleElements.Length - 1; pocount >= 0; pocount--)
							{
								if (pocount == tupleElements.Length - 1)
								{
									// This is tuple element..
									PrimaryElement curPrimaryEl = new PrimaryElement { ElHref = tupleElements[pocount], LabelRole = "http://www.xbrl.org/2003/role/label" };
									curPrimaryEl.Children.AddRange(tuplePrimEl);
									if (prevPrimEl != null) curPrimaryEl.Children.Add(prevPrimEl);
									prevPrimEl = curPrimaryEl;
								}
								else
								{
									PrimaryElement curPrimaryEl = new PrimaryElement { ElHref = tupleElements[pocount], LabelRole = "http://www.xbrl.org/2003/role/label" };
									if (prevPrimEl != null) curPrimaryEl.Children.Add(prevPrimEl);
									prevPrimEl = curPrimaryEl;
								}
							}
							//assing the topmost level..
							allPrimElements.Add(prevPrimEl);

							List<PresentationArc> tempPresArcs = CreatePresentationArcs(allPrimElements);
							presArcs.AddRange(tempPresArcs);
						}
					}
					else
					{
						
						string colVert = curLyt.GetLeftPrimaryCol();
						string colHor = curLyt.GetLeftDomainCol();
						int rowVert = curLyt.GetTopPrimaryRow();
						int rowHor = curLyt.GetTopDomainRow();

						//DONE: Get layout start and end Date..
						DateTime LyrStartDt = GetPlaceholderValue.GetLayoutStartDate(ref curWs, ref curLyt);
						// DateTime.MinValue from the layout lookup means "not set"; the same
						// fallback applies to an empty or null scale or unit below.
						if (LyrStartDt == DateTime.MinValue) LyrStartDt = preload_GlbCurStartDT;
						DateTime LyrEndDt = GetPlaceholderValue.GetLayoutEndDate(ref curWs, ref curLyt);
						if (LyrEndDt == DateTime.MinValue) LyrEndDt = preload_GlbCurEndDT;

						string LyrScale = GetPlaceholderValue.GetLayoutScale(ref curWs, ref curLyt);
						if (LyrScale == null || LyrScale == "") LyrScale = preload_GlbScale;
						string LyrUnit = GetPlaceholderValue.GetLayoutUnit(ref curWs, ref curLyt);
						if (LyrUnit == null || LyrUnit == "") LyrUnit = preload_GlbUnit;

						// From curLyt get primary domain placeholder ...
						Placeholder primaryElPlaceholder = curLyt.GetPrecedencePlaceholder("#PRIM#");

						//This is already a check.. for Layouts wich does not have any Domain placeholders...

						LayoutTaxonomy curLayoutTax = new LayoutTaxonomy(curLyt);
						// By @Default GetLeftDomainElements will give Dimensions in Hierarchy..
						List<DomainElement> allDefinitionElements = new List<DomainElement>();
						List<DomainElement> leftDimDomElements = curLayoutTax.GetLeftDomainElements(ref curWs, ref allDefinitionElements);
						List<DomainElement> topDimDomElements = curLayoutTax.GetTopDomainElements(ref curWs);
						
						List<DomainElement> allDomainElements = new List<DomainElement>();
						allDomainElements.AddRange(leftDimDomElements);
						allDomainElements.AddRange(topDimDomElements);

						string curCbwHycArc = "";
						List<string> allDimRefs = new List<string>();
						//get Context Element....
						string ctxtEl = "";
						string DEIHref = "";
						// A consolidated or restated placeholder forces a new hypercube with a
						// "scenario" context, even when the layout already names a hypercube of
						// its own.
						if (GenerateTemplate.IsConsolidatedPlaceholderPresent(curLyt, ref ws, ref DEIHref) || GenerateTemplate.IsRestatedPlaceholderPresentInLayout(curLyt, ref ws, ref DEIHref))
						{
							if (!dctNewHypercubes.Keys.Contains(curLyt.LayoutAbsPrHref))
							{
								NewElement curHyc = new NewElement();
								// Numbering follows the whole shared NewHypercubes list, so if it
								// already holds two entries this one becomes "HypercubeTable3".
								string hcCount = (NewHypercubes.Count + 1).ToString();
								curHyc.ElType = "HypercubeElement";
								curHyc.ElName = "HypercubeTable" + hcCount;
								curHyc.Labels = new Dictionary<string, string>();
								curHyc.Labels.Add("http://www.xbrl.org/2003/role/label", "Hypercube Table" + hcCount);
								curHyc.ArabicLabels = new Dictionary<string, string>();

								curHyc.DataType = "http://www.xbrl.org/2003/instance:stringItemType";
								curHyc.PeriodType = "duration";
								
								NewHypercubes.Add(curHyc);
								dctNewHypercubes.Add(curLyt.LayoutAbsPrHref, curHyc.ElHref);

							}
							
							curCbwHycArc = dctNewHypercubes[curLyt.LayoutAbsPrHref];
							ctxtEl = "scenario";

						}
						else
						{
							// Without the consolidated or restated case, only a layout that has a
							// #DOM# placeholder takes its own hypercube; otherwise curCbwHycArc
							// stays "" and no definition link is built for it.
							foreach (Placeholder pHolder in curLyt.Placeholders)
							{
								if (pHolder.PlaceholderId == "#DOM#")
								{
									curCbwHycArc = curLyt.LayoutHycHref;
									ctxtEl = txm.GetContextElementForHypercubeByHref(curCbwHycArc);
									// A null context element from the taxonomy defaults to
									// "scenario", the same value used for generated hypercubes.
									if (ctxtEl == null) ctxtEl = "scenario";
									break;
								}
							}
						}
						
						// Even if No #DOM#.. but consolidated is present...
						foreach (Placeholder pHolder in curLyt.Placeholders)
						{
							if (pHolder.PlaceholderId == "#DOM#")
							{
								// Get the Hypercube for This Placholder..
								string CbwDimArc = curLyt.GetHycDimensionForDomainPlaceholder(pHolder, ref curWs);
								// The placeholder's reference is split on the
								// hypercube/dimension/domain separator, and index 1, the dimension
								// href, is kept for the hypercube-dimension arcs.
								string[] arrDimArc = Regex.Split(CbwDimArc, DomainElement.S_HycDimDom);
								allDimRefs.Add(arrDimArc[1]);
							}
						}
						
						// The Contains check keeps allHycs free of repeats, so the empty string
						// that marks "no hypercube" is added at most once.
						if (!allHycs.Contains(curCbwHycArc)) allHycs.Add(curCbwHycArc);
						// Get #STDT# placeholder
						Placeholder plt_StartDate = curLyt.GetPrecedencePlaceholder("#STDT#");
						Placeholder plt_EndDate = curLyt.GetPrecedencePlaceholder("#ENDT#");
						Placeholder plt_Unit = curLyt.GetPrecedencePlaceholder("#UN#");
						Placeholder plt_Scale = curLyt.GetPrecedencePlaceholder("#SCL#");
						
						if (_WithExtension)
						{
							// Get all leftside Primary Elements..
							List<PrimaryElement> allPrimLeft = new List<PrimaryElement>();
							List<PrimaryElement> allPrimTop = new List<PrimaryElement>();

							// The vertical branch reads through the precedence #PRIM# placeholder
							// taken earlier, while the horizontal branch passes the placeholder
							// from this loop.
							foreach (Placeholder pHolder in curLyt.Placeholders)
							{
								if (pHolder.PlaceholderId == "#PRIM#")
								{
									if (curLyt.IsPlaceholderVertical(pHolder))
									{
										allPrimLeft = curLayoutTax.GetLeftPrimaryElements(ref curWs, primaryElPlaceholder);
										if (allPrimLeft == null) allPrimLeft = new List<PrimaryElement>(); // this is an unppossible condition
									}
									else if (curLyt.IsPlaceholderHorizontal(pHolder))
									{
										allPrimTop = curLayoutTax.GetTopPrimaryElements(ref curWs, pHolder);
										if (allPrimTop == null) allPrimTop = new List<PrimaryElement>();
									}
								}
							}

							List<PrimaryElement> allPrimaryElements = new List<PrimaryElement>();
							string newSource = "";
							if (curLyt.LayoutAbsPrHref != null)
							{
								string[] layHref = Regex.Split(curLyt.LayoutAbsPrHref, "::");
								// The hypercube arcs hang from the parent of the last path
								// segment. "A::B::C" gives "B", and a one-segment path gives that
								// segment.
								if (layHref.Length == 1) newSource = layHref[0]; else newSource = layHref[layHref.Length - 2];
								
								PrimaryElement prevPrimEl = null;
								// Builds the same parent chain as the tuple case, except that the
								// deepest element takes both the left and the top primary elements
								// as its children.
								for (int cnt = layHref.Length - 1; cnt >= 0; cnt--)
								{
									if (cnt == layHref.Length - 1)
									{
										PrimaryElement curPrimaryEl = new PrimaryElement { ElHref = layHref[cnt], LabelRole = "http://www.xbrl.org/2003/role/label" };
										curPrimaryEl.Children.AddRange(allPrimLeft);
										curPrimaryEl.Children.AddRange(allPrimTop);
										if (prevPrimEl != null) curPrimaryEl.Children.Add(prevPrimEl);
										prevPrimEl = curPrimaryEl;
									}
									else
									{
										PrimaryElement curPrimaryEl = new PrimaryElement { ElHref = layHref[cnt], LabelRole = "http://www.xbrl.org/2003/role/label" };
										if (prevPrimEl != null) curPrimaryEl.Children.Add(prevPrimEl);
										prevPrimEl = curPrimaryEl;
									}
								}
								//assing the topmost level..
								allPrimaryElements.Add(prevPrimEl);
							}

							List<PresentationArc> tempPresArcs = CreatePresentationArcs(allPrimaryElements);
							List<PresentationArc> allPresArcs = new List<PresentationArc>();
							allPresArcs.AddRange(tempPresArcs);
							
							List<DefinitionArc> dimDefArcs = null;
							if (curCbwHycArc != "")
							{
								//  This is only when there is dimension
								dimDefArcs = CreateDefinitionArcs(curCbwHycArc, allDimRefs, allDomainElements, ref tempdefaultDefArcs);
								//  Report is given on Single Hypercube table...
								PresentationArc hycPresArc = new PresentationArc();
								hycPresArc.FromHref = newSource;
								hycPresArc.FromLabel = newSource.GetLocatorLabelFromHref();
								hycPresArc.ToHref = curCbwHycArc;
								hycPresArc.ToLabel = curCbwHycArc.GetLocatorLabelFromHref();
								hycPresArc.ArcRole = "http://www.xbrl.org/2003/arcrole/parent-child";
								// This order puts the hypercube after every primary element at
								// that level. For example, 3 left and 2 top primaries give order
								// 6.
								hycPresArc.Order = (double)(allPrimLeft.Count + allPrimTop.Count + 1);
								// Inserted first in the list, so the source-to-hypercube arc comes
								// ahead of the primary arcs, which are followed by the copies of
								// the dimension arcs.
								allPresArcs.Insert(0, hycPresArc);
								allPresArcs.AddRange(GetPresentationArcFromDefinitonArcs(dimDefArcs));
								
								//for Definition arcs
								List<DefinitionArc> allDefArcs = new List<DefinitionArc>();
								// The primary presentation tree is mirrored as domain-member arcs,
								// so the definition link carries the same primary hierarchy that
								// the "all" arc ties to the hypercube.
								allDefArcs.AddRange(GetDefinitionArcFromPresetationArcs(tempPresArcs));
								DefinitionArc hycDefArc = new DefinitionArc();
								hycDefArc.FromHref = newSource;
								hycDefArc.FromLabel = newSource.GetLocatorLabelFromHref();
								hycDefArc.ToHref = curCbwHycArc;
								hycDefArc.ToLabel = curCbwHycArc.GetLocatorLabelFromHref();
								hycDefArc.ArcRole = "http://xbrl.org/int/dim/arcrole/all";
								hycDefArc.ContextElement = ctxtEl;
								hycDefArc.Order = (double)(allPrimLeft.Count + allPrimTop.Count + 1);
								allDefArcs.Insert(0, hycDefArc);
								allDefArcs.AddRange(dimDefArcs);
								DefinitionLink curDefLink = new DefinitionLink();
								curDefLink.Title = RoleName;
								// The first definition link on the sheet uses the plain role name;
								// later ones add the suffix from defCount.Chr(), so their role
								// URIs do not collide.
								if (defCount > 0) curDefLink.Title = RoleName + defCount.Chr(); else curDefLink.Title = RoleName;
								defCount++;
								curDefLink.Role = gd.Namespace + "/role/" + curDefLink.Title;
								curDefLink.DefArcs = allDefArcs;
								tempDfLinks.Add(curDefLink);
							}
							
							//============ NEW C A L C U L A T I O N  L I N K  P A R T ===================//
							//Get Calculation Link and Arrcs
							List<CalculationArc> calcArcs = curLayoutTax.GetCalculationArcs(ref curWs, false);
							if (calcArcs != null && calcArcs.Count > 0)
							{
								CalculationLink curCalcLink = new CalculationLink();
								curCalcLink.Title = RoleName;
								if (calcCount > 0) curCalcLink.Title = RoleName + calcCount.Chr(); else curCalcLink.Title = RoleName;
								calcCount++;
								curCalcLink.Role = gd.Namespace + "/role/" + curCalcLink.Title;
								curCalcLink.CalcArcs = calcArcs;
								tempCaLinks.Add(curCalcLink);
							}

							//====================== NEW P R E S E N T A T I O N  L I N K  P A R T ========//
							foreach (PresentationArc pa in allPresArcs)
							{
								bool fRepeat = true;

								foreach (PresentationArc fpa in presArcs)
								{
									if (fpa.FromHref == pa.FromHref && fpa.ToHref == pa.ToHref && fpa.PreferredLabel == pa.PreferredLabel)
									{
										fRepeat = false;
										break;
									}
								}
								if (fRepeat) presArcs.Add(pa);
							}
						}
					}
				}

				// One presentation link per sheet, titled with the bare role name, holds the
				// deduplicated arcs of every layout.
				if (_WithExtension)
				{
					PresentationLink curPrLink = new PresentationLink();
					curPrLink.Title = RoleName;
					curPrLink.Role = gd.Namespace + "/role/" + curPrLink.Title;
					curPrLink.PresArcs = presArcs;
					tempPrLinks.Add(curPrLink);
				}
			}
			catch { throw; }
		}

		List<PresentationArc> CreatePresentationArcs(List<PrimaryElement> AllPrimEls)
		{
			// Replaces the shared list instead of clearing it, so a list returned by an earlier
			// call keeps its contents.
			m_PresArcs = new List<PresentationArc>();
			foreach (PrimaryElement prel in AllPrimEls)
			{
				CreatePresentationArcsRecursive(prel, "");
			}
			return m_PresArcs;
		}

		/// <summary>
		/// Emits one parent-child arc per child, depth first. Order restarts at 1 under each
		/// parent, and a child's arcs use the parent's final locator label as their from label.
		/// </summary>
		void CreatePresentationArcsRecursive(PrimaryElement prel, string fromLabel)
		{
			int i = 1;
			foreach (PrimaryElement chpel in prel.Children)
			{
				PresentationArc curPresArc = new PresentationArc();
				curPresArc.FromHref = prel.ElHref;
				
				// An empty fromLabel marks the root, whose label comes from its href; deeper calls
				// pass down the label made for the arc above, which may carry a role suffix.
				if (fromLabel == "") curPresArc.FromLabel = prel.ElHref.GetLocatorLabelFromHref();
				else curPresArc.FromLabel = fromLabel;
				
				curPresArc.ToHref = chpel.ElHref;
				curPresArc.ToLabel = chpel.ElHref.GetLocatorLabelFromHref();

				// A non-standard label role adds its last segment to the locator label. For
				// example, a ".../role/totalLabel" child X becomes "X_totalLabel", which keeps it
				// apart from X under the standard label.
				if (chpel.LabelRole != null && chpel.LabelRole != "" && chpel.LabelRole != "http://www.xbrl.org/2003/role/label")
				{
					string[] arrRole = chpel.LabelRole.Split('/');
					curPresArc.ToLabel = curPresArc.ToLabel + "_" + arrRole[arrRole.Length - 1];
				}

				curPresArc.PreferredLabel = chpel.LabelRole;
				curPresArc.ArcRole = "http://www.xbrl.org/2003/arcrole/parent-child";
				curPresArc.Order = (double)(i++);
				m_PresArcs.Add(curPresArc);
				CreatePresentationArcsRecursive(chpel, curPresArc.ToLabel);
			}
		}

		/// <summary>
		/// For each dimension, in order, this adds a hypercube-dimension arc, a dimension-domain
		/// arc to the dimension's root domain, and domain-member arcs from that root to the
		/// matching domain elements. A dimension-default arc goes into the shared defaultDefArcs
		/// only the first time that dimension appears there.
		/// </summary>
		List<DefinitionArc> CreateDefinitionArcs(string hycArc, List<string> dimRefs, List<DomainElement> AllDomainElements, ref List<DefinitionArc> defaultDefArcs)
		{
			m_DefArcs = new List<DefinitionArc>();
			TaxonomyManaging Txm = new TaxonomyManaging();
			int i = 1;
			foreach (string dimref in dimRefs)
			{
				DefinitionArc curDefArc = new DefinitionArc();
				curDefArc.ArcRole = "http://xbrl.org/int/dim/arcrole/hypercube-dimension";
				curDefArc.FromHref = hycArc;
				curDefArc.FromLabel = hycArc.GetLocatorLabelFromHref();
				curDefArc.ToHref = dimref;
				curDefArc.ToLabel = dimref.GetLocatorLabelFromHref();
				curDefArc.Order = (double)(i++);

				m_DefArcs.Add(curDefArc);

				//# SInCE dimension domain relationship is the relationship to the root of this is this..
				
				string DefaultElement = "";
				DefinitionArc ddd = new DefinitionArc();
				ddd.ArcRole = "http://xbrl.org/int/dim/arcrole/dimension-domain";
				ddd.FromHref = dimref;
				ddd.FromLabel = dimref.GetLocatorLabelFromHref();

				if (!dimref.IsHrefNewElement())
				{
					// Existing dimensions take their root domain from the loaded taxonomy; new
					// ones get a name made from the dimension label plus "Domain".
					DefaultElement = Txm.GetAbstractDomainForDimension(dimref);
				}
				else
				{
					DefaultElement = dimref.GetLocatorLabelFromHref() + "Domain";
				}

				ddd.ToHref = DefaultElement;
				ddd.ToLabel = DefaultElement.GetLocatorLabelFromHref();
				ddd.Order = 1;
				m_DefArcs.Add(ddd);

				//For dimension defaults.. Nota arc for every DuifDdm
				bool FNotRepeated = true;
				// Any existing default arc from this dimension suppresses a new one, so each
				// dimension has at most one default across all sheets that share the list.
				foreach (DefinitionArc cda in defaultDefArcs)
				{
					if (cda.FromHref == dimref)
					{
						FNotRepeated = false;
						break;
					}
				}
				if (FNotRepeated)
				{
					DefinitionArc curDefDimDefArc = new DefinitionArc();
					curDefDimDefArc.FromHref = dimref;
					curDefDimDefArc.FromLabel = dimref.GetLocatorLabelFromHref();
					curDefDimDefArc.ArcRole = "http://xbrl.org/int/dim/arcrole/dimension-default";
					curDefDimDefArc.ToHref = DefaultElement;
					curDefDimDefArc.ToLabel = DefaultElement.GetLocatorLabelFromHref();
					// Default arcs are numbered across the whole shared list, not per call.
					curDefDimDefArc.Order = defaultDefArcs.Count + 1;
					defaultDefArcs.Add(curDefDimDefArc);

				}
				
				// Now get all the dim->domains by dimension reference
				int j = 1;
				foreach (DomainElement dme in AllDomainElements)
				{
					if (dme.DimHref == dimref)
					{
						//check if this Domain->Domain is Already Added
						bool fRepeated = false;
						// The only arcs here that start at the dimension are the dimension-domain
						// ones, so this skips a domain element whose href is the dimension's root
						// domain. That stops the root from also appearing as its own member.
						foreach (DefinitionArc zzz in m_DefArcs)
						{
							if (zzz.ToHref == dme.DomHref && zzz.FromHref == dme.DimHref)
							{
								fRepeated = true;
							}
						}
						if (fRepeated) continue; //Not a new thing.. So forget about it..
						
						DefinitionArc curDomDomArc = new DefinitionArc();
						curDomDomArc.ArcRole = "http://xbrl.org/int/dim/arcrole/domain-member";
						curDomDomArc.FromHref = DefaultElement;
						curDomDomArc.FromLabel = DefaultElement.GetLocatorLabelFromHref();
						curDomDomArc.ToHref = dme.DomHref;
						curDomDomArc.ToLabel = dme.DomHref.GetLocatorLabelFromHref();
						// Member order restarts at 1 for each dimension and follows the order of
						// AllDomainElements, left-side elements first.
						curDomDomArc.Order = j++;
						m_DefArcs.Add(curDomDomArc);
					}
				}
			}
			return m_DefArcs;
		}
		// There is slight issue.. regarding from label.. need to check.....
		List<PresentationArc> GetPresentationArcFromDefinitonArcs(List<DefinitionArc> definitionArcs)
		{
			List<PresentationArc> PresArcs = new List<PresentationArc>();
			foreach (DefinitionArc da in definitionArcs)
			{
				PresentationArc curPresArc = new PresentationArc();
				curPresArc.FromHref = da.FromHref;
				curPresArc.FromLabel = da.FromLabel;
				curPresArc.ToHref = da.ToHref;
				curPresArc.ToLabel = da.ToLabel;
				curPresArc.ArcRole = "http://www.xbrl.org/2003/arcrole/parent-child";
				PresArcs.Add(curPresArc);
			}
			return PresArcs;
		}

		// There is slight issue.. regarding from label.. need to check.....
		List<DefinitionArc> GetDefinitionArcFromPresetationArcs(List<PresentationArc> presentationArcs)
		{
			List<DefinitionArc> DefArcs = new List<DefinitionArc>();
			int i = 1;
			foreach (PresentationArc pa in presentationArcs)
			{
				DefinitionArc curDefArc = new DefinitionArc();
				curDefArc.FromHref = pa.FromHref;
				curDefArc.FromLabel = pa.FromLabel;
				curDefArc.ToHref = pa.ToHref;
				curDefArc.ToLabel = pa.ToLabel;
				curDefArc.ArcRole ="http://xbrl.org/int/dim/arcrole/domain-member";
				curDefArc.Order = i++;
				DefArcs.Add(curDefArc);
			}
			return DefArcs;
		}

		/// <summary>
		/// Reads one tuple path per column of the table placeholder from the tuple relation row,
		/// splits it on ":", and returns one element chain per column in column order.
		/// </summary>
		private List<PrimaryElement> GetTupleElements(LayoutDetails lyt, ref Worksheet curWs)
		{
			int tupleRelationRow = lyt.GetTupleRelationRow();
			List<PrimaryElement> allPrimElements = new List<PrimaryElement>();
			for (int colCount = lyt.TablePlaceholder.StartCol.Asc(); colCount <= lyt.TablePlaceholder.EndCol.Asc(); colCount++)
			{
				PrimaryElement prevPrimEl = null;
				string[] tupleElements = Regex.Split(curWs.Range[colCount.Chr() + tupleRelationRow].Value2.ToString(), ":");
				GetTupleElementRecursive(ref prevPrimEl, tupleElements, 0);
				//Add thsi at the end of the list
				allPrimElements.Add(prevPrimEl);
			}
			return allPrimElements;
		}

		/// <summary>
		/// Builds a single chain from the segments. The first segment becomes the root through
		/// chPel. Each middle segment is added as a child and the call recurses on it from the next
		/// index, then stops. The last segment is added under the current parent. For "A:B:C", A is
		/// the root, B is A's child and C is B's child.
		/// </summary>
		private void GetTupleElementRecursive(ref PrimaryElement chPel, string[] rel, int startcnt)
		{
			for (int eCount = startcnt; eCount < rel.Length; eCount++)
			{
				// Each element's standard label text is looked up from the taxonomy as it is
				// created.
				PrimaryElement curPrimaryEl = new PrimaryElement { ElHref = rel[eCount], LabelRole = "http://www.xbrl.org/2003/role/label", LabelValue = txm.GetLabelValue(rel[eCount], "http://www.xbrl.org/2003/role/label") };
				if (eCount == rel.Length - 1)
				{
					chPel.Children.Add(curPrimaryEl);
				}
				if (chPel == null)
				{
					chPel = curPrimaryEl;
				}
				else
				{
					if (eCount != rel.Length - 1)
					{
						chPel.Children.Add(curPrimaryEl);
						// Advances past the element just added, so the recursive call starts at
						// its child segment; the break that follows stops this level from walking
						// the rest again.
						eCount++;
						GetTupleElementRecursive(ref curPrimaryEl, rel, eCount);
						break;
					}
				}
			}
		}
	}
}
