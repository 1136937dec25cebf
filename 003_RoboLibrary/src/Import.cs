/*
 * Wraps a PGP key with the fields an import result shows and compares by, and collects the outcome
 * of a settings import: failures keyed by name, site names, job keys, PGP keys, and SSH and SSL
 * key entries. PGPKeyInfo objects are hashed and compared by fingerprint, so the pgpKeys set keeps
 * one entry per key. Comparing a public copy and a private copy of the same key leaves both
 * holding the private form.
 */
using System;
using System.Collections.Generic;
using Quartz;
using SBPGPKeys;

namespace RoboLibrary
{
    public class PGPKeyInfo
    {
        public enum key_type { privatekey = 0, publickey = 1 };

        public key_type pubprivtype;
        public string userID;
        public TElPGPPublicKey keydata;
        public string keyid;
        public string keyfp;

        /// <summary>
        /// The key is marked private when it carries secret key material. When the key has no user
        /// IDs, the display name falls back to the converted key ID.
        /// </summary>
        public PGPKeyInfo(TElPGPPublicKey key)
        {
            if (key.SecretKey != null)
            {
                pubprivtype = key_type.privatekey;
            }
            else
            {
                pubprivtype = key_type.publickey;
            }

            if (key.UserIDCount > 0)
            {
                userID = key.get_UserIDs(0).Name;
            }
            else
            {
                userID = PGPKeyManagement.ConvertKeyID(key.KeyID());
            }

            keyid = PGPKeyManagement.ConvertKeyID(key.KeyID());
            keyfp = PGPKeyManagement.ConvertKeyID(key.KeyFP());

            keydata = key;
        }

        public override int GetHashCode()
        {
            return keyfp.GetHashCode();
        }

        /// <summary>
        /// Equality is by fingerprint alone, but a match also merges: whichever side is public
        /// takes the private side's key type and key data. In a HashSet, adding the secret copy of
        /// a key already held as public therefore upgrades the stored entry.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is PGPKeyInfo)
            {
                PGPKeyInfo p = (PGPKeyInfo)obj;

                if (keyfp == p.keyfp)
                {
                    if (pubprivtype == key_type.publickey && p.pubprivtype == key_type.privatekey)
                    {
                        pubprivtype = key_type.privatekey;
                        keydata = p.keydata;
                    }
                    else if (p.pubprivtype == key_type.publickey && pubprivtype == key_type.privatekey)
                    {
                        p.pubprivtype = key_type.privatekey;
                        p.keydata = keydata;
                    }

                    return true;
                }
                return false;
            }
            return false;
        }

        public override string ToString()
        {
            return userID;
        }
    }

    public class ImportSettingsResults
    {
        public Dictionary<string,Exception> m_Failures = new Dictionary<string, Exception>();
        public HashSet<string> siteNames;

        public JobKey[] importedJobs;

        public HashSet<PGPKeyInfo> pgpKeys;

        public List<ImportKeyInfo> sshKeys;

        public List<ImportKeyInfo> sslCerts;

        public ImportSettingsResults()
        {
            siteNames = new HashSet<string>();
            pgpKeys = new HashSet<PGPKeyInfo>();
            sshKeys = new List<ImportKeyInfo>();
            sslCerts = new List<ImportKeyInfo>();
        }
    }
}
