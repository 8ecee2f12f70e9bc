/*
 * Enumerations for analytics: content types such as icon or banner, impression events and
 * orientations.
 */
using UnityEngine;

namespace ZenveTec
{
    public enum AnalyticsType
    {
        icon,
        banner,
        portrait,
        landscape,
        feature
    }

    public enum AnalyticsImpression
    {
        show,
        click
    }

    public enum CommonOrientation
    {
        Portrait, 
        Landscape
    }
}
