/*
 * A read-only view of one patient record in the host database. Apart from Setup, every member is
 * get-only, so the patient cannot be changed through it. It carries three identifiers, the
 * user-assigned Number, the Guid and the integer ID, plus personal, contact and insurance details
 * and the patient's sessions. INoahXModuleInterface.CurrentClient returns one of these, and
 * NOAHSession.Save writes nothing while that is null.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// A client is a person who has had actions performed on her/his.
	/// </summary>
	public interface INoahXClient
	{
		/// <summary>
		/// IsValid is true if the client object is valid and false if otherwise.
		/// </summary>
		bool IsValid
		{
			get;
		}

		/// <summary>
		/// The client's identification, user defined and non-volatile.
		/// This is the worthwhile identification for a human being.
		/// </summary>
		string Number
		{
			get;
		}

		/// <summary>
		/// The client's identification that will never appear twice.
		/// This is the real truth...
		/// </summary>
		Guid Guid
		{
			get;
		}

        /// <summary>
        /// An integer identifier held next to Number and Guid.
        /// </summary>
        int ID
        {
            get;
        }

		/// <summary>
		/// The identification date and time.
		/// </summary>
		DateTime CreateDate
		{
			get;
		}

		/// <summary>
		/// The initials of the user that created the client.
		/// </summary>
		string CreatedBy
		{
			get;
		}

		/// <summary>
		/// The client's first name.
		/// </summary>
		string FirstName
		{
			get;
		}

		/// <summary>
		/// The client's middle name.
		/// </summary>
		string MiddleName
		{
			get;
		}

		/// <summary>
		/// The client's last name.
		/// </summary>
		string LastName
		{
			get;
		}

		/// <summary>
		/// Gender neutral:
		///		01 = Male, 11 = Female, 0 = Not defined
		/// </summary>
		short Gender
		{
			// Held as a short, so the codes listed above arrive as the numbers 1, 11 and 0.
			get;
		}

		/// <summary>
		/// The client's date of birth.
		/// </summary>
		DateTime BirthDate
		{
			get;
		}

		/// <summary>
		/// The client's sessions.
		/// </summary>
		INoahXSessions Sessions
		{
			// Each entry is an INoahXSession; the collection also carries a Filter for narrowing
			// action queries.
			get;
		}

		/// <summary>
		/// The client's address (street).
		/// </summary>
		string Address1
		{
			get;
		}

		/// <summary>
		/// The address continued.
		/// </summary>
		string Address2
		{
			get;
		}

		/// <summary>
		/// The address continued.
		/// </summary>
		string Address3
		{
			get;
		}

		/// <summary>
		/// The city in which the client lives.
		/// </summary>
		string City
		{
			get;
		}

		/// <summary>
		/// The country in which the client lives.
		/// </summary>
		string Country
		{
			get;
		}

		/// <summary>
		/// The client's email address.
		/// </summary>
		string Email
		{
			get;
		}

		/// <summary>
		/// The province in which the client lives.
		/// </summary>
		string Province
		{
			get;
		}

		/// <summary>
		/// The client's postal code.
		/// </summary>
		string PostalCode
		{
			get;
		}

		/// <summary>
		/// The client's home telephone number.
		/// </summary>
		string HomeTelephone
		{
			get;
		}

		/// <summary>
		/// The client's work telephone number.
		/// </summary>
		string WorkTelephone
		{
			get;
		}

		/// <summary>
		/// The client's mobile telephone number.
		/// </summary>
		string MobileTelephone
		{
			get;
		}

		/// <summary>
		/// The client's physician.
		/// </summary>
		string Physician
		{
			get;
		}

		/// <summary>
		/// The client's referral.
		/// </summary>
		string Referral
		{
			get;
		}

		/// <summary>
		/// The client's social security number.
		/// </summary>
		string SSNumber
		{
			get;
		}

		/// <summary>
		/// The client's insurance.
		/// </summary>
		string Insurance1
		{
			get;
		}

		/// <summary>
		/// A second insurance.
		/// </summary>
		string Insurance2
		{
			get;
		}

		/// <summary>
		/// The client's title i.e. M.D.
		/// </summary>
		string Title
		{
			get;
		}

		/// <summary>
		/// This is what will used when addressing the client.
		/// i.e. Mr.
		/// </summary>
		string Salutation
		{
			get;
		}

		/// <summary>
		/// Other field 1
		/// </summary>
		string Other1
		{
			get;
		}

		/// <summary>
		/// Other field 2
		/// </summary>
		string Other2
		{
			get;
		}

		/// <summary>
		/// This property can contain user defined data.
		/// </summary>
		object Setup
		{
			// The only settable member. Its type is object, so what it holds is up to the caller.
			get;
			set;
		}
	}
}
