using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace CyreLix
{
    /// <summary>
    /// Code access security policy for the add-in, set with the framework's caspol.exe: a code group for the
    /// application folder (no permissions of its own) holding a child group that gives the add-in FullTrust.
    /// </summary>
    static class CaspolSecurityPolicyCreator
    {
        public static void AddSecurityPolicy(bool machinePolicyLevel, string solutionCodeGroupName, string solutionCodeGroupDescription,
            string assemblyPath, string assemblyCodeGroupName, string assemblyCodeGroupDescription)
        {
            string policyLevel = GetPolicyLevel(machinePolicyLevel);
            // caspol -ag takes the parent group by its label. Machine level nests the new groups
            // under My_Computer_Zone, user level under All_Code.
            string parentCodeGroup = machinePolicyLevel ? "My_Computer_Zone" : "All_Code";
            string solutionFolderUrl = Path.Combine(Path.GetDirectoryName(assemblyPath), "*");

            // The folder group grants Nothing, so FullTrust comes only from the child assembly
            // group below. This call must succeed first because the second call names this group
            // as its parent.
            RunCaspol(policyLevel + " -ag " + parentCodeGroup + " -url \"" + solutionFolderUrl + "\" Nothing -n \"" + solutionCodeGroupName + "\" -d \"" + solutionCodeGroupDescription + "\"");
            RunCaspol(policyLevel + " -ag \"" + solutionCodeGroupName + "\" -url \"" + assemblyPath + "\" FullTrust -n \"" + assemblyCodeGroupName + "\" -d \"" + assemblyCodeGroupDescription + "\"");
        }

        public static void RemoveSecurityPolicy(bool machinePolicyLevel, string solutionCodeGroupName)
        {
            RunCaspol(GetPolicyLevel(machinePolicyLevel) + " -rg \"" + solutionCodeGroupName + "\"");
        }

        private static string GetPolicyLevel(bool machinePolicyLevel)
        {
            return machinePolicyLevel ? "-m" : "-u";
        }

        /// <summary>
        /// Run caspol.exe of the runtime this program runs on, quietly; a failure throws with caspol's output
        /// </summary>
        private static void RunCaspol(string arguments)
        {
            // -q turns off caspol's confirmation prompt, which would otherwise wait for input that
            // no one can give with no window shown.
            ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "caspol.exe"), "-q " + arguments);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;

            using (Process caspol = Process.Start(startInfo))
            {
                // Output is read to the end before WaitForExit so a full redirected pipe cannot
                // stall caspol.
                string output = caspol.StandardOutput.ReadToEnd();
                caspol.WaitForExit();
                if (caspol.ExitCode != 0)
                {
                    throw new InvalidOperationException("caspol " + arguments + " failed: " + output);
                }
            }
        }
    }
}
