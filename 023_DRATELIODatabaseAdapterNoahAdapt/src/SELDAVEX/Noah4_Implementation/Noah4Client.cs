/*
 * Presents the patient currently selected in a ModuleAPI as an INoahXClient. Every property reads
 * CurrentPatient at the moment of the call, so values follow whichever patient the API reports
 * then rather than a snapshot. When the API or the patient is missing, string properties return
 * null and value types fall back to markers: Guid.Empty, DateTime.MinValue, short.MinValue or
 * int.MinValue.
 */
using System;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;

// ReSharper disable CheckNamespace

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah4_Implementation
{
    internal class Noah4Client : INoahXClient
    {
        private readonly Himsa.Noah.Modules.ModuleAPI m_moduleApi;

        public Noah4Client(Himsa.Noah.Modules.ModuleAPI moduleApi)
        {
            m_moduleApi = moduleApi;
        }

        public bool IsValid
        {
            get
            {
                // If reading CurrentPatient throws InvalidOperationException, the client is
                // reported as not valid instead of the exception being passed on. A null
                // m_moduleApi is not caught here and throws NullReferenceException.
                try
                {
                    return m_moduleApi.CurrentPatient != null;
                }
                catch (InvalidOperationException)
                {
                }
                return false;
            }
        }

        public string Number => m_moduleApi?.CurrentPatient?.Number;

        /// <summary>
        /// Guid.Empty stands for "no API or no current patient", not for a real patient identifier.
        /// </summary>
        public Guid Guid => m_moduleApi?.CurrentPatient?.Guid ?? Guid.Empty;

        public DateTime CreateDate => m_moduleApi?.CurrentPatient?.CreateDate ?? DateTime.MinValue;

        public string CreatedBy => m_moduleApi?.CurrentPatient?.CreatedBy;

        public string FirstName => m_moduleApi?.CurrentPatient?.FirstName;

        public string MiddleName => m_moduleApi?.CurrentPatient?.MiddleName;

        public string LastName => m_moduleApi?.CurrentPatient?.LastName;

        /// <summary>
        /// short.MinValue marks a missing patient, so callers should check for it before treating
        /// the value as a gender code.
        /// </summary>
        public short Gender => m_moduleApi?.CurrentPatient?.Gender ?? short.MinValue;

        public DateTime BirthDate =>  m_moduleApi?.CurrentPatient?.BirthDate ?? DateTime.MinValue;

        /// <summary>
        /// Returns non-null whenever an API was supplied, even with no current patient. In that
        /// case the wrapper holds a null collection.
        /// </summary>
        public INoahXSessions Sessions => m_moduleApi == null ? null : new Noah4Sessions(m_moduleApi?.CurrentPatient?.Sessions);

        public string Address1 => m_moduleApi?.CurrentPatient?.Address1;
        public string Address2 => m_moduleApi?.CurrentPatient?.Address2;
        public string Address3 => m_moduleApi?.CurrentPatient?.Address3;

        public string City => m_moduleApi?.CurrentPatient?.City;

        public string Country => m_moduleApi?.CurrentPatient?.Country;

        public string Email => m_moduleApi?.CurrentPatient?.Email;

        public string Province => m_moduleApi?.CurrentPatient?.Province;

        public string PostalCode => m_moduleApi?.CurrentPatient?.PostalCode;

        public string HomeTelephone => m_moduleApi?.CurrentPatient?.HomeTelephone;

        public string WorkTelephone => m_moduleApi?.CurrentPatient?.WorkTelephone;

        public string MobileTelephone => m_moduleApi?.CurrentPatient?.MobileTelephone;

        public string Physician => m_moduleApi?.CurrentPatient?.Physician;

        public string Referral => m_moduleApi?.CurrentPatient?.Referral;

        public string SSNumber => m_moduleApi?.CurrentPatient?.SSNumber;

        public string Insurance1 => m_moduleApi?.CurrentPatient?.Insurance1;

        public string Insurance2 => m_moduleApi?.CurrentPatient?.Insurance2;

        public string Title => m_moduleApi?.CurrentPatient?.Title;

        public string Salutation => m_moduleApi?.CurrentPatient?.Salutation;

        public string Other1 => m_moduleApi?.CurrentPatient?.Other1;

        public string Other2 => m_moduleApi?.CurrentPatient?.Other2;

        public object Setup { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }


        /// <summary>
        /// int.MinValue means there is no current patient, in line with the other numeric fallbacks
        /// in this class.
        /// </summary>
        public int ID => m_moduleApi?.CurrentPatient?.Id ?? int.MinValue;


    }
}
