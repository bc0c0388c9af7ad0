/*
 * Enums for analytics event parameters: gender, error severity, progression status and resource
 * flow direction; each begins with Undefined, which gets the value 0 because no values are
 * assigned explicitly.
 */
using UnityEngine;
using GameAnalyticsSDK.Setup;
using GameAnalyticsSDK.Wrapper;
using GameAnalyticsSDK.Net.HTTP;
using GameAnalyticsSDK.Net.Setup.Wrapper;

namespace GameAnalyticsSDK
{
    public enum GAGender
    {
        Undefined,
        male,
        female
    };

    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    };

    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    };

    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    };
}
