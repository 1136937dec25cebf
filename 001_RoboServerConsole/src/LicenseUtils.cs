/*
 * Counts a product as licensed when ProcessUtils reports either a normal or an evaluation license.
 */
using RoboLibrary;

namespace RoboServerConsole
{
    public static class LicenseUtils
    {
        public enum Product
        {
            RoboServerService = 1
        }

        public static bool IsLicensed(int product)
        {
            return ProcessUtils.IsLicenseNormal() || ProcessUtils.IsLicenseEval();
        }
    }
}
