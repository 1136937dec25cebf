/*
 * Abstract base for a receipt request: three flags, Enabled, Signed and DigestAlgorithmOnly, plus
 * an error callback. Subclasses write the request into a message header with Save, read it back
 * with Load and check settings against the data in ValidateSettings. There is no constructor, so
 * all three flags start false, matching their DefaultValue attributes.
 */
using System.ComponentModel;
using System.IO;
using SBMIME;
using SBUtils;

namespace SBASCommon
{
    public abstract class TElASReceiptRequest : TSBDisposableBase
    {
        protected internal bool FDigestAlgorithmOnly;
        protected internal bool FEnabled;
        protected internal bool FSigned;
        protected internal TSBASErrorNotifyEvent FOnError;

        protected internal abstract void Load(TElMessageHeader Header);

        protected internal abstract void Save(TElMessageHeader Header);

        protected internal abstract void ValidateSettings(Stream Data);

        /// <summary>
        /// Does nothing when no error handler is set.
        /// </summary>
        protected internal virtual void DoError(int Code, string Description, bool Critical, TSBASDispositionModifier Modifier)
        {
            if (FOnError != null)
                FOnError(this, Code, Description, Critical, Modifier);
        }

        /// <summary>
        /// Copies the three flags only; the FOnError delegate is left as it is.
        /// </summary>
        public virtual void Assign(TElASReceiptRequest Source)
        {
            FDigestAlgorithmOnly = Source.FDigestAlgorithmOnly;
            FEnabled = Source.FEnabled;
            FSigned = Source.FSigned;
        }

        [DefaultValue(false)]
        [Description("Specifies if the message requests a receipt.")]
        public bool Enabled
        {
            get { return FEnabled; }
            set { FEnabled = value; }
        }

        [DefaultValue(false)]
        [Description("Specifies if the requested receipt should be signed.")]
        public bool Signed
        {
            get { return FSigned; }
            set { FSigned = value; }
        }

        [DefaultValue(false)]
        [Description("Specifies if the receipt may be signed with the requested digest algorithm only.")]
        public bool DigestAlgorithmOnly
        {
            get { return FDigestAlgorithmOnly; }
            set { FDigestAlgorithmOnly = value; }
        }
    }
}
