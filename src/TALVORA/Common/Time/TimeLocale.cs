using UnityEngine;
using TALVORA.Common.Json;

namespace TALVORA.Common.Time
{
    // The locale settings for TimeSyncer
    public enum TimeLocale 
    {
        Default = -1,
        /// <summary>
        /// Zero, so default(TimeLocale) is JST rather than Default.
        /// </summary>
        JST = 0,
        GMT = 1,
        Local = 2
    }
}
