/*
 * Reads business-rule results from an XML file into BusinessError objects. Each Rule element that
 * has at least one nested element becomes one object, holding a severity and one
 * BusinessRuleErrMesg per nested element, built from that element's attributes. GetBusinessError
 * uses no state of the instance it is called on, so any new BusinessError can serve to call it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO;


namespace braroMex.braroMexCore.Classes
{
    public class BusinessError
    {
        private string _ruleId;
        private string _errType;
        private List<BusinessRuleErrMesg> _lstRuleErrMsg;

        public string ruleId
        {
            get { return _ruleId; }
            set { _ruleId = value; }
        }

        public string errType
        {
            get { return _errType; }
            set { _errType = value; }
        }

        public List<BusinessRuleErrMesg> lstRuleErrMsg
        {
            get { return _lstRuleErrMsg; }
            set { _lstRuleErrMsg = value; }
        }

        /// <summary>
        /// Starting with an empty list means an instance built by hand can take messages without a
        /// null check.
        /// </summary>
        public BusinessError()
        {
            lstRuleErrMsg = new List<BusinessRuleErrMesg>();
        }

        /// <summary>
        /// Returns an empty list when strPath does not name an existing file. If an element lacks
        /// any attribute read below, .Value throws NullReferenceException, which is not caught
        /// here.
        /// </summary>
        public List<BusinessError> GetBusinessError(String strPath)
        {
            List<BusinessError> lstBusinessError = new List<BusinessError>();
            if (File.Exists(strPath))
            {
                XDocument objXmlDoc = XDocument.Load(strPath);
                foreach (var xmlElement in objXmlDoc.Descendants("Rule"))
                {
                    BusinessError objBusinessRule = new BusinessError();
                    List<BusinessRuleErrMesg> lstBusinessRuleErrMsg = new List<BusinessRuleErrMesg>();
                    objBusinessRule.ruleId = xmlElement.Attribute("Id").Value;
                    // The match is exact and case-sensitive: Type "Possible" gives "Warning",
                    // while "possible" or any other value gives "Error".
                    if (xmlElement.Attribute("Type").Value == "Possible")
                    {
                        objBusinessRule.errType = "Warning";
                    }
                    else
                    {
                        objBusinessRule.errType = "Error";
                    }
                    // Descendants walks nested elements at every depth, not just direct children,
                    // so each of them must carry all four attributes.
                    foreach (var item in xmlElement.Descendants())
                    {
                        BusinessRuleErrMesg objRuleErrMessage = new BusinessRuleErrMesg();
                        objRuleErrMessage.ElementId = item.Attribute("ElementId").Value;
                        objRuleErrMessage.contextRef = item.Attribute("contextRef").Value;
                        objRuleErrMessage.ErrMessage = item.Attribute("ErrMessage").Value;
                        objRuleErrMessage.ElrName = item.Attribute("ELRName").Value;
                        lstBusinessRuleErrMsg.Add(objRuleErrMessage);
                    }
                    // A Rule with no nested elements is left out of the result rather than
                    // returned with an empty message list.
                    if (lstBusinessRuleErrMsg.Count > 0)
                    {
                        objBusinessRule.lstRuleErrMsg = lstBusinessRuleErrMsg;
                        lstBusinessError.Add(objBusinessRule);
                    }

                }
            }
            return lstBusinessError;
        }
    }

    public class BusinessRuleErrMesg
    {


        private string _ElementId;
        private string _contextRef;
        private string _ErrMessage;
        private string _ElrName;
        private List<string> _CellAddress;

        public string ElementId
        {
            get { return _ElementId; }
            set { _ElementId = value; }
        }

        public string contextRef
        {
            get { return _contextRef; }
            set { _contextRef = value; }
        }

        public string ErrMessage
        {
            get { return _ErrMessage; }
            set { _ErrMessage = value; }
        }

        public string ElrName
        {
            get { return _ElrName; }
            set { _ElrName = value; }
        }

        public List<string> CellAddress
        {
            get { return _CellAddress; }
            set { _CellAddress = value; }
        }

        /// <summary>
        /// CellAddress starts empty and is not filled by GetBusinessError.
        /// </summary>
        public BusinessRuleErrMesg()
        {
            CellAddress = new List<string>();
        }


    }
}
