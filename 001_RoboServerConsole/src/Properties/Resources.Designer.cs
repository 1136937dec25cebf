namespace RoboServerConsole.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("RoboServerConsole.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Icon active
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("active"))); }
        }

        internal static global::System.Drawing.Icon standby
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("standby"))); }
        }

        internal static global::System.Drawing.Bitmap openfolderHS
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("openfolderHS"))); }
        }

        internal static string RSCommandsDefaultsINI
        {
            get { return ResourceManager.GetString("RSCommandsDefaultsINI"); }
        }

        internal static string RSSecurityDefautlsINI
        {
            get { return ResourceManager.GetString("RSSecurityDefautlsINI"); }
        }
    }
}
