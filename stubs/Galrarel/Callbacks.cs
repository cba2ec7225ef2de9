// Stand-in for the native video SDK's callback interfaces, through which native objects report
// their changes to whoever registered with them.
namespace Galrarel
{
    public interface IClientCallback
    {
        void HandleNvrListAddEvent(string nvrUuid);
        void HandleFileArchiveListAddEvent(string nvrUuid, string dataStoreUuid);
    }

    public interface INvrCallback
    {
        void HandleNvrInfoChange();
        void HandleAlarmAdd(string alarmId);
        void HandleAlarmRemove(string alarmId);
    }

    public interface IAlarmCallback
    {
        void HandleAlarmInfoChange();
    }

    public interface IStreamCallback
    {
        void HandleImageBoundChange();
        void HandleStreamAudioAvailable();
        void HandleStreamAudioOutAvailable();
    }

    public interface IStreamGroupCallback
    {
        void HandleStreamGroupInfoChange();
        void HandleStreamGroupTimeChange();
    }

    public unsafe interface IExportCallback
    {
        void HandleExportUpdate(IExport.ExportState_t* state, IExport.ExportProgress_t* progress);
    }

    public interface IRequestorCallback
    {
        void HandleRequestResult(uint requestId, MidalinError_t error, IFrame frame);
    }

    public interface IBackupCallback
    {
        void HandleBackupChange();
    }

    public interface IQueryCallback
    {
        void HandleQueryError(MidalinError_t error);
    }

    public interface IBookmarkCallback
    {
        void HandleBookmarkChange();
    }

    public interface ISavedViewCallback
    {
        void HandleSavedViewInfoChange();
    }

    public interface ITextSourceCallback
    {
        void HandleTextSourceInfoChange();
    }
}
