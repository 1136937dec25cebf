/*
 * Declares the enumerations and event delegate signatures shared across the AS message classes:
 * transfer encodings, signature digests, processing steps, and callbacks for errors, headers,
 * signing, verifying, decrypting, step starts and streams.
 */
using System.IO;
using SBMIME;

namespace SBASCommon
{
    public enum TSBASHeaderTransferEncoding
    {
        hte7Bit,
        hte8Bit,
        hteBase64,
        hteQuotedPrintable,
        hteAuto
    }

    public enum TSBASSignatureDigestAlgorithm
    {
        sdaSHA1,
        sdaMD5
    }

    public enum TSBASSignatureTransferEncoding
    {
        dteBinary,
        dteBase64
    }

    public enum TSBASMessageProcessingStep
    {
        mpsEncoding,
        mpsSigning,
        mpsEncrypting,
        mpsDecodingEncrypted,
        mpsDecrypting,
        mpsDecodingData,
        mpsDecodingSignature,
        mpsVerifying
    }

    /// <summary>
    /// Ignore is passed by reference, so a handler's assignment reaches the code that raised the
    /// event.
    /// </summary>
    public delegate void TSBASReceiptErrorEvent(object Sender, int Code, string Message, bool Critical, ref bool Ignore);

    /// <summary>
    /// Modifier, ReportTag and Ignore are all by reference, letting a handler change each for the
    /// raiser.
    /// </summary>
    public delegate void TSBASMessageErrorEvent(object Sender, int Code, string Description, bool Critical, ref TSBASDispositionModifier Modifier, ref string ReportTag, ref bool Ignore);

    public delegate void TSBASHeaderEvent(object Sender, TElMessageHeader Header, TSBASHeaderScopes Scopes);

    public delegate void TSBASMessageSignEvent(object Sender, TElASMessageSigner Signer);

    public delegate void TSBASMessageVerifyEvent(object Sender, TElASMessageVerifier Verifier);

    public delegate void TSBASMessageDecryptEvent(object Sender, TElASMessageDecryptor Decryptor);

    public delegate void TSBASProcessingStepStart(object Sender, TSBASMessageProcessingStep Step, bool ProgressAvailable);

    /// <summary>
    /// Both parameters are out, so every handler must assign Stream and FreeStream before it
    /// returns.
    /// </summary>
    public delegate void TSBASStreamRequestEvent(object Sender, out Stream Stream, out bool FreeStream);

    public delegate void TSBASStreamReleaseEvent(object Sender, Stream Stream);
}
