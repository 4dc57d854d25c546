/*
 * Holds one reporting period, a start and end date, with the element names tied to it, a restated
 * flag and a company-report flag. GetDateString turns the period and the company flag into an
 * underscore-joined text key.
 */
using System;
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    class DateValue
    {      
        private DateTime startDate;
        private DateTime endDate;
        private List<string> elements;
        private bool isRestated;
        private bool isCompanyReport;

        public DateTime StartDate 
        { 
            get 
            { 
                return startDate; 
            } 
            set 
            { 
                startDate = value; 
            } 
        }

        public DateTime EndDate 
        { 
            get 
            { 
                return endDate; 
            } 
            set 
            { 
                endDate = value; 
            } 
        }

        public List<string> Elements 
        { 
            get 
            { 
                return elements; 
            } 
            set 
            { 
                elements = value; 
            } 
        }

        public bool IsRestated 
        { 
            get 
            { 
                return isRestated; 
            } 
            set 
            { 
                isRestated = value; 
            } 
        }

        public bool IsCompany
        {
            get
            {
                return isCompanyReport;
            }
            set
            {
                isCompanyReport = value;
            }
        }
        /// <summary>
        /// Elements starts as an empty list, so callers can add names without a null check, while
        /// both dates keep DateTime.MinValue until set.
        /// </summary>
        public DateValue()
        {
            Elements = new List<string>();
        }

        public string GetDateString() 
        {
            string output;
            // A StartDate still at DateTime.MinValue marks a single-date period. With a start set
            // the key reads "yyyy-MM-dd_yyyy-MM-dd_True". Otherwise it is "yyyy-MM-dd_True", using
            // EndDate only, with the flag text as "True" or "False".
            if (StartDate != DateTime.MinValue)             
                output= StartDate.ToString("yyyy-MM-dd") + "_" + EndDate.ToString("yyyy-MM-dd") + "_" + IsCompany;            
            else                            
                output= EndDate.ToString("yyyy-MM-dd") + "_" + IsCompany;            
            return output;
        }

    }
}
