/*
 * Holds what ReadPresentationLinkbase extracts from one presentation linkbase file: the
 * presentation links with their arc trees, the roleRef entries, and the sheet lists from the
 * FillData and FullView comments. The two Has flags show whether the matching comment was present,
 * which tells a file without the comment apart from one whose comment lists no sheets. ArcRoles,
 * XmlPrefNs, FileName and SchemaFileName are not filled by the reader and stay null unless set
 * elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace TaxonomyLoader
{
    [Serializable]
    public class PresentationLinkbase
    {
        private List<PresentationLink> _PresentationLinks;
        private List<RoleRef> _Roles;
        private List<ArcRoleRef> _ArcRoles;
        private List<PrefNs> _XmlPrefNs;
        private string _FileName;
        private string _SchemaFileName;

        private Boolean _hasFillDataComment;
        /// <summary>
        /// Sheet names read from the FillData comment, trimmed, with empty entries dropped; exposed
        /// as FilledDataElrs.
        /// </summary>
        private List<String> _FillDataElrs;
        private Boolean _hasFullViewComment;
        /// <summary>
        /// Sheet names read from the FullView comment, handled the same way as the FillData list.
        /// </summary>
        private List<String> _FullViewElrs;

        public List<PresentationLink> PresentationLinks
        {
            get
            {
                return _PresentationLinks;
            }
            set
            {
                _PresentationLinks = value;
            }
        }
        public List<RoleRef> Roles
        {
            get
            {
                return _Roles;
            }
            set
            {
                _Roles = value;
            }
        }

        public List<ArcRoleRef> ArcRoles
        {
            get
            {
                return _ArcRoles;
            }
            set
            {
                _ArcRoles = value;
            }
        }

        public List<PrefNs> XmlPrefNs
        {
            get
            {
                return _XmlPrefNs;
            }
            set
            {
                _XmlPrefNs = value;
            }
        }

        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
            }
        }

        public string SchemaFileName
        {
            get { return _SchemaFileName; }
            set { _SchemaFileName = value; }
        }

        public Boolean HasFillDataComment
        {
            get { return _hasFillDataComment; }
            set { _hasFillDataComment = value; }
        }

        public List<String> FilledDataElrs
        {
            get { return _FillDataElrs; }
            set { _FillDataElrs = value; }
        }

        public Boolean HasFullViewComment
        {
            get { return _hasFullViewComment; }
            set { _hasFullViewComment = value; }
        }

        public List<String> FullViewElrs
        {
            get { return _FullViewElrs; }
            set { _FullViewElrs = value; }
        }


    }
}
