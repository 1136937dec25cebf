/*
 * Gives each scope the value of its TSBASHeaderScopes constant and adds an In extension for
 * membership tests.
 */
namespace SBASCommon
{
    /// <summary>
    /// The header scopes, numbered by TSBASHeaderScopes' constants, whose bits its sets hold.
    /// </summary>
    public enum TSBASHeaderScope
    {
        hsMessage = TSBASHeaderScopes.hsMessage,
        hsEncryption = TSBASHeaderScopes.hsEncryption,
        hsEncrypted = TSBASHeaderScopes.hsEncrypted,
        hsSignature = TSBASHeaderScopes.hsSignature,
        hsSigned = TSBASHeaderScopes.hsSigned,
        hsData = TSBASHeaderScopes.hsData,
        hsReceipt = TSBASHeaderScopes.hsReceipt,
        hsText = TSBASHeaderScopes.hsText,
        hsDisposition = TSBASHeaderScopes.hsDisposition,
        hsSignatureData = TSBASHeaderScopes.hsSignatureData,
        /// <summary>
        /// Aliases reuse values: hsMIMEData is hsEncryption, hsPart is hsEncrypted, and
        /// hsSignedData and hsBody are hsSignature, so each matches its alias in a set.
        /// </summary>
        hsMIMEData = hsEncryption,
        hsSignedData = hsSignature,
        hsPart = hsEncrypted,
        hsBody = hsSignature
    }

    public static class TSBASHeaderScopeHelper
    {
        /// <summary>
        /// Extension form of TSBASHeaderScopes.op_In, so a test reads Scope.In(Scopes).
        /// </summary>
        public static bool In(this TSBASHeaderScope aElement, TSBASHeaderScopes aSource)
        {
            return TSBASHeaderScopes.op_In(aElement, aSource);
        }
    }
}
