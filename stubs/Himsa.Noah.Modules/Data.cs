// Stand-in for the host's data objects in its module SDK (Himsa.Noah.Modules): patients with their
// sessions, the actions (stored records) of a session with their data type and private and public
// data blobs, the session filter and the logged-in user. All of it lives in memory in NoahHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Himsa.Noah.Modules
{
    public class User
    {
        public string Initials { get; set; }

        public string Name { get; set; }
    }

    public class Patient
    {
        public int Id { get; set; }

        public Guid Guid { get; set; }

        public string Number { get; set; }

        public DateTime CreateDate { get; set; }

        public string CreatedBy { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public short Gender { get; set; }

        public DateTime BirthDate { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string Address3 { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Email { get; set; }

        public string Province { get; set; }

        public string PostalCode { get; set; }

        public string HomeTelephone { get; set; }

        public string WorkTelephone { get; set; }

        public string MobileTelephone { get; set; }

        public string Physician { get; set; }

        public string Referral { get; set; }

        public string SSNumber { get; set; }

        public string Insurance1 { get; set; }

        public string Insurance2 { get; set; }

        public string Title { get; set; }

        public string Salutation { get; set; }

        public string Other1 { get; set; }

        public string Other2 { get; set; }

        public Sessions Sessions { get; } = new Sessions();
    }

    public class DataType
    {
        public short Code { get; set; }

        public short Format { get; set; }

        public int FormatExt { get; set; }
    }

    public class DataTypes : IEnumerable<DataType>
    {
        private readonly List<DataType> m_dataTypes = new List<DataType>();

        public int Count => m_dataTypes.Count;

        public DataType this[int index] => m_dataTypes[index];

        public void Add(DataType dataType) => m_dataTypes.Add(dataType);

        internal void Clear() => m_dataTypes.Clear();

        public IEnumerator<DataType> GetEnumerator() => m_dataTypes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Action
    {
        private byte[] m_privateData;
        private byte[] m_publicData;

        public int Id { get; internal set; }

        public int ModuleId { get; internal set; }

        public DateTime CreateDate { get; internal set; }

        public DateTime LastModifiedDate { get; internal set; }

        public string UserInitials { get; internal set; }

        public DateTime ActionGroup { get; set; }

        public DataType DataType { get; set; } = new DataType();

        public string Description { get; set; }

        public short DeviceType { get; set; }

        public bool Hidden { get; set; }

        public byte[] GetPrivateData() => m_privateData;

        public void SetPrivateData(byte[] data) => m_privateData = Checked(data, NoahHost.MaxSmallBlobSize);

        public byte[] GetPublicData() => m_publicData;

        public void SetPublicData(byte[] data) => m_publicData = Checked(data, NoahHost.MaxBigBlobSize);

        /// <summary>The host converts no data formats: only the action's own format can be asked for.</summary>
        public Action ConvertData(short toFormat)
        {
            if (toFormat != DataType.Format)
            {
                throw new NotSupportedException($"Format {DataType.Format} cannot be converted to {toFormat}.");
            }

            return this;
        }

        /// <summary>Public data follows a published XML standard, so it must at least be well-formed XML.</summary>
        public void ValidateData()
        {
            if (m_publicData?.Length > 0)
            {
                using (var stream = new MemoryStream(m_publicData))
                {
                    new XmlDocument().Load(stream);
                }
            }
        }

        private static byte[] Checked(byte[] data, int? maxSize)
        {
            if (data != null && data.Length > maxSize)
            {
                throw new ArgumentException($"The data block of {data.Length} bytes exceeds the host's limit of {maxSize} bytes.");
            }

            return data;
        }
    }

    public class Actions
    {
        private readonly List<Action> m_actions = new List<Action>();
        private readonly int m_moduleId;

        internal Actions(int moduleId)
        {
            m_moduleId = moduleId;
        }

        public int Count => m_actions.Count;

        public Action this[int index] => m_actions[index];

        /// <summary>Stores the action: the host gives it its id, dates, module and the current user's initials.</summary>
        public void Add(Action action)
        {
            action.Id = NoahHost.NextId();
            action.ModuleId = m_moduleId;
            action.CreateDate = action.LastModifiedDate = DateTime.Now;
            action.UserInitials = NoahHost.CurrentUser?.Initials;
            m_actions.Add(action);
        }

        public void Remove(int id) => m_actions.RemoveAll(a => a.Id == id);
    }

    public class Session
    {
        internal Session(int moduleId)
        {
            Id = NoahHost.NextId();
            CreateDate = DateTime.Now;
            Actions = new Actions(moduleId);
        }

        public int Id { get; }

        public DateTime CreateDate { get; }

        public Actions Actions { get; }
    }

    public class SessionFilter
    {
        public DataTypes DataTypes { get; set; }

        public void Reset() => DataTypes?.Clear();

        /// <summary>A session passes when the filter names no data types or one of its actions has a named type.</summary>
        internal bool Passes(Session session) =>
            DataTypes == null || DataTypes.Count == 0 ||
            Enumerable.Range(0, session.Actions.Count).Select(i => session.Actions[i].DataType)
                .Any(t => DataTypes.Any(f => f.Code == t.Code && f.Format == t.Format));
    }

    /// <summary>The sessions of a patient as a module sees them: only those that pass the filter.</summary>
    public class Sessions
    {
        private readonly List<Session> m_sessions = new List<Session>();

        public SessionFilter Filter { get; set; }

        public int Count => Visible.Count;

        public Session this[int index] => Visible[index];

        internal void Add(Session session) => m_sessions.Add(session);

        private List<Session> Visible => m_sessions.Where(s => Filter == null || Filter.Passes(s)).ToList();
    }
}
