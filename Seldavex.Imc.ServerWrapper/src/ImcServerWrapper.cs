/*
 * The server side of the instrument communication (IMC) channel that the hearing-care host hands a
 * module at launch. The Noah adapter gives it out through GetInterface<IImcServerWrapper>() once it
 * has bound it to the host's IMC client.
 */
using Himsa.Noah.IMC;

namespace Seldavex.Imc.ServerWrapper
{
    public interface IImcServerWrapper
    {
    }

    public class ImcServerWrapper : IImcServerWrapper
    {
        private IIMCClient m_imcClient;

        public void InitNoahImcServerSide(IIMCClient imcClient)
        {
            m_imcClient = imcClient;
        }
    }
}
