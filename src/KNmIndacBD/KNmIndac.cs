/*
 * Exposes a COM object that relays each call to a session-bound WCF channel. It covers both the
 * AS_* data-provider methods and the login, SQL and processing methods, and it casts or wraps the
 * object arguments into object arrays before sending them. Set_Appserver must be called first: it
 * builds the channel and records host and port. ProgramLogin records its input, so
 * InicializaServer can later rebuild the channel and log in again. Several methods respond to a
 * CommunicationException by reconnecting this way and repeating the call once. Other failures
 * mostly surface as COMException, while ProgramLogin and Procesar report communication and timeout
 * failures through their return value and error text.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;
namespace KNmIndacBD
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("65006827-E29E-423D-8D06-3518216DA18A")]
    [ProgId("KNmIndacBD.KNmIndac")]
    public class KNmIndac : IKNmIndac, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel to the remote service, null until Set_Appserver runs. Every forwarding method
        /// dereferences it inside its try block, so a call made before Set_Appserver ends as a
        /// COMException built from the resulting NullReferenceException.
        /// </summary>
        ServiceReference.IKNmIndacWCF com;
        /// <summary>
        /// Notice appended after the exception type name for timeouts, and in several methods for
        /// communication failures too.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Last payload given to ProgramLogin, replayed by InicializaServer when a retry needs a
        /// fresh login.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// These two receive the outputs of that replayed login; if it returns 1, g_Txterror
        /// becomes the exception text.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Host and port from the last Set_Appserver call, reused to rebuild the channel before a
        /// retry.
        /// </summary>
        private string g_host;
        private string g_port;

        /// <summary>
        /// Creates no channel; Set_Appserver must follow before any other call.
        /// </summary>
        public KNmIndac()
        {
        }

        /// <summary>
        /// Only a CommunicationException triggers the one retry. An exception thrown by the retry
        /// itself escapes the try block and reaches COM unwrapped. A timeout is not resent, since
        /// the first call may have reached the server and the same Delta would apply twice.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object result;
            try
            {
                result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
            }
            catch (FaultException _Exception)
            {
                // Service faults pass through with their message only, without the exception type
                // name.
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException)
            {
                // Reconnects and logs in again before the single resend; if that relogin returns
                // 1, its COMException propagates instead of the resend.
                InicializaServer();
                result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
            }
            catch (TimeoutException _Exception)
            {
                // The type name and Message are joined with no separator between them.
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
            // A null result is returned as DBNull.Value, which COM clients receive as a Null
            // variant.
            return result ?? DBNull.Value;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText and a DBNull Params are replaced by empty strings before sending.
            if (CommandText == null)
                CommandText = "";
            if (Params is DBNull)
                Params = "";
            // An object array is sent as is, and any other value is wrapped in a one-element
            // array. For example, DBNull becomes {""} and 5 becomes {5}.
            object[] paramArray = Params as object[] ?? new object[] { Params };

            object records;
            try
            {
                records = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref paramArray, ref OwnerData);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                records = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref paramArray, ref OwnerData);
            }
            catch (TimeoutException)
            {
                // Unlike AS_ApplyUpdates, a timeout here also reconnects and resends the read
                // once.
                InicializaServer();
                records = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref paramArray, ref OwnerData);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
            // On success the caller's Params comes back as an empty string; the array the service
            // returns through paramArray is not handed back.
            Params = "";
            return records;
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            // DBNull becomes {""}; any other value must already be an object array. This cast runs
            // before the try, so an InvalidCastException reaches the caller without being turned
            // into a COMException.
            object[] dataArray = Data is DBNull ? new object[] { "" } : (object[])Data;
            try
            {
                return com.AS_DataRequest(ProviderName, dataArray);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                // Resent once after reconnecting; an exception from this resend is not caught by
                // the handlers below.
                return com.AS_DataRequest(ProviderName, dataArray);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// Follows the same pattern as AS_DataRequest: a communication failure reconnects and
        /// resends once, and every other failure becomes a COMException.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// OwnerData travels by reference both ways; a communication failure triggers one reconnect
        /// and resend.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// Row is passed through uncast; a communication failure triggers one reconnect and resend.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// No retry here: a communication failure is reported as a COMException with only its
        /// message, and the command is not resent.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// Returns the service's result code. Communication and timeout failures do not throw; they
        /// return 0, set p_data_out to a boxed 0 and put the exception message in p_txtError.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the call, even if the call then fails, so InicializaServer can
                // replay this login.
                g_data_in = p_data_in;
                object[] dataOut;
                // A p_data_in that is not an object array throws InvalidCastException inside the
                // try; the last catch turns it into a COMException carrying only its message.
                int result = com.ProgramLogin((object[])p_data_in, out dataOut, out p_txtError);
                p_data_out = dataOut;
                return result;
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                p_data_out = 0;
                p_txtError = _Exception.Message;
                return 0;
            }
            catch (TimeoutException _Exception)
            {
                p_data_out = 0;
                p_txtError = _Exception.Message;
                return 0;
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.Message);
            }
        }

        /// <summary>
        /// Communication failures are not retried here; like timeouts, they become a COMException
        /// carrying the inactivity notice.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            // DBNull input becomes {""}. The cast runs outside the try, so a non-array input is
            // not wrapped in a COMException.
            object[] dataIn = pDataIN is DBNull ? new object[] { "" } : (object[])pDataIN;
            try
            {
                object[] dataOut;
                int result = com.Generic(dataIn, out dataOut);
                pDataOUT = dataOut;
                return result;
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + _Exception.Message);
            }
        }

        /// <summary>
        /// Returns the server's date and time. Every failure becomes a COMException, with two
        /// spaces between the type name and the text, and there is no retry.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
        }

        /// <summary>
        /// No retry; communication failures and timeouts both report the inactivity notice.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] dataOut;
                // pArrPrograma must be an object array; the service's output array is handed back
                // through pDataOUT unchanged.
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out dataOut);
                pDataOUT = dataOut;
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // The returned int is the service's own result; a non-array pDataIN fails inside
                // the try and becomes a COMException.
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // No result is returned; any failure, including a non-array pDataIN, surfaces as a
                // COMException.
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
        }

        /// <summary>
        /// Only a communication failure is retried, once, after InicializaServer. dataOut and
        /// result are copied out after the try, so either the first call or the resend fills them.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            object[] dataOut;
            int result;
            try
            {
                result = com.EjecutarSQL((object[])pDataIN, out dataOut, out pStError);
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                result = com.EjecutarSQL((object[])pDataIN, out dataOut, out pStError);
            }
            catch (TimeoutException _Exception)
            {
                // Not resent: the SQL may already have run on the server.
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
            pDataOUT = dataOut;
            return result;
        }

        /// <summary>
        /// Uses the same soft-failure rule as ProgramLogin: communication and timeout failures
        /// return 0, with the message in pStError and pDataOut set to a boxed 0, instead of
        /// throwing.
        /// </summary>
        public int Procesar(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] dataOut;
                int result = com.Procesar((object[])pDataIn, out dataOut, out pStError);
                pDataOut = dataOut;
                return result;
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                pDataOut = 0;
                pStError = _Exception.Message;
                return 0;
            }
            catch (TimeoutException _Exception)
            {
                pDataOut = 0;
                pStError = _Exception.Message;
                return 0;
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
        }

        /// <summary>
        /// Unlike Procesar, communication and timeout failures throw a COMException carrying the
        /// inactivity notice.
        /// </summary>
        public int progreso(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                object[] dataOut;
                int result = com.progreso((object[])pDataIn, out dataOut, out pStError);
                pDataOut = dataOut;
                return result;
            }
            catch (FaultException _Exception)
            {
                throw new COMException(_Exception.Message);
            }
            catch (CommunicationException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + Message);
            }
            catch (Exception _Exception)
            {
                throw new COMException(_Exception.GetType().FullName + "  " + _Exception.Message);
            }
        }

        /// <summary>
        /// Rebuilds the channel from the saved host and port, then replays the last ProgramLogin
        /// payload so the new session is logged in before the caller resends. Only a result of 1
        /// throws. Because ProgramLogin turns communication and timeout failures into 0, those do
        /// not throw here, and the resend that follows meets the failure itself.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        /// <summary>
        /// Saves host and port for later reconnects, then replaces com with the Channel of a new
        /// ServiceWrapper built for that endpoint.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            com = new ServiceWrapper<ServiceReference.IKNmIndacWCF>(host, port).Channel;
        }

       private void OnChannelFaulted(object sender, EventArgs e)
        {

       }

        /// <summary>
        /// A faulted channel is aborted, because Close on a faulted WCF channel throws; otherwise
        /// the channel is closed. The cast relies on the channel object implementing
        /// IClientChannel, as WCF channel proxies do.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
                if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                    ((System.ServiceModel.IClientChannel)com).Abort();
                else
                    ((System.ServiceModel.IClientChannel)com).Close();
        }
    }
}
