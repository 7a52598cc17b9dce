namespace TaldaRio
{
    // Types that the SDK interfaces of this client name in their signatures only. Their members
    // belong to SDK modules that this client does not hold.
    public class ShouterBank { }

    public class LoopSource { }

    public class AnimationBank { }

    public class AnimBundle
    {
        public class AnimationDefinition { }
    }

    public class CornerMenu { }

    public class IntegrationVersions { }

    public class SemVer { }

    public delegate void OnAdProviderReadyDelegate(IAdProvider provider);
}
