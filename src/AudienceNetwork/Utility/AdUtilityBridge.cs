/*
 * Supplies screen metrics through one static Instance chosen once at type initialization. Android
 * gets AdUtilityBridgeAndroid, and every other platform gets this class's fixed values.
 */
namespace AudienceNetwork.Utility
{
    internal class AdUtilityBridge : IAdUtilityBridge
    {
        public static readonly IAdUtilityBridge Instance = createInstance();

        internal AdUtilityBridge() { }

        private static IAdUtilityBridge createInstance()
        {
            // Only Android gets the Android bridge. Every other platform gets these fixed values.
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                return new AdUtilityBridgeAndroid();
            }

            return new AdUtilityBridge();
        }

        public virtual double deviceWidth()
        {
            return 2208.0;
        }

        public virtual double deviceHeight()
        {
            return 1242.0;
        }

        public virtual double width()
        {
            return 1104.0;
        }

        public virtual double height()
        {
            return 621.0;
        }

        /// <summary>
        /// Ignores deviceSize and always returns 2.0, which matches 2208/1104 and 1242/621 from the
        /// fixed sizes above.
        /// </summary>
        public virtual double convert(double deviceSize)
        {
            return 2.0;
        }

        /// <summary>
        /// Does nothing here, so callers can call it on any platform.
        /// </summary>
        public virtual void prepare() { }
    }
}
