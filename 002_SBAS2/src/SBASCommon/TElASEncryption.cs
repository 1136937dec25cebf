/*
 * Abstract base for an encryption setting: subclasses supply header assembly and disassembly plus
 * Encrypt and Decrypt, while the base keeps the Enabled flag, the transfer encoding and the owner.
 * Its Do methods forward errors, progress and the three decryptor callbacks to the delegate
 * fields, doing nothing when a delegate is unset. DoProgressCancel also records the handler's
 * cancel answer in FCancelled, which Clear resets.
 */
using System;
using System.ComponentModel;
using System.IO;
using SBMIME;
using SBUtils;

namespace SBASCommon
{
    public abstract class TElASEncryption : TSBDisposableBase
    {
        /// <summary>
        /// Last answer from DoProgressCancel; reset by Clear, including the Clear the constructor
        /// calls.
        /// </summary>
        protected internal bool FCancelled;
        protected internal bool FEnabled;
        protected internal TSBASEncryptionTransferEncoding FEncoding;
        protected internal TSBControlBase FOwner;
        protected internal TSBASMessageDecryptEvent FOnDecrypt;
        protected internal TSBASMessageDecryptEvent FOnDecryptIDs;
        protected internal TSBASMessageDecryptEvent FOnDecrypting;
        protected internal TSBASErrorNotifyEvent FOnError;
        protected internal TSBProgressEvent FOnProgress;

        protected internal abstract void AssembleHeader(TElMessageHeader Header, TSBASHeaderScopes Scopes);

        protected internal abstract void Decrypt(Stream Source, long Size, Stream Dest);

        protected internal abstract void DisassembleHeader(TElMessageHeader Header, ref TSBASHeaderScopes Scopes);

        protected internal abstract void Encrypt(Stream Source, Stream Dest);

        /// <summary>
        /// No checks in the base; subclasses may override to inspect the data before processing.
        /// </summary>
        protected internal virtual void ValidateSettings(Stream Data)
        {
        }

        protected internal virtual void DoError(int Code, string Description, bool Critical, TSBASDispositionModifier Modifier)
        {
            if (FOnError != null)
                FOnError(this, Code, Description, Critical, Modifier);
        }

        protected internal virtual bool DoProgressCancel(long Total, long Current)
        {
            // Starts false, so with no progress handler the result is false and FCancelled is
            // cleared.
            bool cancel = false;
            if (FOnProgress != null)
                FOnProgress(this, Total, Current, ref cancel);
            FCancelled = cancel;
            return cancel;
        }

        protected internal virtual void DoDecrypt(TElASMessageDecryptor Decryptor)
        {
            if (FOnDecrypt != null)
                FOnDecrypt(this, Decryptor);
        }

        protected internal virtual void DoDecryptIDs(TElASMessageDecryptor Decryptor)
        {
            if (FOnDecryptIDs != null)
                FOnDecryptIDs(this, Decryptor);
        }

        protected internal virtual void DoDecrypting(TElASMessageDecryptor Decryptor)
        {
            if (FOnDecrypting != null)
                FOnDecrypting(this, Decryptor);
        }

        public TElASEncryption(TSBControlBase AOwner)
        {
            FEnabled = false;
            FEncoding = TSBASEncryptionTransferEncoding.dteBinary;
            FOwner = AOwner;
            // Clear is virtual, so a subclass override runs here before the subclass constructor's
            // own body.
            Clear();
        }

        /// <summary>
        /// Copies only the enabled flag and encoding; owner, event delegates and FCancelled stay as
        /// they are.
        /// </summary>
        public virtual void Assign(TElASEncryption Source)
        {
            FEnabled = Source.FEnabled;
            FEncoding = Source.FEncoding;
        }

        public virtual void Clear()
        {
            FCancelled = false;
        }

        /// <summary>
        /// Returns the one shared MetaClass instance; subclasses can override to return their own.
        /// </summary>
        public virtual TElASEncryption.MetaClass GetMetaClass()
        {
            return TElASEncryption.MetaClass.instance;
        }

        /// <summary>
        /// These DefaultValue attributes match the constructor's defaults, which designers compare
        /// against when deciding whether to save a value.
        /// </summary>
        [DefaultValue(false)]
        [Description("Specifies if a message should be encrypted.")]
        protected internal virtual bool Enabled
        {
            get { return FEnabled; }
            set { FEnabled = value; }
        }

        [DefaultValue(TSBASEncryptionTransferEncoding.dteBinary)]
        [Description("Specifies how encrypted data should be encoded.")]
        protected internal virtual TSBASEncryptionTransferEncoding Encoding
        {
            get { return FEncoding; }
            set { FEncoding = value; }
        }

        /// <summary>
        /// Read-only, fixed by the constructor; Browsable(false) hides it from property grids.
        /// </summary>
        [Browsable(false)]
        public TSBControlBase Owner
        {
            get { return FOwner; }
        }

        public class MetaClass
        {
            protected internal MetaClass()
            {
            }

            public static MetaClass Instance { get { return instance; } }

            internal static readonly MetaClass instance = new MetaClass();

            public virtual Type ActualType { get { return typeof(TElASEncryption); } }

            /// <summary>
            /// Always throws on the base type, since an abstract class has no instance to create.
            /// </summary>
            public virtual object @new(TSBControlBase AOwner)
            {
                throw new Exception("Abstract Class");
            }
        }
    }
}
