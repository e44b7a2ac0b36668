/*
 * Runs the KNmGperi client against a live ServicioKNmGperi host over net.tcp and checks the
 * results, out values and errors of its calls. Servidor opens that host on a free loopback port.
 * xUnit creates one Servidor for the whole KNmGperiTests class and disposes it afterwards, so all
 * tests share one host and the data it stores. Each call to Conectar gives a new client with its
 * own logged-in session. Faults raised by the host are expected to reach the caller as a
 * COMException that carries the host's message.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading;
using KNmGperiWCF;
using Xunit;

namespace KNmGperiBD.Tests
{
    public class Servidor : IDisposable
    {
        readonly ServiceHost Host;
        public readonly string Puerto;

        /// <summary>
        /// The default idle limit is 600 seconds, long enough that no test using the shared host
        /// has its session aborted.
        /// </summary>
        public Servidor() : this(600) { }

        /// <summary>
        /// Lets a test choose its own idle limit in seconds; the idle test uses this with 1.
        /// </summary>
        internal Servidor(int segundosInactividad)
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped at once
            // so that the host can bind that port.
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            Puerto = puerto.ToString();
            Host = ServicioKNmGperi.Abrir(puerto, segundosInactividad);
        }

        /// <summary>
        /// Logs in as "ana" and fails the calling test unless the result is 0, so callers always
        /// start from an open session.
        /// </summary>
        public KNmGperi Conectar()
        {
            var gperi = new KNmGperi();
            gperi.Set_Appserver("localhost", Puerto);
            Assert.Equal(0, gperi.ProgramLogin(new object[] { "ana" }, out object salida, out string error));
            return gperi;
        }

        public void Dispose()
        {
            // Abort closes the host at once, without waiting for open sessions to end.
            Host.Abort();
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit build one Servidor and pass the same instance to every test in
    /// this class.
    /// </summary>
    public class KNmGperiTests : IClassFixture<Servidor>
    {
        readonly Servidor servidor;

        public KNmGperiTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        [Fact]
        public void SinSetAppserverLanzaCOMException()
        {
            // Set_Appserver is never called, so there is no server to reach, and the test expects
            // a COMException.
            var gperi = new KNmGperi();

            Assert.Throws<COMException>(() => gperi.BuscarFechaServidor());
        }

        [Fact]
        public void ProgramLoginAceptaYRechaza()
        {
            var gperi = new KNmGperi();
            gperi.Set_Appserver("localhost", servidor.Puerto);

            Assert.Equal(0, gperi.ProgramLogin(new object[] { "ana" }, out object salida, out string error));
            Assert.Equal(new object[] { "ana" }, (object[])salida);

            // The same client logs in again. An empty user gives 1 and a message in error rather
            // than an exception.
            Assert.Equal(1, gperi.ProgramLogin(new object[] { "" }, out salida, out error));
            Assert.Equal("El usuario es obligatorio", error);
        }

        [Fact]
        public void ProveedoresMidas()
        {
            var gperi = servidor.Conectar();
            var paquete = new byte[] { 1, 2, 3 };
            object owner = null;

            // The test expects DBNull.Value rather than null as the result, zero errors, and owner
            // set to the provider name.
            Assert.Equal(DBNull.Value, gperi.AS_ApplyUpdates("Empleados", paquete, 0, out int errores, ref owner));
            Assert.Equal(0, errores);
            Assert.Equal("Empleados", owner);
            // Provider names come back as one comma-separated string, so Split is needed before
            // the Contains check.
            Assert.Contains("Empleados", ((string)gperi.AS_GetProviderNames()).Split(','));

            // The test expects Params to come back as an empty string, whether it went in as
            // DBNull.Value or as 7.
            object parametros = DBNull.Value;
            Assert.Equal(paquete, gperi.AS_GetRecords("Empleados", -1, out int registros, 0, null, ref parametros, ref owner));
            // registros is the length in bytes of the stored package, which is 3 here.
            Assert.Equal(3, registros);
            Assert.Equal("", parametros);
            parametros = 7;
            gperi.AS_GetRecords("Empleados", -1, out registros, 0, "", ref parametros, ref owner);
            Assert.Equal("", parametros);

            // owner is cleared first, so the next assert proves that AS_RowRequest sets it again.
            owner = null;
            Assert.Equal(paquete, gperi.AS_RowRequest("Empleados", paquete, 1, ref owner));
            Assert.Equal("Empleados", owner);

            // AS_Execute stores the command for the provider and AS_GetParams returns it.
            // AS_DataRequest answers with the number of items sent, which is 2 here.
            object parametrosExecute = null;
            gperi.AS_Execute("Empleados", "update empleados", ref parametrosExecute, ref owner);
            Assert.Equal("update empleados", gperi.AS_GetParams("Empleados", ref owner));
            Assert.Equal(2, gperi.AS_DataRequest("Empleados", new object[] { "a", "b" }));

            // A provider that was never stored makes the host raise a fault, which is expected as
            // a COMException whose message contains the host's text.
            var ex = Assert.Throws<COMException>(() => gperi.AS_GetRecords("NoExiste", -1, out registros, 0, "", ref parametros, ref owner));
            Assert.Contains("El proveedor NoExiste no existe", ex.Message);
        }

        [Fact]
        public void EjecutarSQL()
        {
            var gperi = servidor.Conectar();

            Assert.Equal(0, gperi.EjecutarSQL(new object[] { "select 1" }, out object salida, out string error));
            Assert.Equal("select 1", ((object[])salida)[0]);

            // Empty SQL raises a fault, unlike ProgramLogin, which returns an error code.
            var ex = Assert.Throws<COMException>(() => gperi.EjecutarSQL(new object[] { "" }, out salida, out error));
            Assert.Contains("El texto SQL está vacío", ex.Message);
        }

        [Fact]
        public void ProcesarYProgreso()
        {
            var gperi = servidor.Conectar();

            // The asserts expect 50 after one call to Progreso and 100 after three, so progress
            // stops at 100.
            Assert.Equal(0, gperi.Procesar(new object[] { "nomina" }, out object salida, out string error));
            Assert.Equal(0, gperi.Progreso(new object[] { "nomina" }, out salida, out error));
            Assert.Equal(50, ((object[])salida)[0]);
            gperi.Progreso(new object[] { "nomina" }, out salida, out error);
            gperi.Progreso(new object[] { "nomina" }, out salida, out error);
            Assert.Equal(100, ((object[])salida)[0]);

            // An unknown process gives 1 and a message in error, with no exception.
            Assert.Equal(1, gperi.Progreso(new object[] { "otro" }, out salida, out error));
            Assert.Equal("El proceso otro no existe", error);
        }

        [Fact]
        public void Generic()
        {
            var gperi = servidor.Conectar();

            Assert.Equal(2, gperi.Generic(new object[] { "a", 1 }, out object salida));
            Assert.Equal(new object[] { "a", 1 }, (object[])salida);
            // DBNull.Value as input is expected to reach the host as a one-element array holding
            // an empty string, so the count is 1.
            Assert.Equal(1, gperi.Generic(DBNull.Value, out salida));
            Assert.Equal(new object[] { "" }, (object[])salida);
        }

        [Fact]
        public void BuscarFechaServidor()
        {
            var gperi = servidor.Conectar();

            // Host and test run on the same machine, so a window of one minute on either side
            // allows for the delay of the call.
            Assert.InRange(gperi.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void EmpresaSalidasPathsYRMT()
        {
            var gperi = servidor.Conectar();

            // The company set here is kept for this session and is expected back as the second
            // output of EjecutarSQL.
            gperi.AsignaEmpresa(new object[] { "E01" });
            gperi.EjecutarSQL(new object[] { "select 1" }, out object salida, out string error);
            Assert.Equal(new object[] { "select 1", "E01" }, (object[])salida);

            // ActualizarSalidas returns nothing, so the test only needs it not to throw.
            gperi.ActualizarSalidas("KNmGperi");
            gperi.BuscarPathProgramaArreglo(new object[] { "nm1", "nm2" }, "-a", "U", "ana", out object paths);
            // Each program name is expected to become "Kactus/" plus the name plus ".exe ",
            // followed by the parameter string.
            Assert.Equal(new object[] { "Kactus/nm1.exe -a", "Kactus/nm2.exe -a" }, (object[])paths);
            Assert.Equal(3, gperi.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void IngresaDeNuevoTrasInactividad()
        {
            // A separate host with a 1-second idle limit leaves the shared host untouched, and it
            // is aborted when the using block ends.
            using (var inactivo = new Servidor(1))
            {
                var reintenta = inactivo.Conectar();
                var noReintenta = inactivo.Conectar();
                // Sleeping 2.5 seconds passes the 1-second limit with margin, so the host aborts
                // both sessions.
                Thread.Sleep(2500);

                // After the timeout, the test expects EjecutarSQL still to succeed, but Generic to
                // fail with the host's timeout message.
                Assert.Equal(0, reintenta.EjecutarSQL(new object[] { "select 1" }, out object salida, out string error));
                var ex = Assert.Throws<COMException>(() => noReintenta.Generic(new object[] { "a" }, out salida));
                Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
            }
        }

        [Fact]
        public void TrasDisposeLanzaCOMException()
        {
            var gperi = servidor.Conectar();
            // After Dispose, the test expects any further call to throw a COMException.
            gperi.Dispose();

            Assert.Throws<COMException>(() => gperi.BuscarFechaServidor());
        }
    }
}
