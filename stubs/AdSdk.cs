// Stand-in for the ad SDKs' argument types (Google Mobile Ads: GoogleMobileAds.Api; DeltaDNA: DeltaDNA.Messaging): empty types.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdSize { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}

namespace DeltaDNA.Messaging
{
    public class PopupEventArgs : EventArgs { }
}
