/*
 * Declares the enumerations for the FTP server's authentication modes, permission bit flags, event
 * kinds, event-script modes and restriction behaviours.
 */
namespace RoboFTPServer
{
    /// <summary>
    /// Members after AuthNTLM take consecutive values, so AuthEitherNTLM is 9.
    /// </summary>
    public enum UserAuth
    {
        AuthNTLM = 0,
        AuthEither,
        AuthAnonymous,
		AuthCert,
		AuthPassword,
		AuthBoth,
        AuthBothNTLM,
        AuthNTLMGroup,
        AuthBothNTLMGroup,
        AuthEitherNTLM
    };

    /// <summary>
    /// Each permission occupies its own bit, so permissions combine and test with bitwise
    /// operators.
    /// </summary>
    public enum RoboPermissions
    {
        PermissionList = 0x0001,
        PermissionDownload = 0x0002,
        PermissionUpload = 0x0004,
        PermissionModify = 0x0008,
        PermissionDeleteFile = 0x0010,
        PermissionDeleteDir = 0x0020,
        PermissionCreateDir = 0x0040,
        PermissionPost = 0x0080,
        /// <summary>
        /// 0xFFFF sets all eight defined bits plus eight higher unused ones.
        /// </summary>
        PermissionsAll = 0xFFFF
    };

    public enum ServerEvents 
    {
        LogonEvent = 0,
        LogoffEvent,
        ChgDirEvent,
        UploadCompleteEvent,
        DownloadCompleteEvent,
        ServerStartEvent,
        DeleteCompleteEvent,
        RenameCompleteEvent,
        /// <summary>
        /// NoEvent is 8; later members continue from 9 through ListDirEvent at 14.
        /// </summary>
        NoEvent,
        PostEvent,
        PostReceivedEvent,
        PostCompleteEvent,
        UploadBeginEvent,
        DownloadBeginEvent,
        ListDirEvent
    };

    public enum ServerEvtScriptModes
    {
        SESModeNone = 0,
        SESModeEach,
        SESModeAll
    };

    public enum RestrictBehaviors
    {
        RestrictNone = 0,
        RestrictExcept,
        RestrictOnly
    };

}
