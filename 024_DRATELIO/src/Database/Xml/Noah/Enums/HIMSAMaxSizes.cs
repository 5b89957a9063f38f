/*
 * Two size limits for public blobs: a regular one and a big one.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum HIMSAMaxSizes
    {
        PublicBlob = 65400,
        PublicBlobBig = 3000000
    }
}
