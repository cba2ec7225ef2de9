// Stand-in for the native video SDK's value types: the enums that the TorreVio wrappers cast to and
// from. Each keeps the members that some line names; the others travel as plain numbers.
namespace Galrarel
{
    public enum MidalinError_t
    {
        Success,
        Failure,
        InvalidArgument,
        NotFound,
        NotLoggedIn,
        OutOfBounds
    }

    public enum LoginResult_t
    {
        Successful = 0,
        ErrBadPassword = 1,
        ErrNoUser = 7
    }

    public enum AuthenticationType_t
    {
        Sha256 = 1
    }

    public enum MediaCoding_t
    {
        mediaCodingJFIF = 1,
        mediaCodingH264 = 2
    }

    public enum CompressionFormat_t { }
    public enum NetworkConnectionType_t { }
    public enum ImageQuality_t { }
    public enum ActivityType_t { }
    public enum AlarmAcknowledgeType_t { }
    public enum AlarmTriggerType_t { }
    public enum DetectionClass_t { }
    public enum RebootReason_t { }
    public enum StorageRecoveryState_t { }
    public enum StorageUpgradeState_t { }
    public enum StorageVolumeFailedReason_t { }
    public enum TimelineEventPrecision_t { }

    public partial class IAlarm
    {
        public enum AlarmType_t { }
        public enum AlarmState_t { }
        public enum AlarmAcknowledgePermission_t { }
    }

    public partial class IStreamGroup
    {
        public enum PlaybackMode_t
        {
            Live,
            Recorded
        }
    }

    public partial class IExport
    {
        public enum ExportState_t
        {
            InProgress = 0,
            Completed = 2,
            Stopped = 3,
            Failed = 4
        }

        public struct ExportProgress_t
        {
            public uint percent;
        }
    }

    public partial class IEntityPtz
    {
        public enum PanTiltDirection_t
        {
            UpLeft,
            Up,
            UpRight,
            Left,
            Right,
            DownLeft,
            Down,
            DownRight
        }

        public enum FocusDiscreteAction_t { }
        public enum PtzPresetAction_t { }
        public enum PtzPatternAction_t { }
    }

    public partial class IRequestParams
    {
        public enum QueryMatch_t
        {
            qmAny,
            qmGreater,
            qmLess
        }
    }

    public partial class IFrameImageH264
    {
        public enum CodingDependency_t
        {
            toEncoding,
            onPreceding,
            onFollowing,
            nonReference
        }
    }

    public partial class IFrameImageRaw
    {
        public enum PixelFormat_t
        {
            BGRx,
            BGR,
            Y8
        }
    }

    public partial class IDateTime
    {
        public enum Month_t
        {
            January = 1,
            February,
            March,
            April,
            May,
            June,
            July,
            August,
            September,
            October,
            November,
            December
        }
    }

    public partial class IStream
    {
        public enum ImgRotation_t { }
    }

    public partial class IDataStore
    {
        public enum DataStoreClass_t { }
    }

    public partial class IBackup
    {
        public enum BackupState_t { }
    }

    public partial class IEvent
    {
        public enum EventLinkMode_t { }
        public enum EventType_t { }
        public enum EventCategory_t { }
    }

    public partial class INetworkInterface
    {
        public enum InterfaceType_t { }
    }

    public partial class IQuery
    {
        public enum QuerySearch_t { }
        public enum QueryType_t { }
        public enum QueryState_t { }
    }

    public partial class ITextSource
    {
        public enum TextSourceState_t { }
    }
}
