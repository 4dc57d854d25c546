using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Holds one business rule definition. The constructor gives every collection an empty list, so
    /// a rule with no checks of a kind loops zero times instead of throwing. The setters still
    /// accept null, which would undo that.
    /// </summary>
    public class BusinessRules
    {
        #region Variables
        /// <summary>
        /// Rule Id of the Business Rule
        /// </summary>
        string _ruleId;

        /// <summary>
        /// Error Message of the Business Rule
        /// </summary>
        string _errorMessage;

        /// <summary>
        /// PreConId of the Business Rule
        /// </summary>
        string _preConId;

        /// <summary>
        /// preconditionId is existed or not;
        /// </summary>
        bool bPreConId;

        /// <summary>
        /// Rule Type of the Business Rule
        /// </summary>
        string _ruleType;

        /// <summary>
        /// CustRuleVal of the Business Rule
        /// </summary>
        string _custRuleVal;

        /// <summary>
        /// List of CheckElement
        /// </summary>
        List<CheckElement> lstchkelmt;

        /// <summary>
        /// List of CheckElementExist
        /// </summary>
        List<CheckElementExist> lstchkexstelmt;

        /// <summary>
        /// List of ElrAtleastOneValue
        /// </summary>
        List<ElrAtleastOneValue> lstatonevalelr;

        /// <summary>
        /// List of ComparitiveELR
        /// </summary>
        List<ComparitiveELR> lstcmpelr;

        /// <summary>
        /// List of CheckElementNotExists
        /// </summary>
        List<CheckElementNotExists> lstchkNotexstelmt;

        /// <summary>
        /// List of CustomRule
        /// </summary>
        List<CustomRule> lstcustrule;

        /// <summary>
        /// List of Check For Atleast One True Condition
        /// </summary>
        List<CheckForAtleastOneTrueCondition> lstchkatlonetrucon;
        #endregion Variables

        #region Properties
        /// <summary>
        /// Rule Id of the Business Rule
        /// </summary>
        public string ruleId
        {
            get { return _ruleId; }
            set { _ruleId = value; }
        }

        /// <summary>
        /// Error Message of the Business Rule
        /// </summary>
        public string errorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        /// <summary>
        /// PreConId of the Business Rule
        /// </summary>
        public string preConId
        {
            get { return _preConId; }
            set { _preConId = value; }
        }

        /// <summary>
        /// PreConId is existed or not
        /// </summary>
        public bool isPreConId
        {
            // isPreConId is stored apart from preConId. Nothing in this class sets one from the
            // other, so whoever fills the rule must keep them consistent.
            get { return bPreConId; }
            set { bPreConId = value; }
        }

        /// <summary>
        /// Rule Type of the Business Rule
        /// </summary>
        public string ruleType
        {
            get { return _ruleType; }
            set { _ruleType = value; }
        }

        /// <summary>
        /// CustRuleVal of the Business Rule
        /// </summary>
        public string custRuleVal
        {
            get { return _custRuleVal; }
            set { _custRuleVal = value; }
        }

        /// <summary>
        /// List of CheckElement
        /// </summary>
        public List<CheckElement> lstChkElmt
        {
            get { return lstchkelmt; }
            // Assigning null here replaces the constructor's empty list, and callers that loop
            // without a null check would then throw.
            set { lstchkelmt = value; }
        }

        /// <summary>
        /// List of CheckElementExist
        /// </summary>
        public List<CheckElementExist> lstChkExstElmt
        {
            get { return lstchkexstelmt; }
            set { lstchkexstelmt = value; }
        }

        /// <summary>
        /// List of ElrAtleastOneValue
        /// </summary>
        public List<ElrAtleastOneValue> lstAtOneValElr
        {
            get { return lstatonevalelr; }
            set { lstatonevalelr = value; }
        }

        /// <summary>
        /// List of ComparitiveELR
        /// </summary>
        public List<ComparitiveELR> lstCmpElr
        {
            get { return lstcmpelr; }
            set { lstcmpelr = value; }
        }

        /// <summary>
        /// List of CheckElementNotExists
        /// </summary>
        public List<CheckElementNotExists> lstChkNotExstElmt
        {
            get { return lstchkNotexstelmt; }
            set { lstchkNotexstelmt = value; }
        }

        /// <summary>
        /// List of CustomRule
        /// </summary>
        public List<CustomRule> lstCustRule
        {
            get { return lstcustrule; }
            set { lstcustrule = value; }
        }

        /// <summary>
        /// List of Check For Atleast One True Condition
        /// </summary>
        public List<CheckForAtleastOneTrueCondition> lstChkAtloneTrueCond
        {
            get { return lstchkatlonetrucon; }
            set { lstchkatlonetrucon = value; }
        }
        //should calculate for these elements - Extra
        public List<string> ValidateCalculations { get; set; }
        //should calculate for these elements - exclude
        public List<string> ValidateCalculationExclude { get; set; }

        //should domaincalculate for these elements - extra
        public List<string> ValidateDomainCalculations { get; set; }


        //should domaincalculate for these elements - exclude
        public List<string> ValidateDomainCalculationExclude { get; set; }

        /// <summary>
        /// This typed exclusion list is separate from the string list
        /// ValidateDomainCalculationExclude, and the two are not merged here.
        /// </summary>
        public List<DomainCalculationElementExclude> DomainCalculationElementExcludes { get; set; }

        public List<ContextCheck> ContextChecks { get; set; }

        /// <summary>
        /// Added for Roll forward
        /// </summary>
        public bool IsRollForward{get;set;}

        /// <summary>
        /// Added for 'Company Label Should be hidden'
        /// </summary>
        public bool CheckCompanyLabelHidden { get; set; }

        /// <summary>
        /// Added for 'Note Number Should be hidden'
        /// </summary>
        public bool CheckNoteNumberHidden { get; set; }

        public List<CheckTyped> CheckTypeds { get; set; }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Creates every collection up front so loaders can call Add on a new rule directly. The
        /// three flags are set to false explicitly, which matches their default value.
        /// </summary>
        public BusinessRules()
        {
            lstChkElmt = new List<CheckElement>();

            lstChkExstElmt = new List<CheckElementExist>();

            lstAtOneValElr = new List<ElrAtleastOneValue>();

            lstCmpElr = new List<ComparitiveELR>();

            lstChkNotExstElmt = new List<CheckElementNotExists>();

            lstCustRule = new List<CustomRule>();

            lstChkAtloneTrueCond = new List<CheckForAtleastOneTrueCondition>();

            ValidateCalculations = new List<string>();

            ValidateCalculationExclude = new List<string>();

            ValidateDomainCalculations = new List<string>();

            ValidateDomainCalculationExclude = new List<string>();

            DomainCalculationElementExcludes = new List<DomainCalculationElementExclude>();

            ContextChecks = new List<ContextCheck>();

            IsRollForward = false;

            CheckCompanyLabelHidden = false;

            CheckNoteNumberHidden = false;

            CheckTypeds = new List<CheckTyped>();
        }
        #endregion Constructors
    }

    /// <summary>
    /// One outcome of evaluating a rule. There is no constructor, so every string stays null and
    /// ruleResult stays false until it is set. An entry that is never filled in therefore reads as
    /// a false result.
    /// </summary>
    public class BusinessRuleResult
    {
        /// <summary>
        /// Rule type of Business Rule
        /// </summary>
        string _ruletype;

        /// <summary>
        /// Element ID of Business Rule
        /// </summary>
        string _ifelementid;

        /// <summary>
        /// ThenElement ID of Business Rule
        /// </summary>
        string _thenelementid;

        /// <summary>
        /// Element Context of Business Rule
        /// </summary>
        string _elecontext;

        /// <summary>
        /// Rule result of Business Rule
        /// </summary>
        bool _ruleresult;

        /// <summary>
        /// Element value of Business Rule
        /// </summary>
        string _eleval;

        /// <summary>
        /// Elr Name of Business Rule
        /// </summary>
        string _elrname;

        /// <summary>
        /// Rule type of Business Rule
        /// </summary>
        public string RuleType
        {
            get { return _ruletype; }
            set { _ruletype = value; }
        }

        /// <summary>
        /// Element ID of Business Rule
        /// </summary>
        public string IfelementId
        {
            get { return _ifelementid; }
            set { _ifelementid = value; }
        }

        /// <summary>
        /// ThenElement ID of Business Rule
        /// </summary>
        public string ThenelementId
        {
            get { return _thenelementid; }
            set { _thenelementid = value; }
        }

        /// <summary>
        /// Element Context of Business Rule
        /// </summary>
        public string elementContext
        {
            get { return _elecontext; }
            set { _elecontext = value; }
        }

        /// <summary>
        /// Rule result of Business Rule
        /// </summary>
        public bool ruleResult
        {
            get { return _ruleresult; }
            set { _ruleresult = value; }
        }

        /// <summary>
        /// Element value of Business Rule
        /// </summary>
        public string elementVal
        {
            get { return _eleval; }
            set { _eleval = value; }
        }

        /// <summary>
        /// Elr Name of Business Rule
        /// </summary>
        public string elrName
        {
            get { return _elrname; }
            set { _elrname = value; }
        }
    }

    /// <summary>
    /// Pairs a rule with its outcomes. Only the result list is created here; businessRule stays
    /// null and PrecondRest stays false until they are assigned.
    /// </summary>
    public class FinalBusinessRuleResult
    {
        /// <summary>
        /// Object of Business Rule class
        /// </summary>
        BusinessRules _busirule;

        /// <summary>
        /// Condition of Precondition Rule
        /// </summary>
        bool bPreConRest;

        /// <summary>
        /// List of Business Rule Result
        /// </summary>
        List<BusinessRuleResult> lstResult;


        /// <summary>
        /// Object of Business Rule class
        /// </summary>
        public BusinessRules businessRule
        {
            get { return _busirule; }
            set { _busirule = value; }
        }

        /// <summary>
        /// Condition of Precondition Rule
        /// </summary>
        public bool PrecondRest
        {
            get { return bPreConRest; }
            set { bPreConRest = value; }
        }

        /// <summary>
        /// List of Business Rule Result
        /// </summary>
        public List<BusinessRuleResult> lstRuleResult
        {
            get { return lstResult; }
            set { lstResult = value; }
        }

        /// <summary>
        /// Starts empty so results can be appended without a null check. An empty list holds no
        /// ruleResult at all.
        /// </summary>
        public FinalBusinessRuleResult()
        {
            lstRuleResult = new List<BusinessRuleResult>();
        }
    }

    /// <summary>
    /// Groups element checks and existence checks. Both lists start empty and stay non-null unless
    /// a setter assigns null.
    /// </summary>
    public class CheckForAtleastOneTrueCondition
    {
        List<CheckElement> _lstchkelmt;

        List<CheckElementExist> lstchkexst;

        public List<CheckElement> lstChkElement
        {
            get { return _lstchkelmt; }
            set { _lstchkelmt = value; }
        }

        public List<CheckElementExist> lstChkElementExists
        {
            get { return lstchkexst; }
            set { lstchkexst = value; }
        }

        public CheckForAtleastOneTrueCondition()
        {
            lstChkElement = new List<CheckElement>();

            lstChkElementExists = new List<CheckElementExist>();
        }
    }
}
