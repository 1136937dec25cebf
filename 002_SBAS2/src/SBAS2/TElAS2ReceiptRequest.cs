/*
 * Writes and reads the AS2 receipt request headers Disposition-Notification-To,
 * Disposition-Notification-Options and Receipt-Delivery-Option. Save turns the fields, including
 * the inherited FSigned and FDigestAlgorithmOnly, into header fields. Load first resets every
 * field to its default, then parses the header, with ReadImportance splitting each option's comma
 * list; each malformed or unknown option is reported through DoError with the warning modifier.
 * ValidateSettings rejects a request without a target, and Assign copies the AS2 fields after the
 * base ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using SBASCommon;
using SBMIME;
using Codes = SBASConstants.__Global;

namespace SBAS2
{
    public class TElAS2ReceiptRequest : TElASReceiptRequest
    {
        protected internal TSBASSignatureDigestAlgorithm FDigestAlgorithm;
        protected internal string FDispositionNotificationTo;
        protected internal string FReceiptDeliveryOption;

        public TElAS2ReceiptRequest()
        {
            // These defaults match those Load restores and the DefaultValue attributes.
            FDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaSHA1;
            FDispositionNotificationTo = "";
            FReceiptDeliveryOption = "";
        }

        protected internal override void Save(TElMessageHeader Header)
        {
            // Written without checking FEnabled or emptiness; ValidateSettings is what rejects an
            // empty target.
            Header.AddField("Disposition-Notification-To", FDispositionNotificationTo, false);
            if (FSigned)
            {
                // Any algorithm other than SHA1 is written as md5.
                string micalg = FDigestAlgorithm == TSBASSignatureDigestAlgorithm.sdaSHA1 ? "sha1" : "md5";
                // SHA1 with FDigestAlgorithmOnly gives "required, sha1"; without it, "optional,
                // sha1, md5", and MD5 without it, "optional, md5, sha1".
                if (FDigestAlgorithmOnly)
                    micalg = "required, " + micalg;
                else
                    micalg = "optional, " + micalg + (FDigestAlgorithm == TSBASSignatureDigestAlgorithm.sdaSHA1 ? ", md5" : ", sha1");
                // The signature protocol is always written as optional pkcs7-signature.
                Header.AddField("Disposition-Notification-Options", "signed-receipt-protocol=optional, pkcs7-signature; signed-receipt-micalg=" + micalg, false);
            }
            if (FReceiptDeliveryOption != null && FReceiptDeliveryOption.Length != 0)
                Header.AddField("Receipt-Delivery-Option", FReceiptDeliveryOption, false);
        }

        protected internal override void Load(TElMessageHeader Header)
        {
            // Defaults are restored first so that values from an earlier Load or assignment do not
            // survive when the header lacks them.
            FSigned = false;
            FDigestAlgorithmOnly = false;
            FDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaSHA1;
            FDispositionNotificationTo = "";
            FReceiptDeliveryOption = "";
            TElMessageHeaderField field = Header.GetField("Disposition-Notification-To", 0);
            // Presence of Disposition-Notification-To alone decides whether a receipt is
            // requested; without it the other two headers are not read.
            FEnabled = field != null;
            if (!FEnabled)
                return;
            FDispositionNotificationTo = field.Value;
            field = Header.GetField("Receipt-Delivery-Option", 0);
            if (field != null)
                FReceiptDeliveryOption = field.Value;
            field = Header.GetField("Disposition-Notification-Options", 0);
            if (field == null)
                return;

            // The options header marks the receipt as signed even when its content then draws
            // warnings.
            FSigned = true;
            string text = field.Value;
            // Either parameter that the field reports by index but whose name does not appear in
            // its Value is appended as "; name=value", so the split below sees both options.
            foreach (string name in new string[] { "signed-receipt-protocol", "signed-receipt-micalg" })
            {
                int index = field.GetParamIndexByName(name);
                if (index >= 0 && text.IndexOf(name, StringComparison.OrdinalIgnoreCase) < 0)
                    text += "; " + name + "=" + field.GetParamValue(index);
            }
            List<string> protocol = null;
            List<string> micalg = null;
            bool required;
            // Each option is name=value; empty segments, such as after a trailing ';', are
            // skipped, and one without '=' or with another name draws an invalid-options warning.
            foreach (string option in text.Split(';'))
            {
                int equals = option.IndexOf('=');
                string name = (equals < 0 ? option : option.Substring(0, equals)).Trim();
                if (name.Length == 0)
                    continue;
                if (equals >= 0 && SBASUtils.__Global.SameText(name, "signed-receipt-protocol"))
                    protocol = ReadImportance(option.Substring(equals + 1), "receipt signature protocol", Codes.SB_AS_ERROR_NO_RECEIPT_SIGNATURE_PROTOCOL_REQUIREMENT, Codes.SB_AS_ERROR_INVALID_RECEIPT_SIGNATURE_PROTOCOL_REQUIREMENT, out required);
                else if (equals >= 0 && SBASUtils.__Global.SameText(name, "signed-receipt-micalg"))
                {
                    micalg = ReadImportance(option.Substring(equals + 1), "receipt digest algorithm", Codes.SB_AS_ERROR_NO_RECEIPT_DIGEST_ALGORITHM_REQUIREMENT, Codes.SB_AS_ERROR_INVALID_RECEIPT_DIGEST_ALGORITHM_REQUIREMENT, out required);
                    // FDigestAlgorithmOnly follows the micalg importance: "required, sha1" sets
                    // it, "optional, sha1, md5" clears it.
                    FDigestAlgorithmOnly = required;
                }
                else
                    DoError(Codes.SB_AS_MIME_INVALID_RECEIPT_REQUEST_OPTIONS, String.Format("'{0}' is not a valid receipt request option", option.Trim()), false, TSBASDispositionModifier.dmWarning);
            }

            // Passes if any listed protocol is pkcs7-signature, compared case-insensitively; an
            // absent or empty list and a list without it draw different warnings.
            if (protocol == null || protocol.Count == 0)
                DoError(Codes.SB_AS_ERROR_NO_RECEIPT_SIGNATURE_PROTOCOL, "No receipt signature protocol specified", false, TSBASDispositionModifier.dmWarning);
            else if (!protocol.Exists(p => SBASUtils.__Global.SameText(p, "pkcs7-signature")))
                DoError(Codes.SB_AS_ERROR_INVALID_RECEIPT_SIGNATURE_PROTOCOL, String.Format("'{0}' is not a valid receipt signature protocol", String.Join(", ", protocol)), false, TSBASDispositionModifier.dmWarning);

            bool found = false;
            // The first recognised algorithm wins, and sha-1 is read as sha1: a list of sha256,
            // md5, sha1 warns about sha256 and selects md5. A missing micalg option is treated as
            // an empty list.
            foreach (string name in micalg ?? new List<string>())
            {
                TSBASSignatureDigestAlgorithm algorithm;
                if (SBASUtils.__Global.SameText(name, "sha1") || SBASUtils.__Global.SameText(name, "sha-1"))
                    algorithm = TSBASSignatureDigestAlgorithm.sdaSHA1;
                else if (SBASUtils.__Global.SameText(name, "md5"))
                    algorithm = TSBASSignatureDigestAlgorithm.sdaMD5;
                else
                {
                    DoError(Codes.SB_AS_ERROR_INVALID_RECEIPT_DIGEST_ALGORITHM, String.Format("'{0}' is not a valid receipt digest algorithm", name), false, TSBASDispositionModifier.dmWarning);
                    continue;
                }
                if (!found)
                    FDigestAlgorithm = algorithm;
                found = true;
            }
            // FDigestAlgorithm then keeps the SHA1 default set above.
            if (!found)
                DoError(Codes.SB_AS_ERROR_NO_RECEIPT_DIGEST_ALGORITHM, "No receipt digest algorithm specified", false, TSBASDispositionModifier.dmWarning);
        }

        /// <summary>
        /// Splits Value on commas, trims and drops empty items, reads a leading required or
        /// optional into Required and returns the remaining items. "required, sha1, md5" gives true
        /// and [sha1, md5]; "foo, sha1" warns of an invalid importance and still drops foo, giving
        /// [sha1]; "sha1" alone or an empty value warns of a missing importance and returns the
        /// items unchanged.
        /// </summary>
        protected internal List<string> ReadImportance(string Value, string Subject, int NoImportanceCode, int InvalidImportanceCode, out bool Required)
        {
            Required = false;
            List<string> items = new List<string>();
            foreach (string item in Value.Split(','))
            {
                if (item.Trim().Length > 0)
                    items.Add(item.Trim());
            }
            if (items.Count > 0 && (SBASUtils.__Global.SameText(items[0], "required") || SBASUtils.__Global.SameText(items[0], "optional")))
                Required = SBASUtils.__Global.SameText(items[0], "required");
            else if (items.Count > 1)
                DoError(InvalidImportanceCode, String.Format("'{0}' is not a valid importance of the {1}", items[0], Subject), false, TSBASDispositionModifier.dmWarning);
            else
            {
                DoError(NoImportanceCode, String.Format("No importance specified for the {0}", Subject), false, TSBASDispositionModifier.dmWarning);
                return items;
            }
            items.RemoveAt(0);
            return items;
        }

        protected internal override void ValidateSettings(Stream Data)
        {
            // Unlike the warnings in Load, a missing target throws.
            if (FDispositionNotificationTo == null || FDispositionNotificationTo.Length == 0)
                throw new EElASReceiptRequestError("No receipt target specified", Codes.SB_AS_ERROR_NO_RECEIPT_TARGET, 0);
        }

        public override void Assign(TElASReceiptRequest Source)
        {
            base.Assign(Source);
            // A source of another receipt request type copies only the base fields.
            if (Source is TElAS2ReceiptRequest)
            {
                FDigestAlgorithm = (Source as TElAS2ReceiptRequest).FDigestAlgorithm;
                FDispositionNotificationTo = (Source as TElAS2ReceiptRequest).FDispositionNotificationTo;
                FReceiptDeliveryOption = (Source as TElAS2ReceiptRequest).FReceiptDeliveryOption;
            }
        }

        [DefaultValue(TSBASSignatureDigestAlgorithm.sdaSHA1)]
        [Description("Specifies the digest algorithm requested for the receipt's signature.")]
        public TSBASSignatureDigestAlgorithm DigestAlgorithm
        {
            get { return FDigestAlgorithm; }
            set { FDigestAlgorithm = value; }
        }

        [DefaultValue("")]
        [Description("Specifies the address the receipt is requested for (Disposition-Notification-To).")]
        public string DispositionNotificationTo
        {
            get { return FDispositionNotificationTo; }
            set { FDispositionNotificationTo = value; }
        }

        [DefaultValue("")]
        [Description("Specifies the URL the receipt is to be sent to asynchronously (Receipt-Delivery-Option).")]
        public string ReceiptDeliveryOption
        {
            get { return FReceiptDeliveryOption; }
            set { FReceiptDeliveryOption = value; }
        }
    }
}
