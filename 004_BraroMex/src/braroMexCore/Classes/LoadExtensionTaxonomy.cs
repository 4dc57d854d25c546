using System.Collections.Generic;
using System.Linq;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    class LoadExtensionTaxonomy
    {
        static TaxonomyManaging txm = new TaxonomyLoader.TaxonomyManaging();
       
        static List<PresentationLink> prsLinks = null;
        static List<TaxonomyLoader.PresentationArc> m_Pracs = null;
        public static void LoadExtendedPresentation(string path)
        {
            var prsClasses = new PresentationClasses();
            var retrievedPresLinkbase = prsClasses.ReadPresentationLinkbase(path);
            prsLinks = retrievedPresLinkbase.PresentationLinks;
        }

        /// <summary>
        /// Returns Flat List of Presentation Arcs. Concat of a Pres Link element and the Child Elements (according to Presentation Arcs)
        /// </summary>
        /// <param name="elrPart">part of the Element Link Role of the pres link to specifiy pres linkbase</param>
        public static List<PresentationArc> GetFlatPresentationArcsExtended(string elrPart, bool getRootElement)
        {
            // Each call starts a new list, so a list returned by an earlier call is not changed by
            // later calls.
            m_Pracs = null;
            m_Pracs = new List<PresentationArc>();
            // prsLinks must first be set by LoadExtendedPresentation or SetBlank; iterating it
            // while still null throws.
            foreach (PresentationLink prsLink in prsLinks)
            {
                // Every link whose role part matches contributes, so arcs from several links are
                // concatenated in link order.
                if (prsLink.Role.ElrPart() == elrPart)
                {
                    foreach (PresentationArc prac in prsLink.PresArcs)
                    {
                        // getRootElement only decides whether the top-level arcs of a matching
                        // link are added; their descendants are always added, each parent before
                        // its children.
                        GetPresentationArcsRecursive(prac, getRootElement);
                    }
                }
            }
            return m_Pracs;
        }

        /// <summary>
        /// Get all childrens to a particular element from a presentation arc
        /// </summary>
        private static void GetPresentationArcsRecursive(PresentationArc prac, bool toAdd)
        {
            if (toAdd)
                m_Pracs.Add(prac);
            foreach (PresentationArc childPrac in prac.Children)
            {
                GetPresentationArcsRecursive(childPrac, true);
            }
        }

        /// <summary>
        /// returns list of line items from a particular presentationelrpart
        /// </summary>
        public static List<string> GetLineItemsFromPresentationArcs(string elrPart, bool getRootElement)
        {
            List<string> lineItems = new List<string>();
            var pracs = GetFlatPresentationArcsExtended(elrPart, getRootElement);
            if (pracs != null && pracs.Count > 0)
            {
                foreach (var i in pracs)
                {
                    XsdElement elementDetail = txm.GetElementDetailByHref(i.ToHref);
                    if (elementDetail.SubstitutionGroup != "http://www.xbrl.org/2003/instance:item" || elementDetail.IsAbstract)
                    {
                        //skiping the tax instance items and abstract elements
                    }
                    else
                    {
                        // Order follows the flattened arcs and duplicates are kept.
                        lineItems.Add(elementDetail.Id);
                    }
                }
            }
            return lineItems;
        }

        public static void SetBlank()
        {
            prsLinks = new List<PresentationLink>();
        }

        public static bool IsPresentationBlank()
        {
            // Both never loaded (null) and cleared by SetBlank (empty) count as blank.
            if (prsLinks == null || prsLinks.Count == 0)
            {
                return true;
            }
            return false;
        }

        public static List<string> GetExtendedPresentationRoleUris()
        {
            List<string> roleUris = new List<string>();
            foreach (PresentationLink prsLk in prsLinks)
            {
                roleUris.Add(prsLk.Role);
            }
            return roleUris;
        }
    }
}
