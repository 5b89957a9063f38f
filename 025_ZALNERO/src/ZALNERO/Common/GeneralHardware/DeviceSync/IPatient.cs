/*
 * A patient record whose identity fields are read-only and whose getters all carry RemoteConstant.
 * CombinedSessions, XmlSessions and ChangesSaved have no such mark, and XmlSessions carries a
 * RemoteTimeout of 5000. Combined sessions are held in an IList and removed in batches, while all
 * sessions can be deleted in one call. LoadInfo and ChangesSaved cover loading and save state, and
 * patients can be sorted through both IComparable forms.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using ZALNERO.Common.GeneralHardware.Attributes;

    public interface IPatient: IComparable<IPatient>, IComparable
    {
        Guid UniqueId{ [RemoteConstant] get; }

        string FirstName { [RemoteConstant] get; }

        string LastName { [RemoteConstant] get; }

        string Address { [RemoteConstant] get; }

        string Zip { [RemoteConstant] get; }
        
        DateTime BirthDate { [RemoteConstant] get; }

        string Telephone { [RemoteConstant] get; }

        string Id { [RemoteConstant] get;}

        bool HasData { [RemoteConstant] get; }

        bool HasIdentification { [RemoteConstant, SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Id")] get; }

        IList<ICombinedSession> CombinedSessions { get; }

        void RemoveCombinedSessions(IEnumerable<ICombinedSession> combinedSessions);

        IEnumerable<IXmlSession> XmlSessions { [RemoteTimeout(5000)] get; }

        void DeleteAllSessions();

        bool ChangesSaved { get; }

        void LoadInfo();

        /// <summary>
        /// IsFemale is nullable, so null is a valid answer besides true and false.
        /// </summary>
        bool? IsFemale { get; }
    }
}
