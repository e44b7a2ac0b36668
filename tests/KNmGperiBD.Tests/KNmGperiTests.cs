using System.Runtime.InteropServices;
using Xunit;

namespace KNmGperiBD.Tests
{
    public class KNmGperiTests
    {
        [Fact]
        public void SinSetAppserverLanzaCOMException()
        {
            var gperi = new KNmGperi();

            Assert.Throws<COMException>(() => gperi.BuscarFechaServidor());
        }
    }
}
