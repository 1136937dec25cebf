/*
 * Caches administrator checks per security identifier under a lock; the role check itself runs
 * outside the lock, so concurrent misses for one account may each check, the later write standing.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using Common.Logging;

namespace RoboLibrary.AccessControl
{
    /// <summary>
    /// Answers whether an account is in the local Administrators group, remembering each answer
    /// for a few minutes.
    /// </summary>
    public class CachingAdminFinder
    {
        private static readonly TimeSpan s_keep = TimeSpan.FromMinutes(5);

        private ILog logger = LogManager.GetLogger<CachingAdminFinder>();
        private Dictionary<SecurityIdentifier, KeyValuePair<DateTime, bool>> m_answers =
            new Dictionary<SecurityIdentifier, KeyValuePair<DateTime, bool>>();

        public bool IsAdministrator(WindowsIdentity identity)
        {
            KeyValuePair<DateTime, bool> answer;
            lock (m_answers)
            {
                // An answer stored at 10:00:00 UTC is reused up to just before 10:05:00; after
                // that the role is checked again.
                if (m_answers.TryGetValue(identity.User, out answer) && DateTime.UtcNow - answer.Key < s_keep)
                {
                    return answer.Value;
                }
            }

            bool isAdmin = new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            logger.DebugFormat("{0} is {1}an administrator", identity.Name, isAdmin ? "" : "not ");
            lock (m_answers)
            {
                // Overwrites any stale entry; entries are never removed, so the dictionary keeps
                // one per account seen.
                m_answers[identity.User] = new KeyValuePair<DateTime, bool>(DateTime.UtcNow, isAdmin);
            }
            return isAdmin;
        }
    }
}
