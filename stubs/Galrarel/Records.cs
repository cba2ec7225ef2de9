// Stand-in for the native video SDK's records: saved views with their layouts, cells and panels,
// text sources, bookmarks, transactions, query results, events, backups, event streamers, queries,
// network interfaces, SMTP settings and e-mail messages, as plain data.
using System;
using System.Collections.Generic;
using System.Net;

namespace Galrarel
{
    public class IBookmark
    {
        private IBookmarkCallback m_callback;

        public void SetCallback(IBookmarkCallback callback) => m_callback = callback;
    }

    public class ICell
    {
        public uint Row { get; set; }
        public uint Column { get; set; }
        public uint RowSpan { get; set; }
        public uint ColumnSpan { get; set; }
    }

    public class ILayout
    {
        public uint Rows { get; set; }
        public uint Columns { get; set; }
        public string Description { get; set; }
        public List<ICell> Cells { get; set; } = new List<ICell>();
    }

    public class ISavedPanel
    {
        public string Uuid { get; set; }
        public string Description { get; set; }
        public uint Type { get; set; }
        public uint Position { get; set; }
    }

    public class ISavedView
    {
        private ISavedViewCallback m_callback;

        public string SavedViewId { get; set; }
        public string Name { get; set; }
        public uint LogicalId { get; set; }
        public ILayout Layout { get; set; } = new ILayout();
        public List<ISavedPanel> SavedPanels { get; set; } = new List<ISavedPanel>();

        public void SetCallback(ISavedViewCallback callback) => m_callback = callback;
    }

    public partial class ITextSource
    {
        private ITextSourceCallback m_callback;

        public bool Valid { get; set; }
        public string ReportingNvrUuid { get; set; }
        public string ReportingDataStoreUuid { get; set; }
        public string TextSourceId { get; set; }
        public string Name { get; set; }
        public TextSourceState_t State { get; set; }

        public void SetCallback(ITextSourceCallback callback) => m_callback = callback;
    }

    public partial class IBackup
    {
        private IBackupCallback m_callback;

        public void SetCallback(IBackupCallback callback) => m_callback = callback;
    }

    public class IEventStreamer
    {
    }

    public partial class IQuery
    {
        private IQueryCallback m_callback;
        private bool m_executing;

        public QuerySearch_t Search { get; set; }
        public QueryType_t Type { get; set; }

        public void SetCallback(IQueryCallback callback) => m_callback = callback;

        public MidalinError_t Execute()
        {
            m_executing = true;
            return MidalinError_t.Success;
        }

        /// <summary>
        /// Only a query that is executing can be cancelled.
        /// </summary>
        public MidalinError_t Cancel()
        {
            if (!m_executing)
            {
                return MidalinError_t.Failure;
            }
            m_executing = false;
            return MidalinError_t.Success;
        }
    }

    public class ITransaction
    {
        public uint TransactionId { get; set; }
        public string TextSourceId { get; set; }
        public string TextSourceName { get; set; }
        public DateTime TransactionStart { get; set; }
        public DateTime TransactionEnd { get; set; }
        public List<ITransactionLine> Lines { get; set; } = new List<ITransactionLine>();
    }

    public class ITransactionLine
    {
        public string Text { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public class IQueryResultBookmarks
    {
        public List<IBookmark> Results { get; set; } = new List<IBookmark>();
    }

    public class IQueryResultEvents
    {
        public struct Result_t
        {
            public IEvent originalEvent;
            public IEvent linkedEvent;
        }

        public List<Result_t> Results { get; set; } = new List<Result_t>();
    }

    public class IQueryResultTransactions
    {
        public List<ITransaction> Results { get; set; } = new List<ITransaction>();
    }

    public partial class INetworkInterface
    {
        public struct Address_t
        {
            public IPAddress address;
            public IPAddress subnetMask;
        }

        public InterfaceType_t InterfaceType { get; set; }
        public ulong InterfaceSpeedBitsPerSec { get; set; }
        public ushort MTUBits { get; set; }
        public ulong RxCapacityBytesPerSec { get; set; }
        public ulong TxCapacityBytesPerSec { get; set; }
        public List<Address_t> Addresses { get; set; } = new List<Address_t>();
        public List<IPAddress> Gateways { get; set; } = new List<IPAddress>();
        public string Name { get; set; }
        public string Description { get; set; }
        public string FriendlyName { get; set; }
        public string PhysicalAddress { get; set; }
    }

    public class ISmtpSettings
    {
        public string ServerAddress { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string SenderAddress { get; set; }
        public string SenderName { get; set; }
        public uint TimeoutPeriod { get; set; }
        public uint ServerPort { get; set; }
        public bool NeedsAuthentication { get; set; }
        public bool UsesSSL { get; set; }
    }

    public class IEmailMessage
    {
    }
}
