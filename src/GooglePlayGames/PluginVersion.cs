using System;
using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>Describes the current plugin version.</summary>
    public class PluginVersion
    {
        /// <summary>
        /// These keys are compile-time constants, so other assemblies copy their values in at build
        /// time and must be rebuilt to see a change.
        /// </summary>
        public const string VersionKeyCPP = "00911";

        public const string VersionKeyU5 = "00915";

        /// <summary>
        /// The two literals are joined at compile time, so this is still a constant string.
        /// </summary>
        public const string VersionKey27Patch = "00927" + "a";

        /// <summary> UUID identifier for the JarResolver </summary>
        public const string VersionKeyJarResolver = "00928";

        /// <summary> Version key for CRM tracking of Android native plugin. </summary>
        public const string VersionKeyNativeCRM = "00930";

        /// <summary> Version key for CRM tracking of Android JNI stats. </summary>
        public const string VersionKeyJNIStats = "00934";

        /// <summary> Version key for CRM tracking of Jar Resolver dll. </summary>
        public const string VersionKeyJarResolverDLL = "00935";

        /// <summary> Numeric version of plugin. </summary>
        public const int VersionInt = 2358;

        /// <summary>The plugin version.</summary>
        public const string VersionString = "0.9.36";

        /// <summary> The key for CRM Tracking of analytics </summary>
        public const string VersionKey = "00936";

        /// <summary> Minimum client version number needed for
        /// GooglePlayGames.API </summary>
        public const int MinGmsCoreVersionCode = 8487000;

        /// <summary> Constraint for the gms core version. </summary>
        public const string PlayServicesVersionConstraint = "9+";
    }
}
