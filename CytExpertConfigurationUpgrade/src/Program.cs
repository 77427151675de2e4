using System;
using System.Collections.Generic;
using CTG_ConfigurationUpgradeUtils;
using CTG_Cytometer_EDC;
using Common;

namespace CytExpertConfigurationUpgrade
{
    class Program
    {
        static int Main(string[] args)
        {
            // There is no need to check for local app data during this upgrade.
            CTG_CytometerConfigDeploymentSetting.NeedCreateDirectory = false;
            // Merge logging is switched off for this run as well.
            CTG_MergeLog.IsNeedLog = false;

            string argumentPrefix = StringResource.Upgrade_ConfigurationPath;
            List<string> upgradeArguments = null;
            foreach (var arg in args)
            {
                // Each match of the switch starts a fresh list, so only the arguments after the
                // last occurrence are kept.
                if (String.Equals(arg.Trim(), argumentPrefix, StringComparison.OrdinalIgnoreCase))
                {
                    upgradeArguments = new List<string>();
                    continue;
                }

                // Arguments before the switch are ignored.
                if (upgradeArguments == null)
                {
                    continue;
                }

                upgradeArguments.Add(arg.Trim());
            }
            // Fewer than seven arguments, or no switch at all, ends with exit code 1 and no
            // upgrade.
            if (upgradeArguments == null || upgradeArguments.Count < 7)
            {
                return 1;
            }

            var upgradeUtility = new CTG_ConfigurationUpgrader(upgradeArguments);
            upgradeUtility.ExecuteUpdate();
            return 0;
        }
    }
}
