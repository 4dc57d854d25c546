/*
 * Holds one presentation extended link: its role URI, its title and its arcs. PresArcs starts as
 * an empty list. After ReadPresentationLinkbase it holds the tree roots, and
 * WritePresentationLinkbase serializes it as a flat arc list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TaxonomyLoader
{
    [Serializable]
    public class PresentationLink
    {
        private string _Role;
        private string _Title;
        private List<PresentationArc> _PresArcs;

        public string Role
        {
            get
            {
                return _Role;
            }
            set
            {
                _Role = value;
            }
        }

        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
            }
        }

        public List<PresentationArc> PresArcs
        {
            get
            {
                return _PresArcs;
            }
            set
            {
                _PresArcs = value;
            }
        }
        public PresentationLink()
        {
            PresArcs = new List<PresentationArc>();
        }
    }
}
