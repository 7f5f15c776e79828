/*
 * An EventArgs type whose only payload is a settable Message string.
 */
using System;


namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs()
        {

        }

        public string Message { get; set; }
    }
}
