namespace SBASCommon
{
    public enum TSBASHeaderScope
    {
        hsMessage,
        hsEncryption,
        hsEncrypted,
        hsSignature,
        hsSigned,
        hsData,
        hsReceipt,
        hsText,
        hsDisposition,
        hsSignatureData,
        hsMIMEData = hsEncryption,
        hsSignedData = hsSignature,
        hsPart = hsEncrypted,
        hsBody = hsSignature
    }

    public static class TSBASHeaderScopeHelper
    {
        public static bool In(this TSBASHeaderScope aElement, TSBASHeaderScopes aSource)
        {
            return TSBASHeaderScopes.op_In(aElement, aSource);
        }
    }
}
