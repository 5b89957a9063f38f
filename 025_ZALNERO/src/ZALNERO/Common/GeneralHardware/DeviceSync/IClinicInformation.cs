/*
 * Holds clinic contact fields as read-write strings, with Read and Write each returning a bool.
 * County and Country are separate fields, as are Address, Postcode and City.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
    public interface IClinicInformation
    {
        string Name { get; set; }

        string Address { get; set; }

        string Postcode { get; set; }

        string County { get; set; }

        string Fax { get; set; }

        string Phone { get; set; }

        string No { get; set; }

        string City { get; set; }

        string Country { get; set; }

        string Web { get; set; }

        string Email { get; set; }

        bool Read();

        bool Write();
    }
}
