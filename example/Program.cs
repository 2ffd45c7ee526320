// Example client: does a COM client's part with KNmIndac. Usage: Example.exe HOST PORT USER
using System;
using System.Text;
using KNmIndacBD;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new KNmIndac();
            server.Set_Appserver(args[0], args[1]);
            object dataOut;
            string error;
            int code = server.ProgramLogin(new object[] { args[2] }, out dataOut, out error);
            // Login counts as failed on a nonzero code or on any error text, and the bridge is
            // disposed before the early return.
            if (code != 0 || error != "")
            {
                Console.WriteLine("Login failed (" + code + "): " + error);
                server.Dispose();
                return;
            }
            Console.WriteLine("Logged in: " + string.Join(", ", (object[])dataOut));
            Console.WriteLine("Server date: " + server.BuscarFechaServidor());

            int records;
            // Passing DBNull.Value is accepted: the tests show KNmIndac converts it before it
            // travels and hands the ref value back as an empty string.
            object parameters = DBNull.Value, ownerData = null;
            var packet = (byte[])server.AS_GetRecords("dspData", -1, out records, 0, "SELECT * FROM EMPLEADOS", ref parameters, ref ownerData);
            Console.WriteLine("Records: " + Encoding.UTF8.GetString(packet));

            // Code and error are ignored here, and a server fault or timeout arrives as a
            // COMException, which nothing catches.
            server.EjecutarSQL(new object[] { "UPDATE EMPLEADOS SET ACTIVO = 1" }, out dataOut, out error);
            Console.WriteLine("SQL result: " + string.Join(", ", (object[])dataOut));
            server.Dispose();
        }
    }
}
