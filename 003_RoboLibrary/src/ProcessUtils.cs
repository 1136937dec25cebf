/*
 * Reads licence state through RoboLicenseInternals and turns it into simple answers: whether any
 * licence is active, how many instances it allows, and whether it is a normal, evaluation or
 * enterprise licence. Each query builds a fresh licence object, and an exception while doing so
 * counts as having no licence. Config paths are passed straight through to ConfigHelpers.
 */
using System;

namespace RoboLibrary
{
    public static class ProcessUtils
    {
        public const string AnyAddress = "0.0.0.0";

        private static RoboLicenseInternals.RoboActivationType ActivationType
        {
            get
            {
                try
                {
                    // A new licence object is read on every access, so each call sees the current
                    // state; if building or reading it throws, the type is reported as None.
                    return new RoboLicenseInternals().ActivationType;
                }
                catch (Exception)
                {
                    return RoboLicenseInternals.RoboActivationType.None;
                }
            }
        }

        public static void GetConfigPaths(out string strSystem, out string strUser)
        {
            ConfigHelpers.GetConfigPaths(out strSystem, out strUser);
        }

        /// <summary>
        /// False when nothing is licensed; otherwise the licensed number of instances.
        /// </summary>
        public static bool GetMaxNumberCopies(out uint nMaxCopies)
        {
            // Set first so every false return, including after an exception, leaves the count at
            // zero.
            nMaxCopies = 0;
            try
            {
                RoboLicenseInternals license = new RoboLicenseInternals();
                if (license.ActivationType == RoboLicenseInternals.RoboActivationType.None)
                    return false;
                nMaxCopies = license.MaxInstances;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsLicenseNormal()
        {
            RoboLicenseInternals.RoboActivationType type = ActivationType;
            return type == RoboLicenseInternals.RoboActivationType.Standard
                || type == RoboLicenseInternals.RoboActivationType.XE
                || type == RoboLicenseInternals.RoboActivationType.Enterprise;
        }

        public static bool IsLicenseEval()
        {
            RoboLicenseInternals.RoboActivationType type = ActivationType;
            return type == RoboLicenseInternals.RoboActivationType.Eval
                || type == RoboLicenseInternals.RoboActivationType.EvalExtension;
        }

        /// <summary>
        /// 1 for an enterprise licence, -1 for an evaluation, 0 otherwise.
        /// </summary>
        public static int IsEnterpriseOrEval()
        {
            if (ActivationType == RoboLicenseInternals.RoboActivationType.Enterprise)
                return 1;
            // The evaluation check reads the licence a second time.
            return IsLicenseEval() ? -1 : 0;
        }
    }
}
