/*
 * Runs a keyword search over the loaded taxonomy. Label texts that contain every search word give
 * their FromHref, collected in href2. The presentation, calculation and definition links are then
 * scanned for arcs pointing at those hrefs. SearchPresentation starts the chain and calls
 * SearchCalculation, which calls SearchDefination. Results go into hs, keyed by link role plus the
 * kind of link. The scans share the fields href, Role, temp and Roleval, so one search must finish
 * before another starts on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaxonomyLoader
{
    [Serializable]
    public class TaxonomySearch
    {
        // Searching the Matching word
        public Boolean MatchString(String Source, String strMatch)
        {
            // Every word in strMatch must occur in Source, ignoring case, and each match is cut
            // out of Source before the next word is checked. So a repeated word must occur that
            // many times: "total total" fails against "total assets". Example: "assets total"
            // against "Total Current Assets" matches "assets", leaves "total current ", then
            // matches "total" and returns true. An empty word from a double space always matches.
            strMatch = strMatch.ToLower();
            Source = Source.ToLower();
            string[] match = strMatch.Split(' ');            
            for (int xx = match.Count(), i = 0; i < xx; i++)
            {
                if (!Source.ToLower().Contains(match[i]))
                {
                    return false;
                }
                else
                {
                    Source = Source.Remove(Source.IndexOf(match[i]), match[i].Length);
                }
            }
            return true;
        }

        /// <summary>
        /// Hrefs of concepts whose labels matched; nothing in this class clears it, so results
        /// build up across searches on the same instance.
        /// </summary>
        private List<string> href2 = new List<string>();
        // Finding the Elements related to the Search
        public void GetElementDetailByHref(String Srch)
        {
            foreach (LabelLinkbaseData tmpLbl in TaxonomyManaging._DTS.LabelLinkbaseData)                     
            {
                 foreach (LabelArc label in tmpLbl.LabelArcs)
                 {
                           
                     if (MatchString(label.LabelValue, Srch))
                     {
                         if (!href2.Contains(label.FromHref))
                         {
                             href2.Add(label.FromHref);
                         }
                     }
                 }
            }
        }

        private Boolean Roleval = false;
        private List<string> temp = null;
        /// <summary>
        /// Maps "role :Presentation", "role :Calculation" or "role :Defination" to the list of
        /// matching hrefs found in that link.
        /// </summary>
        public Dictionary<string, List<string>> hs = new Dictionary<string, List<string>>();

        // To Find Search Results in Presentations
        public void SearchPresentation(String Srch)
        {
            GetElementDetailByHref(Srch);
            foreach (string tstr in href2)
            {
                // The recursive walkers compare against this field rather than a parameter, so it
                // must be set before walking.
                href = tstr;
                foreach (PresentationLinkbase pr in TaxonomyManaging._DTS.PresentationLinkbases)
                {
                    foreach (PresentationLink p in pr.PresentationLinks)
                    {
                        Role = p.Role;                        
                        // temp and Roleval are reset for each link, so one entry covers every
                        // match across all trees of that link.
                        temp = new List<string>();
                            Roleval = false;
                        foreach (PresentationArc prac in p.PresArcs)
                        {                          
                         FindPresRec(prac);
                                                          
                        }
                        if (Roleval)
                        {
                                try
                                {
                                    // Add throws on a key that already exists and the catch
                                    // ignores it. A role therefore keeps the list from the first
                                    // href that matched in it, and later hrefs matching the same
                                    // role are not recorded.
                                    hs.Add(Role+" :Presentation", temp);
                                }
                                catch 
                                {
                                    // To Ignore duplicate elemments
                                }
                                
                           

                        }
                    }
                }
            }
            SearchCalculation();
        }

        /// <summary>
        /// Checks the node and then every descendant without stopping early, so a concept that
        /// appears twice in a tree is added to temp twice.
        /// </summary>
        private void FindPresRec(PresentationArc prc)
        {
            if (prc.ToHref == href)
            {
                temp.Add(prc.ToHref.ToString());
                Roleval = true;
                
            }
            foreach (PresentationArc pa in prc.Children)
            {
                FindPresRec(pa);
            }
        }

        private string href;
        private string Role;

        // To get the matching elemments in Calculation relations
        public void SearchCalculation()
        {
            foreach (string tstr in href2)
            {
                href = tstr;
                foreach (CalculationLinkbase cr in TaxonomyManaging._DTS.CalculationLinkbases)
                {
                    foreach (CalculationLink c in cr.CalculationLinks)
                    {
                        // Unlike the presentation scan, a result is decided per top arc. temp and
                        // Roleval are reset for each arc, and because duplicate keys are ignored
                        // only the first matching arc of a link is kept.
                        foreach (CalculationArc ca in c.CalcArcs)
                        {
                            Role = c.Role;                            
                            temp = new List<string>();
                            Roleval = false; // not the presentation search's last answer
                            // When the top arc itself matches, its children are not searched.
                            if (ca.ToHref == href)
                            {
                                temp.Add(ca.ToHref.ToString());
                                Roleval = true;
                               
                            }
                            else
                            {
                                foreach(CalculationArc cr2 in ca.Children)
                                {
                                    funcrecurse2(cr2);
 
                                }

                                
                            }
                                if (Roleval)
                                {
                                    try
                                    {
                                        hs.Add(Role+" :Calculation", temp);
                                    }
                                    catch 
                                    {
                                        // To Ignore duplicate elemments
                                    }
                                    Roleval = false;
                                }
                        }
                    }
                }
            }
            SearchDefination();
        }

        /// <summary>
        /// Marks a match at this arc and then walks all of its children; the extra braces only form
        /// a block and do not change the flow.
        /// </summary>
        private void funcrecurse2(CalculationArc retvalue)
        {
            if (retvalue.ToHref == href)
            {
                temp.Add(retvalue.ToHref.ToString());
                Roleval = true;
            }
            {
                for (int iterator = 0; iterator < retvalue.Children.Count; iterator++)
                {
                    funcrecurse2(retvalue.Children[iterator]);
                }
            }
            
        }

        // Search in the Definations
        public void SearchDefination()
        {
            foreach (string tstr in href2)
            {
                href = tstr;
                foreach (DefinitionLinkbase lr in TaxonomyManaging._DTS.DefinitionLinkbases)
                {
                    foreach (DefinitionLink l in lr.DefinitionLinks)
                    {
                        foreach (DefinitionArc da in l.DefArcs)
                        {
                            // Roleval is not reset here, but each branch that records a result
                            // resets it right after, and SearchCalculation leaves it false when it
                            // finishes. This works only because SearchDefination runs after
                            // SearchCalculation.
                            Role = l.Role;                            
                            temp = new List<string>();
                            if (da.ToHref == href)
                            {
                                temp.Add(da.ToHref.ToString());
                                Roleval = true;
                                
                            }
                            else
                            {
                                foreach(DefinitionArc da2 in  da.Children)
                                {
                                    funcrecurse3(da2);
                                }
                            }
                                if (Roleval)
                                {
                                    try
                                    {
                                        hs.Add(Role+" :Defination", temp);
                                    }
                                    catch
                                    {
                                        // To Ignore duplicate elemments
                                    }
                                    Roleval = false;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same depth-first check as funcrecurse2, applied to definition arcs.
        /// </summary>
        private void funcrecurse3(DefinitionArc retvalue)
        {
            if (retvalue.ToHref == href)
            {
                temp.Add(retvalue.ToHref.ToString());
                Roleval = true;
            }
            {
                for (int iterator = 0; iterator < retvalue.Children.Count; iterator++)
                {
                    funcrecurse3(retvalue.Children[iterator] );
                }
            }

        } 
    }
}
