/*
 * The clinic a database belongs to: its name, address and logo.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    public interface IClinic
    {
        string Name { get; }

        string Address { get; }

        string Address2 { get; }

        string City { get; }

        string ZipCode { get; }

        string County { get; }

        string State { get; }

        string Country { get; }

        string Email { get; }

        string Fax { get; }

        IImage Image { get; }
    }
}
