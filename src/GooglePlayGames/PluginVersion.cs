namespace GooglePlayGames
{
    /// <summary>
    /// These are const, so their values are copied into callers at compile time; rebuild callers
    /// after changing them.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// The plugin "bundle version", which contains the actual
        /// PGS API implementation (GooglePlayGames.Native.dll) .
        /// NOTE: this must match the value in 
        /// com.google.games.bridge.NativeBridgeActivity
        /// (in PlayGamesPlugin.jar)
        /// </summary>
        public const int VersionInt = 2306;

        /// <summary>
        /// The version string to be used by plugin consumers.
        /// Must match the last svn tag.
        /// </summary>
        public const string VersionString = "0.9.02";

        /// <summary> 
        /// The minimum version of Google Play Services (on Android) we require,  
        /// or 0 if we do not care about the version of Google Play Services. 
        /// This should be the latest version as of the time of this release, to  
        /// ensure that users are protected.      
        /// <para>Can also be queried as <c>R.integer.google_play_services_version</c> from the generated 
        /// <c>com.google.example.games.basegameutils.R</c> class. </para>
        /// </summary> 
        public const long MinGmsCoreVersionCode = 4452000L;
    } 
}
