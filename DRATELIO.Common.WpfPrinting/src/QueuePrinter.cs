/*
 * A printer of the operating system, reached through its print queue. The settings are kept in
 * the queue's user print ticket, which a print job is sent with.
 */
using System.ComponentModel;
using System.Printing;
using System.Runtime.CompilerServices;
using System.Windows.Documents;

namespace DRATELIO.Common.WpfPrinting
{
    /// <summary>
    /// Wraps one print queue whose settings all read and write a single print ticket. At
    /// construction that ticket is the queue's user ticket, or else its default ticket, or else a
    /// new blank one. Each setter raises PropertyChanged with the property's own name. Print sends
    /// the paginator to the queue together with the same ticket, so settings changed before the
    /// call apply to that job.
    /// </summary>
    public class QueuePrinter : IPrinter
    {
        private readonly PrintQueue m_queue;
        private readonly PrintTicket m_ticket;
        private PrintCapabilities m_printCapabilities;

        public QueuePrinter(PrintQueue queue)
        {
            m_queue = queue;
            m_ticket = queue.UserPrintTicket ?? queue.DefaultPrintTicket ?? new PrintTicket();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name => m_queue.FullName;

        /// <summary>
        /// The capabilities are fetched once, for the ticket as it stood at the first read, and are
        /// not refreshed when settings change later.
        /// </summary>
        public PrintCapabilities PrintCapabilities => m_printCapabilities ?? (m_printCapabilities = m_queue.GetPrintCapabilities(m_ticket));

        public PageMediaSize PageMediaSize
        {
            get => m_ticket.PageMediaSize;
            set
            {
                m_ticket.PageMediaSize = value;
                OnPropertyChanged();
            }
        }

        public PageOrientation PageOrientation
        {
            // An unset ticket value reads as Unknown here and in Duplexing and OutputColor, while
            // an unset CopyCount reads as 1.
            get => m_ticket.PageOrientation ?? PageOrientation.Unknown;
            set
            {
                m_ticket.PageOrientation = value;
                OnPropertyChanged();
            }
        }

        public int CopyCount
        {
            get => m_ticket.CopyCount ?? 1;
            set
            {
                m_ticket.CopyCount = value;
                OnPropertyChanged();
            }
        }

        public Duplexing Duplexing
        {
            get => m_ticket.Duplexing ?? Duplexing.Unknown;
            set
            {
                m_ticket.Duplexing = value;
                OnPropertyChanged();
            }
        }

        public OutputColor OutputColor
        {
            get => m_ticket.OutputColor ?? OutputColor.Unknown;
            set
            {
                m_ticket.OutputColor = value;
                OnPropertyChanged();
            }
        }

        public void Print(DocumentPaginator paginator) => PrintQueue.CreateXpsDocumentWriter(m_queue).Write(paginator, m_ticket);

        private void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
