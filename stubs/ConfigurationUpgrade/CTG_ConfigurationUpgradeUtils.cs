// Stand-in for the outside library CTG_ConfigurationUpgradeUtils: the upgrader writes each argument
// it was given on its own line to standard output instead of upgrading a configuration.
using System;
using System.Collections.Generic;

namespace CTG_ConfigurationUpgradeUtils
{
    public class CTG_ConfigurationUpgrader
    {
        private List<string> m_Arguments;

        public CTG_ConfigurationUpgrader(List<string> arguments)
        {
            m_Arguments = arguments;
        }

        public void ExecuteUpdate()
        {
            foreach (string argument in m_Arguments)
            {
                Console.WriteLine(argument);
            }
        }
    }
}
