// Stand-in for the Kactus application server (the maker's back end, which can't be had here):
// hosts IKNmGperiWCF over net.tcp, one instance per session, and aborts a session idle for too long.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using KNmGperiBD.ServiceReference;

namespace KNmGperiWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class ServicioKNmGperi : IKNmGperiWCF
    {
        static readonly Dictionary<string, byte[]> Proveedores = new Dictionary<string, byte[]>();
        static readonly Dictionary<string, string> Comandos = new Dictionary<string, string>();
        static readonly Dictionary<string, int> Procesos = new Dictionary<string, int>();

        string usuario;
        string empresa;
        Timer inactividad;

        public static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8731;
            int segundos = args.Length > 1 ? int.Parse(args[1]) : 600;
            ServiceHost host = Abrir(puerto, segundos);
            Console.WriteLine("Servidor en " + host.Description.Endpoints[0].Address + ", inactividad " + segundos + " s");
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Abrir(int puerto, int segundosInactividad)
        {
            var host = new ServiceHost(typeof(ServicioKNmGperi), new Uri("net.tcp://localhost:" + puerto));
            var binding = new NetTcpBinding(SecurityMode.Transport) { ReceiveTimeout = TimeSpan.FromSeconds(segundosInactividad) };
            host.AddServiceEndpoint(typeof(IKNmGperiWCF), binding, "KNmGperiWCF");
            host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            host.Open();
            return host;
        }

        //Imprime la llamada y vuelve a contar el tiempo de inactividad de la sesión
        void Registrar(string operacion, params object[] entrada)
        {
            Console.WriteLine(operacion + " " + string.Join(" ", entrada.Select(Texto)));
            if (inactividad == null)
            {
                IContextChannel canal = OperationContext.Current.Channel;
                inactividad = new Timer(_ =>
                {
                    Console.WriteLine("El tiempo de inactividad ha sido superado, sesión de " + usuario + " cerrada");
                    canal.Abort();
                });
            }
            var limite = OperationContext.Current.Host.Description.Endpoints[0].Binding.ReceiveTimeout;
            inactividad.Change(limite, Timeout.InfiniteTimeSpan);
        }

        static string Texto(object valor)
        {
            if (valor is byte[] bytes) return "byte[" + bytes.Length + "]";
            if (valor is object[] arreglo) return "{" + string.Join(", ", arreglo.Select(Texto)) + "}";
            return Convert.ToString(valor);
        }

        static byte[] Paquete(string ProviderName)
        {
            lock (Proveedores)
            {
                if (!Proveedores.TryGetValue(ProviderName, out byte[] paquete))
                    throw new FaultException("El proveedor " + ProviderName + " no existe");
                return paquete;
            }
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Registrar("AS_ApplyUpdates", ProviderName, Delta, MaxErrors);
            lock (Proveedores) Proveedores[ProviderName] = (byte[])Delta;
            ErrorCount = 0;
            OwnerData = ProviderName;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Registrar("AS_GetRecords", ProviderName, Count, Options, CommandText, Params);
            byte[] paquete = Paquete(ProviderName);
            RecsOut = paquete.Length;
            OwnerData = ProviderName;
            return paquete;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Registrar("AS_DataRequest", ProviderName, Data);
            return Data.Length;
        }

        public object AS_GetProviderNames()
        {
            Registrar("AS_GetProviderNames");
            lock (Proveedores) return string.Join(",", Proveedores.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Registrar("AS_GetParams", ProviderName);
            OwnerData = ProviderName;
            lock (Comandos) return Comandos.TryGetValue(ProviderName, out string comando) ? comando : null;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Registrar("AS_RowRequest", ProviderName, Row, RequestType);
            OwnerData = ProviderName;
            return Paquete(ProviderName);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Registrar("AS_Execute", ProviderName, CommandText, Params);
            lock (Comandos) Comandos[ProviderName] = CommandText;
            OwnerData = ProviderName;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registrar("ProgramLogin", pDataIN);
            string pUsuario = Convert.ToString(pDataIN[0]);
            if (pUsuario == "")
            {
                pDataOUT = new object[0];
                pStError = "El usuario es obligatorio";
                return 1;
            }
            usuario = pUsuario;
            pDataOUT = new object[] { usuario };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Registrar("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Registrar("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Registrar("ActualizarSalidas", pStCodProg, "usuario " + usuario, "empresa " + empresa);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Registrar("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(programa => (object)("Kactus/" + programa + ".exe " + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Registrar("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Registrar("AsignaEmpresa", pDataIN);
            empresa = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Registrar("EjecutarSQL", pDataIN);
            string sql = Convert.ToString(pDataIN[0]);
            if (sql == "")
                throw new FaultException("El texto SQL está vacío");
            pDataOUT = new object[] { sql, empresa };
            pStError = "";
            return 0;
        }

        public int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            Registrar("Procesar", pDataIn);
            lock (Procesos) Procesos[Convert.ToString(pDataIn[0])] = 0;
            pDataOut = new object[] { 0 };
            pStError = "";
            return 0;
        }

        public int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            Registrar("Progreso", pDataIn);
            string proceso = Convert.ToString(pDataIn[0]);
            lock (Procesos)
            {
                if (!Procesos.TryGetValue(proceso, out int porcentaje))
                {
                    pDataOut = new object[0];
                    pStError = "El proceso " + proceso + " no existe";
                    return 1;
                }
                Procesos[proceso] = porcentaje = Math.Min(100, porcentaje + 50);
                pDataOut = new object[] { porcentaje };
                pStError = "";
                return 0;
            }
        }
    }
}
