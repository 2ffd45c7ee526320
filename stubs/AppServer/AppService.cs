// Plain stand-in for the application server's service: one instance a session, each reply made
// from the call's input and the session's state. It has no database and runs no SQL.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Text;
using KNmIndacBD.ServiceReference;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppService : IKNmIndacWCF
    {
        public const string ServedProvider = "dspData";

        private string user;
        private object company;
        private readonly List<string> exits = new List<string>();
        private int processes;
        private string executed;

        private void RequireLogin()
        {
            if (user == null)
                throw new FaultException("No session is open: log in first");
        }

        private static void Require(string value, string name)
        {
            if (string.IsNullOrEmpty(value))
                throw new FaultException("Empty " + name);
        }

        private static byte[] Packet(params object[] items)
        {
            return Encoding.UTF8.GetBytes(string.Join("|", items));
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string name = pDataIN != null && pDataIN.Length > 0 ? pDataIN[0] as string : null;
            pDataOUT = new object[0];
            if (string.IsNullOrEmpty(name))
            {
                pStError = "Login refused: no user given";
                return 1;
            }
            user = name;
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            RequireLogin();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            RequireLogin();
            company = pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            RequireLogin();
            string sql = pDataIN[0] as string;
            Require(sql, "SQL text");
            pDataOUT = new object[] { sql, user, company };
            pStError = "";
            return 0;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            RequireLogin();
            Require(pStCodProg, "program code");
            exits.Add(pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            RequireLogin();
            pDataOUT = Array.ConvertAll(pArrPrograma, program => (object)(program + " " + pStParams));
        }

        public int GenerarRMT(object[] pDataIN)
        {
            RequireLogin();
            return pDataIN.Length;
        }

        public int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            RequireLogin();
            processes++;
            pDataOut = pDataIn;
            pStError = "";
            return pDataIn.Length;
        }

        public int progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            RequireLogin();
            pDataOut = new object[] { processes };
            pStError = "";
            return processes;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            RequireLogin();
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            RequireLogin();
            RecsOut = Count;
            return Packet(ProviderName, CommandText, Params.Length);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            RequireLogin();
            return Data.Length;
        }

        public object AS_GetProviderNames()
        {
            RequireLogin();
            return ServedProvider;
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            RequireLogin();
            return Packet(ProviderName);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            RequireLogin();
            return Packet(ProviderName, Row);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            RequireLogin();
            Require(CommandText, "command text");
            executed = CommandText;
        }
    }
}
