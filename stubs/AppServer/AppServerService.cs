// Stand-in for the app server, which can't be had here: it serves the contract per session and
// answers each call from its input and the session's state. The real server's business and SQL
// are not rebuilt.
namespace AppServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using AppServerGateway.ServiceReference;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppServerService : IAppServerService
    {
        private string user;
        private string company = "";
        private readonly List<string> programs = new List<string>();
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();
        private readonly Dictionary<string, object[]> parameters = new Dictionary<string, object[]>();

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pDataOUT = null;
                pStError = "Usuario no informado";
                return 1;
            }
            this.user = (string) pDataIN[0];
            pDataOUT = new object[] { this.user, OperationContext.Current.SessionId }.Concat(pDataIN.Skip(1)).ToArray();
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            this.RequireLogin();
            pDataOUT = new object[] { this.user }.Concat(pDataIN).ToArray();
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            this.RequireLogin();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            this.RequireLogin();
            this.programs.Add(pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            this.RequireLogin();
            pDataOUT = pArrPrograma.Select(p => (object) (this.company + "\\" + pStTipUsua + "\\" + pStCodUsua + "\\" + p + ".exe " + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            this.RequireLogin();
            return this.programs.Count + pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            this.RequireLogin();
            this.company = (string) pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            this.RequireLogin();
            string sql = pDataIN.Length > 0 ? pDataIN[0] as string : null;
            if (string.IsNullOrEmpty(sql))
            {
                pDataOUT = null;
                pStError = "Sentencia vacia";
                return 1;
            }
            pDataOUT = new object[] { this.company, sql };
            pStError = "";
            return 0;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            this.RequireLogin();
            OwnerData = ProviderName + ":" + CommandText;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            this.RequireLogin();
            this.data[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            this.RequireLogin();
            this.parameters[ProviderName] = Params;
            object packet;
            if (!this.data.TryGetValue(ProviderName, out packet))
            {
                packet = ProviderName + ":" + CommandText + "(" + string.Join(",", Params) + ")";
            }
            RecsOut = 1;
            return packet;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            this.RequireLogin();
            return ProviderName + ":" + string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            this.RequireLogin();
            return string.Join(",", this.data.Keys.Union(this.parameters.Keys));
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            this.RequireLogin();
            object[] values;
            return this.parameters.TryGetValue(ProviderName, out values) ? string.Join(",", values) : "";
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            this.RequireLogin();
            return ProviderName + ":" + RequestType + ":" + Row;
        }

        private void RequireLogin()
        {
            if (this.user == null)
            {
                throw new FaultException("Sesion sin ingreso: ejecute ProgramLogin");
            }
        }
    }
}
