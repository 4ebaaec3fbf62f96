/*
 * Exposes a WCF service client to COM callers. AppServerProxy forwards each call to one session
 * channel and turns WCF failures into COMException. Set_Appserver must run first to build the
 * channel, and ProgramLogin should run next, because both store the values that InicializaServer
 * replays to rebuild the channel and log in again. Some operations retry once after a
 * CommunicationException, and a few also retry after a TimeoutException; the rest only report the
 * failure. Service faults pass on just their message, other exceptions are prefixed with their
 * full type name, and Dispose closes the channel or aborts it when faulted.
 */
namespace AppServerGateway
{
    using System;
    using System.Runtime.InteropServices;
    using System.ServiceModel;

    /// <summary>
    /// AutoDual makes COM generate a dual class interface from every public member, so COM clients
    /// also reach the AS_ methods and Dispose, which IAppServerProxy does not list. The Guid and
    /// ProgId set the COM registration identity, and COM clients locate the class by them.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true), Guid("3A2257AC-E1E7-4AD7-97AC-00EE4ED1E0FC"), ProgId("KNmIpjdeBD.KNmIpjde")]
    public class AppServerProxy : IAppServerProxy, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Set_Appserver replaces this channel and every call goes through it. Until Set_Appserver
        /// runs it is null, and a call ends in a COMException whose text starts with the
        /// NullReferenceException type name.
        /// </summary>
        private ServiceReference.IAppServerService channel;
        /// <summary>
        /// Appended to the exception type name when a timeout, or in some methods a lost
        /// connection, is reported to the COM caller as an expired session.
        /// </summary>
        private string sessionExpiredMessage = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// ProgramLogin keeps its input here so that InicializaServer can replay the same login on
        /// a rebuilt channel. The two fields below receive that replay's outputs.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Set_Appserver stores its two arguments here so that InicializaServer can build an
        /// equivalent channel after a failure.
        /// </summary>
        private string g_valueA;
        private string g_valueB;

        /// <summary>
        /// Retries once on a rebuilt, logged-in channel after a lost connection or a timeout. A
        /// null result becomes DBNull.Value, which COM interop passes as a null variant rather than
        /// an empty one. An exception thrown by the retry inside a catch clause is not handled by
        /// the sibling clauses, so it leaves the method without being wrapped; the same holds for
        /// every retrying method.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object result = this.channel.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    return DBNull.Value;
                }
                return result;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                // Rebuilds the channel and logs in again. If that login returns 1, this throws a
                // COMException carrying the login error text, and the call is not repeated.
                this.InicializaServer();
                object result = this.channel.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    return DBNull.Value;
                }
                return result;
            }
            catch (TimeoutException)
            {
                this.InicializaServer();
                object result = this.channel.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    return DBNull.Value;
                }
                return result;
            }
            catch (Exception exception)
            {
                // The type name and the message are joined with no separator; for example, a null
                // channel yields the NullReferenceException type name followed directly by its
                // message.
                throw new COMException(exception.GetType().FullName + exception.Message);
            }
        }

        /// <summary>
        /// Retries only after a lost connection. A timeout is reported as an expired session
        /// without a retry.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] dataArray;
            // DBNull from COM becomes a one-element array that holds an empty string, and any
            // other value must already be an object array. The cast runs before the try, so an
            // InvalidCastException reaches the caller without being converted to a COMException.
            if (!(Data is DBNull))
            {
                dataArray = (object[]) Data;
            }
            else
            {
                dataArray = new object[] { "" };
            }
            try
            {
                return this.channel.AS_DataRequest(ProviderName, dataArray);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return this.channel.AS_DataRequest(ProviderName, dataArray);
            }
            catch (TimeoutException exception)
            {
                throw new COMException(exception.GetType().FullName + this.sessionExpiredMessage);
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + exception.Message);
            }
        }

        /// <summary>
        /// No failure here is retried. A lost connection is reported with its own message, and a
        /// timeout is reported with the expired-session text.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                this.channel.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (TimeoutException exception)
            {
                throw new COMException(exception.GetType().FullName + this.sessionExpiredMessage);
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + exception.Message);
            }
        }

        /// <summary>
        /// Follows the same pattern as AS_DataRequest: one retry after a lost connection and none
        /// after a timeout.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return this.channel.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return this.channel.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException exception)
            {
                throw new COMException(exception.GetType().FullName + this.sessionExpiredMessage);
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + exception.Message);
            }
        }

        /// <summary>
        /// Row is forwarded as it is, with no DBNull conversion. Retries follow the same rules as
        /// AS_GetParams.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return this.channel.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return this.channel.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException exception)
            {
                throw new COMException(exception.GetType().FullName + this.sessionExpiredMessage);
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + exception.Message);
            }
        }

        /// <summary>
        /// Takes no arguments, so a retry after a lost connection repeats the call exactly.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return this.channel.AS_GetProviderNames();
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return this.channel.AS_GetProviderNames();
            }
            catch (TimeoutException exception)
            {
                throw new COMException(exception.GetType().FullName + this.sessionExpiredMessage);
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + exception.Message);
            }
        }

        /// <summary>
        /// Retries once after a lost connection or a timeout, as AS_ApplyUpdates does.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The service receives an empty string instead of null for CommandText.
            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params is DBNull)
            {
                Params = "";
            }
            // The contract takes an object array. An array is passed as it is, while a single
            // value is wrapped: Params of 5 becomes a one-element array holding 5, and DBNull
            // becomes an array holding one empty string after the step above. This conversion runs
            // before the try.
            object[] paramsArray = (Params is object[]) ? (object[]) Params : new object[] { Params };
            try
            {
                object result = this.channel.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref paramsArray, ref OwnerData);
                // Params is reset to an empty string after the call; the array the service returns
                // through ref paramsArray is not copied back to the caller.
                Params = "";
                return result;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                // The retry passes the same paramsArray and resets Params, so whichever attempt
                // succeeds, the caller sees an empty string.
                this.InicializaServer();
                object result = this.channel.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref paramsArray, ref OwnerData);
                Params = "";
                return result;
            }
            catch (TimeoutException)
            {
                this.InicializaServer();
                object result = this.channel.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref paramsArray, ref OwnerData);
                Params = "";
                return result;
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + exception.Message);
            }
        }

        /// <summary>
        /// Replaces the channel and aborts the previous one, which may be faulted; InicializaServer
        /// also calls this to rebuild a faulted channel.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            // The stored values change before the new channel is built. If construction throws,
            // the previous channel stays in use, but a later InicializaServer rebuilds from these
            // new values.
            this.g_valueA = valueA;
            this.g_valueB = valueB;
            ServiceReference.IAppServerService previous = this.channel;
            // The new channel is built before the old one is aborted, so a failed construction
            // leaves the previous channel in place. Aborting rather than closing also works when
            // the old channel is faulted.
            this.channel = new KactusDiscovery.ServiceWrapper<ServiceReference.IAppServerService>(valueA, valueB).Channel;
            if (previous != null)
            {
                ((IClientChannel) previous).Abort();
            }
        }

        /// <summary>
        /// Records the login input for replay, then logs in. A lost connection or a timeout does
        /// not throw: the method returns 0, sets p_data_out to the integer 0 rather than an array,
        /// and passes the exception text in p_txtError. InicializaServer treats a return value of 1
        /// as a failed login.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Stored before the cast, so an input that is not an object array still replaces
                // the saved login data before the call fails.
                this.g_data_in = p_data_in;
                object[] callerData = (object[]) p_data_in;
                object[] rsHeader;
                int result = this.channel.ProgramLogin(callerData, out rsHeader, out p_txtError);
                p_data_out = rsHeader;
                return result;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception)
            {
                p_data_out = 0;
                p_txtError = exception.Message;
                return 0;
            }
            catch (TimeoutException exception)
            {
                p_data_out = 0;
                p_txtError = exception.Message;
                return 0;
            }
            catch (Exception exception)
            {
                throw new COMException(exception.Message);
            }
        }

        /// <summary>
        /// Converts DBNull the same way as AS_DataRequest, and its cast also runs outside the try.
        /// Nothing is retried, and a lost connection is reported as an expired session, the same as
        /// a timeout.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] dataArray;
            if (pDataIN is DBNull)
            {
                dataArray = new object[] { "" };
            }
            else
            {
                dataArray = (object[]) pDataIN;
            }
            try
            {
                object[] rsHeader;
                int result = this.channel.Generic(dataArray, out rsHeader);
                pDataOUT = rsHeader;
                return result;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception)
            {
                throw new COMException(exception.GetType().FullName + this.sessionExpiredMessage);
            }
            catch (TimeoutException exception)
            {
                throw new COMException(exception.GetType().FullName + this.sessionExpiredMessage);
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + exception.Message);
            }
        }

        /// <summary>
        /// From here on, messages put two spaces between the type name and the text. None of these
        /// methods retries, and a lost connection is reported as an expired session.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return this.channel.BuscarFechaServidor();
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + this.sessionExpiredMessage);
            }
            catch (TimeoutException exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + this.sessionExpiredMessage);
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                this.channel.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + this.sessionExpiredMessage);
            }
            catch (TimeoutException exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + this.sessionExpiredMessage);
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        /// <summary>
        /// The cast to an object array runs inside the try, so a non-array argument comes back as a
        /// COMException naming InvalidCastException.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] rsHeader;
                this.channel.BuscarPathProgramaArreglo((object[]) pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out rsHeader);
                pDataOUT = rsHeader;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + this.sessionExpiredMessage);
            }
            catch (TimeoutException exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + this.sessionExpiredMessage);
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        /// <summary>
        /// The cast of pDataIN is also inside the try, so a wrong argument type comes back as a
        /// COMException.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                return this.channel.GenerarRMT((object[]) pDataIN);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + this.sessionExpiredMessage);
            }
            catch (TimeoutException exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + this.sessionExpiredMessage);
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                this.channel.AsignaEmpresa((object[]) pDataIN);
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + this.sessionExpiredMessage);
            }
            catch (TimeoutException exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + this.sessionExpiredMessage);
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        /// <summary>
        /// Retries once after a lost connection or a timeout, as AS_ApplyUpdates does. The retry
        /// repeats the cast of pDataIN and overwrites both out values.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] rsHeader;
                int result = this.channel.EjecutarSQL((object[]) pDataIN, out rsHeader, out pStError);
                pDataOUT = rsHeader;
                return result;
            }
            catch (FaultException exception)
            {
                throw new COMException(exception.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                object[] rsHeader;
                int result = this.channel.EjecutarSQL((object[]) pDataIN, out rsHeader, out pStError);
                pDataOUT = rsHeader;
                return result;
            }
            catch (TimeoutException)
            {
                this.InicializaServer();
                object[] rsHeader;
                int result = this.channel.EjecutarSQL((object[]) pDataIN, out rsHeader, out pStError);
                pDataOUT = rsHeader;
                return result;
            }
            catch (Exception exception)
            {
                throw new COMException(exception.GetType().FullName + "  " + exception.Message);
            }
        }

        /// <summary>
        /// Rebuilds the channel from the saved arguments and replays the saved login. It is called
        /// only from catch clauses, so any exception it throws, including the COMException for a
        /// login that returns 1, leaves the calling method directly. A login that fails on the
        /// connection returns 0 without throwing, so the retry still goes ahead.
        /// </summary>
        private void InicializaServer()
        {
            this.Set_Appserver(this.g_valueA, this.g_valueB);
            if (this.ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) == 1)
            {
                throw new COMException(this.g_Txterror);
            }
        }

        /// <summary>
        /// A faulted channel is aborted because Close on a faulted WCF channel throws. When
        /// Set_Appserver has never run, the channel is null and nothing needs releasing.
        /// </summary>
        public void Dispose()
        {
            if (this.channel != null)
            {
                if (((IClientChannel) this.channel).State == CommunicationState.Faulted)
                {
                    ((IClientChannel) this.channel).Abort();
                }
                else
                {
                    ((IClientChannel) this.channel).Close();
                }
            }
        }
    }

    /// <summary>
    /// Lists only the service's own operations. The AS_ methods reach COM through Midas.IAppServer
    /// and the AutoDual class interface.
    /// </summary>
    [ComVisible(true), Guid("3A83466E-76D4-46D4-9305-F76F0ACF88E7")]
    public interface IAppServerProxy
    {
        void Set_Appserver(string valueA, string valueB);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
