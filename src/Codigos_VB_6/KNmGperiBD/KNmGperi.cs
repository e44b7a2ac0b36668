/*
 * Exposes a remote WCF service to COM clients. Each COM call is forwarded to the channel `com`,
 * and every failure is turned into a COMException or into an error code. `Set_Appserver` has to
 * run before any other call, because it builds the channel. `ProgramLogin` stores the login data
 * that `InicializaServer` later reuses. Some methods handle a communication error or a timeout by
 * rebuilding the channel, logging in again and retrying the call once. The remaining methods only
 * report the failure, some of them with the fixed inactivity text in `Message`.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;

namespace KNmGperiBD
{
    /// <summary>
    /// COM contract that VB6 and other COM callers bind to. Besides the session setup calls it
    /// declares the module's own operations, which all pass variants through to the service with
    /// the same names.
    /// </summary>
    [ComVisible(true)]
    [Guid("1C567A51-287D-4AA9-ACD0-A7A597939CD7")]
    public interface IRemoteGateway
    {
        void Set_Appserver(String pStServidor, String pStPuerto);
        int ProgramLogin(object p_data_in, out object p_data_out, out String p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(Object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out Object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int Procesar(object pDataIn, out object pDataOut, out string pStError);
        int Progreso(object pDataIn, out object pDataOut, out string pStError);
    }
    /// <summary>
    /// COM class registered under a fixed ProgID with a dual interface. It serves both the
    /// IAppServer data-provider calls and the IRemoteGateway calls over one WCF channel. The
    /// service contract requires a session, so the server-side state depends on keeping this same
    /// channel alive.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("385920BA-D2FC-46A6-B1C8-D83B9B28D59D")]
    [ProgId("KNmGperiBD.KNmGperi")]
    public class KNmGperi : IRemoteGateway, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel proxy created in Set_Appserver. It stays null until then, so any forwarding call
        /// made before it fails with a NullReferenceException; most methods wrap that in a
        /// COMException.
        /// </summary>
        private KNmGperiBD.ServiceReference.IKNmGperiWCF com;
        /// <summary>
        /// Appended after the exception type name when a timeout or dropped connection is reported
        /// to the user instead of being retried.
        /// </summary>
        String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Login payload kept from the last ProgramLogin call so that InicializaServer can repeat
        /// the same login on a fresh channel.
        /// </summary>
        object g_data_in;
        object g_data_out;
        string g_Txterror;
        /// <summary>
        /// Server and port from the last Set_Appserver call, kept so the channel can be rebuilt on
        /// the same endpoint.
        /// </summary>
        string g_Servidor;
        string g_Puerto;

        /// <summary>
        /// Does no setup; the channel exists only after Set_Appserver is called.
        /// </summary>
        public KNmGperi()
        {
        }

        #region IAppServer Members

        /// <summary>
        /// Reconnects after the session is lost. It builds a new channel on the stored endpoint and
        /// repeats the stored login, because a new channel starts a new required session. A login
        /// result of 1 raises a COMException carrying the service's error text. If the login itself
        /// hits a communication error, ProgramLogin returns 0, so nothing is thrown here and the
        /// caller's retry goes ahead.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_Servidor, g_Puerto);

            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }

        /// <summary>
        /// Forwards the update delta and returns the service result. Fault handling differs by
        /// exception type, and the catch order matters. FaultException comes first because it
        /// derives from CommunicationException; in the other order, server faults would trigger a
        /// reconnect. A communication error or timeout leads to one reconnect and one retry. Any
        /// exception raised by the retry leaves the method unwrapped, since a catch block's own
        /// code is not covered by its sibling catch clauses.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result becomes DBNull.Value, so the COM caller receives a Null variant
                // instead of an empty one.
                if (result == null) return DBNull.Value;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) //cuando pasa el tiempo de inactividad
            {
                InicializaServer();

                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null) return DBNull.Value;
                return result;
            }
            catch (TimeoutException) //cuando pasa el tiempo de inactividad
            {
                InicializaServer();

                object result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null) return DBNull.Value;
                return result;
            }
            catch (Exception ex)
            {
                // Prefixing the exception type name lets the caller tell unexpected local errors,
                // such as bad casts, apart from server faults, which carry only their message.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Normalises the COM variants into the object[] the contract expects, then fetches
        /// records. A communication error or timeout gets one reconnect and one retry. RecsOut and
        /// OwnerData come back from the service.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The contract takes a string, so a missing command text is sent as empty.
            if (CommandText == null) CommandText = "";
            if (Params is DBNull)
                Params = "";

            object[] pDataIN;

            // Non-array values are wrapped as a single element. For example, DBNull first becomes
            // "" and is sent as { "" }, and the number 5 is sent as { 5 }, while an object[] is
            // passed through unchanged.
            if (Params is DBNull || !(Params is object[]))
            {
                pDataIN = new object[] { Params };
            }
            else
            {
                pDataIN = (object[])Params;
            }

            try
            {
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pDataIN, ref OwnerData);
                // The caller's Params is reset to "" after the call. Whatever the service wrote
                // back into pDataIN is not returned through Params.
                Params = "";
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) //cuando pasa el tiempo de inactividad
            {
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pDataIN, ref OwnerData);
                Params = "";
                return result;
            }
            catch (TimeoutException) //cuando pasa el tiempo de inactividad
            {
                InicializaServer();
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pDataIN, ref OwnerData);
                Params = "";
                return result;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Sends a data request with its argument as an array. Only DBNull is replaced, by { "" }.
        /// Any other value must already be an object[]. That cast runs before the try, so a wrong
        /// type surfaces as a plain InvalidCastException rather than a COMException.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] pDataIN;

            if (!(Data is DBNull))
            {
                pDataIN = (object[])Data;
            }
            else
            {
                pDataIN = new object[1] { "" };
            }

            try
            {
                return com.AS_DataRequest(ProviderName, pDataIN);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) //cuando pasa el tiempo de inactividad
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, pDataIN);
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Returns the provider names from the service. A communication error is retried once after
        /// reconnecting, and a timeout is reported with the inactivity text.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) //cuando pasa el tiempo de inactividad
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Forwards the parameter request. OwnerData is passed by reference both ways, so the
        /// service's changes to it reach the COM caller. Retry behaviour matches
        /// AS_GetProviderNames.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) //cuando pasa el tiempo de inactividad
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Forwards the row request unchanged; Row is sent as given, with no array conversion.
        /// Retry behaviour matches AS_GetProviderNames.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) //cuando pasa el tiempo de inactividad
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Runs a command on the provider with no reconnect at all. A dropped connection is
        /// reported as a COMException with the exception message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        #endregion

        #region IRemoteGateway Members

        /// <summary>
        /// Logs in over the current channel and keeps the input so that InicializaServer can repeat
        /// the login. The input must be an object[]; a failed cast is reported as a COMException.
        /// On a communication error or timeout, 0 is returned instead of an exception. p_data_out
        /// then holds the integer 0 and p_txtError holds the exception message, so a caller must
        /// check the error text as well as the result.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out String p_txtError)
        {
            try
            {
                // The input is stored before the call, so even a failed login sets the payload
                // that later reconnects will use.
                g_data_in = p_data_in;

                object[] pDataIN = (object[])p_data_in;

                int result = com.ProgramLogin(pDataIN, out object[] pDataOUT, out p_txtError);
                p_data_out = pDataOUT;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) //cuando pasa el tiempo de inactividad
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
        }

        /// <summary>
        /// Generic call with DBNull turned into { "" }, as in AS_DataRequest, and with the same
        /// cast ahead of the try. A communication error or timeout is reported with the inactivity
        /// text and never retried.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] pDataIn;

            if (pDataIN is DBNull)
            {
                pDataIn = new object[] { "" };
            }
            else
            {
                pDataIn = (object[])pDataIN;
            }

            try
            {
                int result = com.Generic(pDataIn, out object[] pDataOut);
                pDataOUT = pDataOut;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Reads the date and time from the server. All failures become COMExceptions; connection
        /// problems use the inactivity text, with two spaces after the type name.
        /// </summary>
        public System.DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards the program code with no result. It has no retry, and connection problems are
        /// reported with the inactivity text.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the program array and user data and returns the service's output array as a
        /// variant. The cast sits inside the try, so a non-array input becomes a COMException.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] pArrProgramaNew = (object[])pArrPrograma;
                com.BuscarPathProgramaArreglo(pArrProgramaNew, pStParams, pStTipUsua, pStCodUsua, out object[] pArrOut);
                pDataOUT = pArrOut;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the input array and returns the service's integer result unchanged. Connection
        /// problems are reported, not retried.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] pDataNew = (object[])pDataIN;
                return com.GenerarRMT(pDataNew);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the input array to the service and returns nothing. Connection problems are
        /// reported with the inactivity text.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] pData = (object[])pDataIN;
                com.AsignaEmpresa(pData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Runs the request through the service and returns its code, output array and error text.
        /// A communication error or timeout gets one reconnect and one retry, with the input cast
        /// again inside the handler.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] pDataIn = (object[])pDataIN;
                int result = com.EjecutarSQL(pDataIn, out object[] pDataOut, out pStError);
                pDataOUT = pDataOut;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) //cuando pasa el tiempo de inactividad
            {
                InicializaServer();

                object[] pDataIn = (object[])pDataIN;
                int result = com.EjecutarSQL(pDataIn, out object[] pDataOut, out pStError);
                pDataOUT = pDataOut;
                return result;
            }
            catch (TimeoutException) //cuando pasa el tiempo de inactividad
            {
                InicializaServer();

                object[] pDataIn = (object[])pDataIN;
                int result = com.EjecutarSQL(pDataIn, out object[] pDataOut, out pStError);
                pDataOUT = pDataOut;
                return result;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Like EjecutarSQL, except that a connection problem is not retried. It returns 0, sets
        /// pDataOut to the integer 0 and puts the exception message in pStError, the same way
        /// ProgramLogin does.
        /// </summary>
        public int Procesar(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] pDataIN = (object[])pDataIn;
                int result = com.Procesar(pDataIN, out object[] pDataOUT, out pStError);
                pDataOut = pDataOUT;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex) //cuando pasa el tiempo de inactividad
            {
                pDataOut = 0;
                pStError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex) //cuando pasa el tiempo de inactividad
            {
                pDataOut = 0;
                pStError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Same forwarding and reconnect-and-retry handling as EjecutarSQL, applied to the Progreso
        /// operation.
        /// </summary>
        public int Progreso(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] pDataIN = (object[])pDataIn;
                int result = com.Progreso(pDataIN, out object[] pDataOUT, out pStError);
                pDataOut = pDataOUT;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException) //cuando pasa el tiempo de inactividad
            {
                InicializaServer();

                object[] pDataIN = (object[])pDataIn;
                int result = com.Progreso(pDataIN, out object[] pDataOUT, out pStError);
                pDataOut = pDataOUT;
                return result;
            }
            catch (TimeoutException) //cuando pasa el tiempo de inactividad
            {
                InicializaServer();

                object[] pDataIN = (object[])pDataIn;
                int result = com.Progreso(pDataIN, out object[] pDataOUT, out pStError);
                pDataOut = pDataOUT;
                return result;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Stores the endpoint so InicializaServer can reuse it, then builds a new typed channel
        /// from it and replaces `com`. Each call starts a new channel and therefore a new service
        /// session, so a login has to follow.
        /// </summary>
        public void Set_Appserver(String pStServidor, String pStPuerto)
        {
            g_Servidor = pStServidor;
            g_Puerto = pStPuerto;
            
            var wrapper = new ServiceWrapper<KNmGperiBD.ServiceReference.IKNmGperiWCF>(pStServidor, pStPuerto);
            com = wrapper.Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        #region IDisposable Members

        /// <summary>
        /// Releases the channel if one was created. A channel in the Faulted state is aborted,
        /// because calling Close on a faulted WCF channel throws; any other state is closed
        /// normally.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }
        #endregion
    }
}
