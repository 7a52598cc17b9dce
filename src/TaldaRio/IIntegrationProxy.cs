namespace TaldaRio
{
    /// <summary>
    /// Reports an integration's name along with three separate version sources: the SDKs, the Unity
    /// package and the proxy itself.
    /// </summary>
    public interface IIntegrationProxy
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }

        /// <summary>
        /// Gets the SDK versions.
        /// </summary>
        /// <value>The SDK versions.</value>
        IntegrationVersions SdkVersions { get; }

        /// <summary>
        /// Gets the version of unity package version.
        /// </summary>
        /// <value>The version of unity package version.</value>
        SemVer UnityPackageVersion { get; }

        /// <summary>
        /// Gets the proxy version.
        /// </summary>
        /// <value>The version of SemVer.</value>
        SemVer ProxyVersion { get; }
    }
}
