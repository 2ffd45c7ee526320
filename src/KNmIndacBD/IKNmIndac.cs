/*
 * Declares the COM-visible contract, under a fixed interface GUID, for the login, generic request,
 * server date, SQL and processing calls that KNmIndac relays to the remote service. Set_Appserver
 * must run first, because in KNmIndac it creates the channel that every other member uses.
 */
using System.Runtime.InteropServices;
namespace KNmIndacBD
{
    [ComVisible(true),Guid("D4D0C90E-B3EE-428B-A2CD-B5EFC5A4A5AB")]
    public interface IKNmIndac
    {
        void Set_Appserver(string host, string port);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int Procesar(object pDataIn, out object pDataOut, out string pStError);
        int progreso(object pDataIn, out object pDataOut, out string pStError);
       
    }
}
