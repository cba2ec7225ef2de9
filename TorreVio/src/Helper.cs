/*
 * Translates values between the native Galrarel types and the TorreVio SDK types, in both
 * directions. Most members are one-line enum casts that copy the underlying integer unchanged.
 * They therefore depend on both enums numbering their members alike, and they pass unknown numbers
 * through without any check. The Convert overloads and the flag converters work differently: they
 * map case by case or bit by bit, sending unknown input to a fixed fallback or dropping it. The
 * pointer overloads fill native structs in caller-owned memory through Module1 and return the same
 * pointer, and the two private ConvertMonth_ overloads map month numbers to and from the native
 * month enum.
 */
using System;
using System.Drawing;
using System.Windows.Media.Media3D;

namespace TorreVio
{
    // Collection of helper methods
    internal partial class Helper
    {
#pragma warning disable IDE0060 // Remove unused parameter
        /// <summary>
        /// Like every To* enum helper here, the cast copies the native integer as it is. The result
        /// is right only while both enums give each member the same number. An out-of-range native
        /// value yields an unnamed AlarmType instead of an error.
        /// </summary>
        public static AlarmType ToAlarmType( Galrarel.IAlarm.AlarmType_t inEnum )
        {
            return (AlarmType)inEnum;
        }

        /// <summary>
        /// A native alarm state that the SDK enum lacks comes back as a bare number. A switch over
        /// AlarmState would send that value to its default branch.
        /// </summary>
        public static AlarmState ToAlarmState( Galrarel.IAlarm.AlarmState_t inEnum )
        {
            return (AlarmState)inEnum;
        }

        /// <summary>
        /// Methods with the Sys prefix go the other way, from an SDK enum to its native
        /// counterpart, again by copying the number. An SDK value with no native match is therefore
        /// handed to the native side unchanged.
        /// </summary>
        public static Galrarel.IAlarm.AlarmAcknowledgePermission_t ToSysAlarmAcknowledgePermission(AlarmAcknowledgePermission inEnum)
        {
            return (Galrarel.IAlarm.AlarmAcknowledgePermission_t)inEnum;
        }

        //========================================================================
        // IClient:
        //========================================================================

        public static MidalinError ToMidalinError( Galrarel.MidalinError_t inEnum )
        {
            // An undefined native error code is not turned into a generic error. It comes back as
            // a MidalinError number with no name, so a comparison against any named member fails.
            return (MidalinError)inEnum;
        }


        /// <summary>
        /// This is paired with ToPlaybackMode further down. A round trip through both casts keeps
        /// the original number whenever the two enums share an underlying type.
        /// </summary>
        public static Galrarel.IStreamGroup.PlaybackMode_t ToSysPlaybackMode( PlaybackMode inEnum )
        {
            return (Galrarel.IStreamGroup.PlaybackMode_t)inEnum;
        }

        //========================================================================
        // IFrameImage:
        //========================================================================

        public static ImageQuality ToImageQuality( Galrarel.ImageQuality_t inEnum )
        {
            // ToImageQuality and ToSysImageQuality form a cast pair. Adding a quality level on
            // only one side makes the other side see that level as an unnamed value.
            return (ImageQuality)inEnum;
        }
        public static Galrarel.ImageQuality_t ToSysImageQuality( ImageQuality inEnum )
        {
            return (Galrarel.ImageQuality_t)inEnum;
        }


        //========================================================================
        // IBackup:
        //========================================================================

        public static BackupState ToBackupState( Galrarel.IBackup.BackupState_t inEnum )
        {
            // This converts the single backup state value. The separate flag word that travels
            // with a backup is handled bit by bit in ConvertBackupStateFlags.
            return (BackupState)inEnum;
        }

        //========================================================================
        // IDetection:
        //========================================================================

        public static DetectionClass ToDetectionClass( Galrarel.DetectionClass_t inEnum )
        {
            return (DetectionClass)inEnum;
        }

        //========================================================================
        // IActivityZone:
        //========================================================================

        public static ActivityType ToActivityType( Galrarel.ActivityType_t inEnum )
        {
            return (ActivityType)inEnum;
        }

        //========================================================================
        // IDataStore:
        //========================================================================

        public static DataStoreClass ToDataStoreClass(Galrarel.IDataStore.DataStoreClass_t inEnum)
        {
            return (DataStoreClass)inEnum;
        }

        //========================================================================
        // IEvent:
        //========================================================================

        public static Galrarel.IEvent.EventLinkMode_t ToSysEventLinkMode(EventLinkMode inEnum)
        {
            // This IEvent section holds only the Sys direction. The native-to-SDK casts for link
            // mode, type and category are in the second IEvent section further down.
            return (Galrarel.IEvent.EventLinkMode_t)inEnum;
        }

        public static Galrarel.IEvent.EventType_t ToSysEventType(EventType inEnum)
        {
            return (Galrarel.IEvent.EventType_t)inEnum;
        }

        public static Galrarel.IEvent.EventCategory_t ToSysEventCategory(EventCategory inEnum)
        {
            return (Galrarel.IEvent.EventCategory_t)inEnum;
        }

        public static Galrarel.TimelineEventPrecision_t ToSysTimelineEventPrecision(TimelineEventPrecision inEnum)
        {
            return (Galrarel.TimelineEventPrecision_t)inEnum;
        }

        //========================================================================
        // IExport:
        //========================================================================

        public static StorageRecoveryState ToStorageRecoveryState(Galrarel.StorageRecoveryState_t inEnum)
        {
            return (StorageRecoveryState)inEnum;
        }

        public static StorageUpgradeState ToStorageUpgradeState(Galrarel.StorageUpgradeState_t inEnum)
        {
            return (StorageUpgradeState)inEnum;
        }


        public static ExportState ToExportState(Galrarel.IExport.ExportState_t inEnum)
        {
            return (ExportState)inEnum;
        }


        /// <summary>
        /// Unlike the MediaCoding overloads of Convert, this cast has no fallback. An unknown
        /// compression format reaches the native side as its raw number.
        /// </summary>
        public static Galrarel.CompressionFormat_t ToSysCompressionFormat(CompressionFormat inEnum)
        {
            return (Galrarel.CompressionFormat_t)inEnum;
        }

        //========================================================================
        // INetwork:
        //========================================================================

        public static LoginResult ToLoginResult(Galrarel.LoginResult_t inEnum)
        {
            return (LoginResult)inEnum;
        }

        public static AuthenticationType ToAuthenticationType(Galrarel.AuthenticationType_t inEnum)
        {
            return (AuthenticationType)inEnum;
        }

        /// <summary>
        /// The cast names the TorreVio interface in full, so the result is the SDK-side nested enum
        /// even though a native INetworkInterface with its own InterfaceType_t is involved.
        /// </summary>
        public static INetworkInterface.NetworkInterfaceType ToNetworkInterfaceType(Galrarel.INetworkInterface.InterfaceType_t inEnum)
        {
            return (TorreVio.INetworkInterface.NetworkInterfaceType)inEnum;
        }

        public static Galrarel.AuthenticationType_t ToSysAuthenticationType(AuthenticationType inEnum)
        {
            return (Galrarel.AuthenticationType_t)inEnum;
        }

        /// <summary>
        /// ToSysNetworkConnectionType and ToNetworkConnectionType below are exact mirror casts, so
        /// both must change together if either enum is renumbered.
        /// </summary>
        public static Galrarel.NetworkConnectionType_t ToSysNetworkConnectionType(NetworkConnectionType inEnum)
        {
            return (Galrarel.NetworkConnectionType_t)inEnum;
        }


        public static NetworkConnectionType ToNetworkConnectionType(Galrarel.NetworkConnectionType_t inEnum)
        {
            return (NetworkConnectionType)inEnum;
        }


        //========================================================================
        // IQuery:
        //========================================================================

        public static QuerySearch ToQuerySearch(Galrarel.IQuery.QuerySearch_t inEnum)
        {
            // The three query casts assume the SDK QuerySearch, QueryType and QueryState enums
            // number their members like the native ones.
            return (QuerySearch)inEnum;
        }
        public static QueryType ToQueryType(Galrarel.IQuery.QueryType_t inEnum)
        {
            return (QueryType)inEnum;
        }
        public static QueryState ToQueryState(Galrarel.IQuery.QueryState_t inEnum)
        {
            return (QueryState)inEnum;
        }

        //========================================================================
        // IStream:
        //========================================================================

        public static ImageRotation ToImageRotation(Galrarel.IStream.ImgRotation_t inEnum)
        {
            // The cast does no arithmetic on the rotation. Whatever number the native enum uses is
            // kept as the ImageRotation number.
            return (ImageRotation)inEnum;
        }


        /// <summary>
        /// This is the inverse of ToSysPlaybackMode above, done by the same integer copy.
        /// </summary>
        public static PlaybackMode ToPlaybackMode(Galrarel.IStreamGroup.PlaybackMode_t inEnum)
        {
            return (PlaybackMode)inEnum;
        }

        //========================================================================
        // ITextSource:
        //========================================================================

        public static TextSourceState ToTextSourceState(Galrarel.ITextSource.TextSourceState_t inEnum)
        {
            return (TextSourceState)inEnum;
        }

        //========================================================================
        // IEvent:
        //========================================================================

        public static EventCategory ToEventCategory(Galrarel.IEvent.EventCategory_t inEnum)
        {
            // These native-to-SDK event casts mirror ToSysEventCategory, ToSysEventLinkMode and
            // ToSysEventType in the first IEvent section.
            return (EventCategory)inEnum;
        }

        public static EventLinkMode ToEventLinkMode(Galrarel.IEvent.EventLinkMode_t inEnum)
        {
            return (EventLinkMode)inEnum;
        }

        public static EventType ToEventType(Galrarel.IEvent.EventType_t inEnum)
        {
            return (EventType)inEnum;
        }

        public static AlarmAcknowledgeType ToAlarmAcknowledgeType( Galrarel.AlarmAcknowledgeType_t inEnum )
        {
            return (AlarmAcknowledgeType)inEnum;
        }

        //========================================================================
        // AlarmTrigger:
        //========================================================================

        public static AlarmTriggerType ToAlarmTriggerType( Galrarel.AlarmTriggerType_t inEnum )
        {
            return (AlarmTriggerType)inEnum;
        }

        //========================================================================
        // IDevice:
        //========================================================================

        public static RebootReason ToRebootReason(Galrarel.RebootReason_t inEnum)
        {
            return (RebootReason)inEnum;
        }

        public static StorageVolumeFailedReason ToStorageVolumeFailedReason(Galrarel.StorageVolumeFailedReason_t inEnum)
        {
            return (StorageVolumeFailedReason)inEnum;
        }

        /// <summary>
        /// The input is a plain int rather than a native enum, so any integer is accepted without a
        /// range check. For example, 99 becomes DeviceConnectionType 99.
        /// </summary>
        public static DeviceConnectionType ToDeviceConnectionType(int inEnum)
        {
            return (DeviceConnectionType)inEnum;
        }

        //========================================================================
        // IEntityPtz:
        //========================================================================

        public static Galrarel.IEntityPtz.PanTiltDirection_t ToSysPanTiltDirection(PanTiltDirection inEnum)
        {
            // Each PTZ command cast sends the SDK value to the native layer unchanged, so the SDK
            // PTZ enums must match the native numbering member for member.
            return (Galrarel.IEntityPtz.PanTiltDirection_t)inEnum;
        }

        public static Galrarel.IEntityPtz.FocusDiscreteAction_t ToSysFocusDiscreteAction(FocusDiscreteAction inEnum)
        {
            return (Galrarel.IEntityPtz.FocusDiscreteAction_t)inEnum;
        }


        public static Galrarel.IEntityPtz.PtzPresetAction_t ToSysPtzPresetAction(PtzPresetAction inEnum)
        {
            return (Galrarel.IEntityPtz.PtzPresetAction_t)inEnum;
        }

        public static Galrarel.IEntityPtz.PtzPatternAction_t ToSysPtzPatternAction(PtzPatternAction inEnum)
        {
            return (Galrarel.IEntityPtz.PtzPatternAction_t)inEnum;
        }

        #region Helper2.hpp

        // Convert
        public static uint Convert(PtzMovement movement)
        {
            // The flags start empty, so a movement with neither PanTilt nor Zoom set returns 0.
            uint flags = 0;

            // PanTilt maps to bit 1 and Zoom to bit 2, so both give 3. Any other movement bits are
            // dropped.
            flags |= (uint)(((movement & PtzMovement.PanTilt) == 0) ? 0 : 1);

            if ((movement & PtzMovement.Zoom) != 0)
                flags |= 2;

            // The result is 1 for PanTilt alone, 2 for Zoom alone and 0 for neither.
            return flags;
        }

        /// <summary>
        /// Many overloads share the name Convert and are chosen only by parameter type. Changing an
        /// argument's type can therefore select a different overload without any compile error.
        /// </summary>
        public static CodingDependency Convert(Galrarel.IFrameImageH264.CodingDependency_t sysCodingDependencyType)
        {
            switch (sysCodingDependencyType)
            {
            case Galrarel.IFrameImageH264.CodingDependency_t.toEncoding:
                return CodingDependency.CodingDependency_toEncoding;
            case Galrarel.IFrameImageH264.CodingDependency_t.onPreceding:
                return CodingDependency.CodingDependency_onPrecedingFrame;
            case Galrarel.IFrameImageH264.CodingDependency_t.onFollowing:
                return CodingDependency.CodingDependency_onFollowingFrame;
            case Galrarel.IFrameImageH264.CodingDependency_t.nonReference:
                return CodingDependency.CodingDependency_nonReference;
            default:
                // -1 matches no case above, so an unrecognized native dependency surfaces as
                // (CodingDependency)(-1). Callers must check for it because it is not a named
                // member.
                return (CodingDependency)(-1);
            }
        }

        public static Galrarel.IFrameImageH264.CodingDependency_t Convert(CodingDependency sdkCodingDependencyType)
        {
            switch (sdkCodingDependencyType)
            {
            case CodingDependency.CodingDependency_toEncoding:
                return Galrarel.IFrameImageH264.CodingDependency_t.toEncoding;
            case CodingDependency.CodingDependency_onPrecedingFrame:
                return Galrarel.IFrameImageH264.CodingDependency_t.onPreceding;
            case CodingDependency.CodingDependency_onFollowingFrame:
                return Galrarel.IFrameImageH264.CodingDependency_t.onFollowing;
            case CodingDependency.CodingDependency_nonReference:
                return Galrarel.IFrameImageH264.CodingDependency_t.nonReference;
            default:
                // The reverse fallback is also -1. An unknown value sent in either direction
                // therefore comes out as -1, and a round trip keeps it at -1.
                return (Galrarel.IFrameImageH264.CodingDependency_t) (-1);
            }
        }

        public static PixelFormat Convert(Galrarel.IFrameImageRaw.PixelFormat_t sysFrameType)
        {
            // Unknown native formats fall back to RGB32 (native BGRx) instead of failing, so callers
            // cannot tell a fallback from a real BGRx frame.
            switch (sysFrameType)
            {
                case Galrarel.IFrameImageRaw.PixelFormat_t.BGRx:
                    return PixelFormat.RGB32;
                case Galrarel.IFrameImageRaw.PixelFormat_t.BGR:
                    return PixelFormat.RGB24;
                case Galrarel.IFrameImageRaw.PixelFormat_t.Y8:
                    return PixelFormat.Gray8;
                default:
                    return PixelFormat.RGB32;
            }
        }

        /// <summary>
        /// An unknown SDK format is sent as BGRx, the four-byte layout. RGB32, RGB24 and Gray8
        /// round-trip through both overloads without loss.
        /// </summary>
        public static Galrarel.IFrameImageRaw.PixelFormat_t Convert(PixelFormat sdkFrameType)
        {
            switch(sdkFrameType)
            {
                case PixelFormat.RGB32:
                    return Galrarel.IFrameImageRaw.PixelFormat_t.BGRx;
                case PixelFormat.RGB24:
                    return Galrarel.IFrameImageRaw.PixelFormat_t.BGR;
                case PixelFormat.Gray8:
                    return Galrarel.IFrameImageRaw.PixelFormat_t.Y8;
                default:
                    return Galrarel.IFrameImageRaw.PixelFormat_t.BGRx;
            }
        }

        /// <summary>
        /// Both directions fall back to H264. A codec neither enum names is therefore reported as
        /// H264, not as an error.
        /// </summary>
        public static MediaCoding Convert(Galrarel.MediaCoding_t sysMediaCoding)
        {
            switch (sysMediaCoding)
            {
                case Galrarel.MediaCoding_t.mediaCodingH264:
                    return MediaCoding.H264;
                case Galrarel.MediaCoding_t.mediaCodingJFIF:
                    return MediaCoding.Jpeg;
                default:
                    return MediaCoding.H264;
            }
        }
        
        public static Galrarel.MediaCoding_t Convert(MediaCoding sdkMediaCoding)
        {
            switch (sdkMediaCoding)
            {
                case MediaCoding.H264:
                    return Galrarel.MediaCoding_t.mediaCodingH264;
                case MediaCoding.Jpeg:
                    return Galrarel.MediaCoding_t.mediaCodingJFIF;
                default:
                    return Galrarel.MediaCoding_t.mediaCodingH264;
            }
        }

        /// <summary>
        /// This overload only forwards to ConvertEvent_, which builds the SDK event from the native
        /// one. It is marked unsafe, so callers must compile with unsafe code enabled.
        /// </summary>
        public unsafe static IEvent Convert(Galrarel.IEvent pEvent)
        {
            return ConvertEvent_(pEvent);
        }

        /// <summary>
        /// Only Greater and Less have native matches. Every other QueryMatch value becomes qmAny,
        /// which widens the query instead of failing it.
        /// </summary>
        public static Galrarel.IRequestParams.QueryMatch_t Convert( QueryMatch queryMatch )
        {
            switch( queryMatch )
            {
            case QueryMatch.Greater:
                return Galrarel.IRequestParams.QueryMatch_t.qmGreater;
            case QueryMatch.Less:
                return Galrarel.IRequestParams.QueryMatch_t.qmLess;
            default:
                return Galrarel.IRequestParams.QueryMatch_t.qmAny;
            }
        }

        public unsafe static Galrarel.AbsolutePtz_t* Convert( Galrarel.AbsolutePtz_t* pPosition, Point3D sdkPosition )
        {
            // The double coordinates are narrowed to float, so precision beyond float range is
            // lost. The caller owns the memory at pPosition, and the same pointer is returned for
            // chaining.
            Module1.SetAbsolutePtz( pPosition, ( float )sdkPosition.X, ( float )sdkPosition.Y, ( float )sdkPosition.Z );

            return pPosition;
        }

        /// <summary>
        /// The native setter takes the edges in the order top, bottom, left, right, not x, y, width
        /// and height. For example, RectangleF(0.1, 0.2, 0.5, 0.3) passes top 0.2, bottom about
        /// 0.5, left 0.1 and right about 0.6. The values stay float.
        /// </summary>
        public unsafe static Galrarel.RelativeGraphicRect_t* Convert( Galrarel.RelativeGraphicRect_t* pRect, RectangleF sdkRect )
        {
            Module1.SetRelativeGraphicRect( pRect, sdkRect.Top, sdkRect.Bottom, sdkRect.Left, sdkRect.Right );

            return pRect;
        }

        /// <summary>
        /// Each edge is narrowed from int to ushort. In the default unchecked context a negative
        /// edge such as -1 wraps to 65535, and 70000 becomes 4464, so coordinates must lie between
        /// 0 and 65535.
        /// </summary>
        public unsafe static Galrarel.GraphicRect_t* Convert(Galrarel.GraphicRect_t* pRect, Rectangle sysRect)
        {
            Module1.SetGraphicRect( pRect, ( ushort )sysRect.Top, ( ushort )sysRect.Bottom, ( ushort )sysRect.Left, ( ushort )sysRect.Right );

            return pRect;
        }

        public static uint ConvertOverlay(Overlay sdkOverlay)
        {
            // Native overlay bits are DeviceName 1, CameraLocation 2, ImageTime 4, RecordingSymbol
            // 8, Motion 16, LicensePlate 32 and Analytics 64. For example, DeviceName plus
            // RecordingSymbol gives 9.
            uint flags = 0U;
            // DeviceName is tested with a conditional expression that yields 1 or 0. The other
            // flags are tested with if statements, but the effect is the same.
            flags |= (uint) (((sdkOverlay & Overlay.DeviceName) == 0) ? 0 : 1);
            if ((sdkOverlay & Overlay.CameraLocation) != 0)
                flags |= 2U;
            if ((sdkOverlay & Overlay.ImageTime) != 0)
                flags |= 4U;
            if ((sdkOverlay & Overlay.RecordingSymbol) != 0)
                flags |= 8U;
            if ((sdkOverlay & Overlay.Motion) != 0)
                flags |= 16U;
            if ((sdkOverlay & Overlay.LicensePlate) != 0)
                flags |= 32U;
            if ((sdkOverlay & Overlay.Analytics) != 0)
                flags |= 64U;
            // Native bits 128 and higher are never set here, whatever the SDK value holds.
            return flags;
        }

        /// <summary>
        /// This is the inverse of the overload above. For example, 20 (4 plus 16) gives ImageTime
        /// and Motion, and bits of 128 or more are ignored.
        /// </summary>
        public static Overlay ConvertOverlay(uint sysOverlay)
        {
            Overlay flags = 0U;
            // Bit 1 is carried over by casting the number 1 straight to Overlay, while each higher
            // bit is mapped to its named flag.
            flags |= (Overlay) (((sysOverlay & 1U) == 0U) ? 0 : 1);
            if ((sysOverlay & 2) != 0)
                flags |= Overlay.CameraLocation;
            if ((sysOverlay & 4) != 0)
                flags |= Overlay.ImageTime;
            if ((sysOverlay & 8) != 0)
                flags |= Overlay.RecordingSymbol;
            if ((sysOverlay & 16) != 0)
                flags |= Overlay.Motion;
            if ((sysOverlay & 32) != 0)
                flags |= Overlay.LicensePlate;
            if ((sysOverlay & 64) != 0)
                flags |= Overlay.Analytics;
            return flags;
        }

        /// <summary>
        /// The native bits are not in SDK order: isExtending 1, isProcessing 2, isStopping 4,
        /// isAutomatic 8 and isCancelled 32. Bit 16 is never set. For example, isProcessing plus
        /// isCancelled gives 34.
        /// </summary>
        public static uint ConvertBackupStateFlags(BackupStateFlags sdkBackupStateFlags)
        {
            uint flags = 0U;
            flags |= (uint) (((sdkBackupStateFlags & BackupStateFlags.BackupStateFlag_isExtending) == 0) ? 0 : 1);
            if ((sdkBackupStateFlags & BackupStateFlags.BackupStateFlag_isProcessing) != 0)
                flags |= 2U;
            if ((sdkBackupStateFlags & BackupStateFlags.BackupStateFlag_isStopping) != 0)
                flags |= 4U;
            if ((sdkBackupStateFlags & BackupStateFlags.BackupStateFlag_isCancelled) != 0)
                flags |= 32U;
            if ((sdkBackupStateFlags & BackupStateFlags.BackupStateFlag_isAutomatic) != 0)
                flags |= 8U;
            return flags;
        }

        /// <summary>
        /// This reads the same layout back. Native bit 16 and bits above 32 are ignored, so 50 (2
        /// plus 16 plus 32) yields only isProcessing and isCancelled.
        /// </summary>
        public static BackupStateFlags ConvertBackupStateFlags(uint sysBackupStateFlags)
        {
            BackupStateFlags flags = 0U;
            flags |= (BackupStateFlags) (((sysBackupStateFlags & 1U) == 0U) ? 0 : 1);
            if ((sysBackupStateFlags & 2) != 0)
                flags |= BackupStateFlags.BackupStateFlag_isProcessing;
            if ((sysBackupStateFlags & 4) != 0)
                flags |= BackupStateFlags.BackupStateFlag_isStopping;
            if ((sysBackupStateFlags & 32) != 0)
                flags |= BackupStateFlags.BackupStateFlag_isCancelled;
            if ((sysBackupStateFlags & 8) != 0)
                flags |= BackupStateFlags.BackupStateFlag_isAutomatic;
            return flags;
        }

        public static PtzCapapabilities ConvertPtzCapabilities(uint sysPtzCapabilities)
        {
            // Native bits 1 through 131072 map one-for-one onto the capabilities in the order
            // listed. For example, 2 plus 128 gives HasFocusControl and HasPatterns. Bits above
            // 131072 are dropped.
            PtzCapapabilities flags = 0U;
            // Bit 1 is carried over by casting the number 1 straight to PtzCapapabilities. Every
            // other bit is mapped to its named capability.
            flags |= (PtzCapapabilities) (((sysPtzCapabilities & 1U) == 0U) ? 0 : 1);
            if ((sysPtzCapabilities & 2) != 0)
                flags |= PtzCapapabilities.HasFocusControl;
            if ((sysPtzCapabilities & 4) != 0)
                flags |= PtzCapapabilities.HasFocusDiscrete;
            if ((sysPtzCapabilities & 8) != 0)
                flags |= PtzCapapabilities.HasZoomControl;
            if ((sysPtzCapabilities & 16) != 0)
                flags |= PtzCapapabilities.HasPanTilt;
            if ((sysPtzCapabilities & 32) != 0)
                flags |= PtzCapapabilities.HasSimPanTilt;
            if ((sysPtzCapabilities & 64) != 0)
                flags |= PtzCapapabilities.HasPresets;
            if ((sysPtzCapabilities & 128) != 0)
                flags |= PtzCapapabilities.HasPatterns;
            if ((sysPtzCapabilities & 256) != 0)
                flags |= PtzCapapabilities.HasAux;
            if ((sysPtzCapabilities & 512) != 0)
                flags |= PtzCapapabilities.HasMenu;
            if ((sysPtzCapabilities & 1024) != 0)
                flags |= PtzCapapabilities.HasContinuousPanTilt;
            if ((sysPtzCapabilities & 2048) != 0)
                flags |= PtzCapapabilities.HasContinuousZoom;
            if ((sysPtzCapabilities & 4096) != 0)
                flags |= PtzCapapabilities.HasRelativePanTilt;
            if ((sysPtzCapabilities & 8192) != 0)
                flags |= PtzCapapabilities.HasRelativeZoom;
            if ((sysPtzCapabilities & 16384) != 0)
                flags |= PtzCapapabilities.HasRelativeFovPanTilt;
            if ((sysPtzCapabilities & 32768) != 0)
                flags |= PtzCapapabilities.HasRelativeFovZoom;
            if ((sysPtzCapabilities & 65536) != 0)
                flags |= PtzCapapabilities.HasAbsolutePanTilt;
            if ((sysPtzCapabilities & 131072) != 0)
                flags |= PtzCapapabilities.HasAbsoluteZoom;
            return flags;
        }

        #endregion

        /// <summary>
        /// Months 1 through 12 map to the native month of the same number. Any other value, such as
        /// 0 or 13, silently becomes January.
        /// </summary>
        private static Galrarel.IDateTime.Month_t ConvertMonth_(int month)
        {
            switch (month)
            {
            case 1:
                return Galrarel.IDateTime.Month_t.January;
            case 2:
                return Galrarel.IDateTime.Month_t.February;
            case 3:
                return Galrarel.IDateTime.Month_t.March;
            case 4:
                return Galrarel.IDateTime.Month_t.April;
            case 5:
                return Galrarel.IDateTime.Month_t.May;
            case 6:
                return Galrarel.IDateTime.Month_t.June;
            case 7:
                return Galrarel.IDateTime.Month_t.July;
            case 8:
                return Galrarel.IDateTime.Month_t.August;
            case 9:
                return Galrarel.IDateTime.Month_t.September;
            case 10:
                return Galrarel.IDateTime.Month_t.October;
            case 11:
                return Galrarel.IDateTime.Month_t.November;
            case 12:
                return Galrarel.IDateTime.Month_t.December;
            default:
                return Galrarel.IDateTime.Month_t.January;
            }
        }
        /// <summary>
        /// This is the reverse of the int overload. A native value outside the twelve named months
        /// returns 0.
        /// </summary>
        private static int ConvertMonth_(Galrarel.IDateTime.Month_t month)
        {
            switch (month)
            {
            case Galrarel.IDateTime.Month_t.January:
                return 1;
            case Galrarel.IDateTime.Month_t.February:
                return 2;
            case Galrarel.IDateTime.Month_t.March:
                return 3;
            case Galrarel.IDateTime.Month_t.April:
                return 4;
            case Galrarel.IDateTime.Month_t.May:
                return 5;
            case Galrarel.IDateTime.Month_t.June:
                return 6;
            case Galrarel.IDateTime.Month_t.July:
                return 7;
            case Galrarel.IDateTime.Month_t.August:
                return 8;
            case Galrarel.IDateTime.Month_t.September:
                return 9;
            case Galrarel.IDateTime.Month_t.October:
                return 10;
            case Galrarel.IDateTime.Month_t.November:
                return 11;
            case Galrarel.IDateTime.Month_t.December:
                return 12;
            default:
                // 0 lies outside 1 to 12, so passing it back into ConvertMonth_(int) yields
                // January instead of an error. For example, 13 becomes January and then 1.
                return 0;
            }
        }

        // Private constructor to make sure this class is not instantiated

        private Helper()
        {
        }
#pragma warning restore IDE0060 // Remove unused parameter
    }
} // namespace TorreVio
