/*
 * Bundles the data for a switch check: an untyped payload, a Type string and a list of
 * ErrorsToDisplay, all null until set. Each constant is a fixed string key whose text equals its
 * own name.
 */
using System;
using System.Collections.Generic;
using braroMex.braroMexCore.Classes;

namespace braroMex.braroMexCore.UI.UserControls
{
    public class SwitchValidationData
    {
        public const string ErrScopingStatementSwitch = "ErrScopingStatementSwitch";
        public const string ErrScopingTaxonomySwitch = "ErrScopingTaxonomySwitch";
        public const string ErrScopingNatureSwitch = "ErrScopingNatureSwitch";
        public const string ErrMinViewLinkSwitch = "ErrMinViewLinkSwitch";
        public const string ErrMinViewWindowSwitch = "ErrMinViewWindowSwitch";
        public const string ErrMigrationSwitch = "ErrMigrationSwitch";

        public object DataForSwitch = null;
        public string Type = null;
        public List<ErrorsToDisplay> ErrsToDisp = null;
    }
}
