/*
 * A picture stored in the database (a patient photo, a clinic logo), as the bytes of an image file.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    public interface IImage
    {
        byte[] Image { get; }
    }
}
