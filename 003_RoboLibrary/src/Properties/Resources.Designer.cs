namespace RoboLibrary.Properties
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
                    resourceMan = new global::System.Resources.ResourceManager("RoboLibrary.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Icon iconAcceptable
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("iconAcceptable"))); }
        }

        internal static global::System.Drawing.Icon iconAcceptableAlt
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("iconAcceptableAlt"))); }
        }

        internal static global::System.Drawing.Icon iconBad
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("iconBad"))); }
        }

        internal static global::System.Drawing.Icon iconGood
        {
            get { return ((global::System.Drawing.Icon)(ResourceManager.GetObject("iconGood"))); }
        }
    }
}
