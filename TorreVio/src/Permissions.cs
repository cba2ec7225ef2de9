/*
 * Flag set of user permissions stored in a 64-bit ulong, with one bit per member, combined with OR
 * and tested with AND or HasFlag. Common is bit 0, and the members run without gaps to
 * SetupServerAnalytics at bit 52. For example, ViewLiveVideo | ViewRecordedVideo is 2 + 4 = 6.
 */
using System;

namespace TorreVio {
    [Flags]
    public enum Permissions : ulong {
        Common = 1UL,
        ViewLiveVideo = 1UL << 1,
        ViewRecordedVideo = 1UL << 2,
        ExportVideo = 1UL << 3,
        AdministerUsersGroups = 1UL << 4,
        ControlPtz = 1UL << 5,
        LockPtz = 1UL << 6,
        Backup = 1UL << 7,
        ManualRecord = 1UL << 8,
        SetupCameraGeneral = 1UL << 9,
        SetupCameraNetwork = 1UL << 10,
        SetupCameraImageAndDisplay = 1UL << 11,
        SetupCameraCompressionImageRate = 1UL << 12,
        SetupCameraImageDimensions = 1UL << 13,
        SetupCameraMotionDetection = 1UL << 14,
        SetupCameraPrivacyZones = 1UL << 15,
        SetupCameraManualRecording = 1UL << 16,
        SetupCameraDigitalIO = 1UL << 17,
        SetupCameraMicrophone = 1UL << 18,
        SetupServerGeneral = 1UL << 19,
        SetupServerSchedule = 1UL << 20,
        SetupServerRecordingAndBW = 1UL << 21,
        SetupServerAlarms = 1UL << 22,
        SetupServerScheduledBackup = 1UL << 23,
        SetupServerPOSTransactions = 1UL << 24,
        SetupServerLPR = 1UL << 25,
        SetupServerEmail = 1UL << 26,
        SetupServerRules = 1UL << 27,
        ViewSystemLog = 1UL << 28,
        ConnectDisconnectCamera = 1UL << 29,
        ManageUserSessions = 1UL << 30,
        SetupCameraSpeaker = 1UL << 31,
        /// <summary>
        /// From here upward the 1UL literal is required. An int shift count is masked to five bits
        /// in C#, so 1 &lt;&lt; 32 would give 1, which would collide with Common.
        /// </summary>
        UseDigitalOutputs = 1UL << 32,
        UseMicrophones = 1UL << 33,
        UseSpeakers = 1UL << 34,
        DebugConsole = 1UL << 35,
        DebugSnapshot = 1UL << 36,
        ClusterManagement = 1UL << 37,
        ManageMaps = 1UL << 38,
        ManageWebLinks = 1UL << 39,
        ManageSiteViews = 1UL << 40,
        ManageSavedViews = 1UL << 41,
        ManageVirtualMatrixViews = 1UL << 42,
        InitiateCollaborationSession = 1UL << 43,
        SetupClusterGeneral = 1UL << 44,
        BackupSettings = 1UL << 45,
        ViewServerStatus = 1UL << 46,
        SetupLdap = 1UL << 47,
        CameraAnalyticsSetupTeach = 1UL << 48,
        SetupRankHierarchies = 1UL << 49,
        SetupCameraAnalytics = 1UL << 50,
        CameraAnalyticsCreateTeachMarkers = 1UL << 51,
        SetupServerAnalytics = 1UL << 52
    }
}
