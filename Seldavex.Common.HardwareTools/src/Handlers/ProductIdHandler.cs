/*
 * The USB product id of the device a driver was created for.
 */
namespace Seldavex.Common.HardwareTools.Handlers
{
    public class ProductIdHandler : HandlerBase<int>
    {
        public ProductIdHandler(int productId) : base(productId) { }
    }
}
