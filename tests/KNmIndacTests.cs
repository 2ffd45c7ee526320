using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using Xunit;

namespace KNmIndacBD.Tests
{
    /// <summary>
    /// Each test hosts the stand-in service on 127.0.0.1, on a port of its own, and drives it as a
    /// COM client would, through KNmIndac.
    /// </summary>
    public class KNmIndacTests : IDisposable
    {
        private const string Host = "127.0.0.1";
        /// <summary>
        /// The field initializer runs before the constructor, so the port is chosen before the host
        /// is opened on it.
        /// </summary>
        private readonly string port = FreePort();
        private ServiceHost host;
        private readonly KNmIndac server = new KNmIndac();
        private object dataOut;
        private string error;
        private object ownerData;

        public KNmIndacTests()
        {
            host = AppServer.Program.Host(Host, port);
            server.Set_Appserver(Host, port);
        }

        public void Dispose()
        {
            // Abort ends the host without waiting for open sessions to close.
            host.Abort();
        }

        private static string FreePort()
        {
            // Binding port 0 makes the system choose an unused loopback port, read back from
            // LocalEndpoint; the listener is stopped at once so ServiceHost can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port.ToString();
        }

        private int Login(string user)
        {
            return server.ProgramLogin(new object[] { user }, out dataOut, out error);
        }

        /// <summary>Drops every session: the host is aborted and opened again on the same port.</summary>
        private void LoseConnection()
        {
            // Reopening on the same port means later calls reach a live server that holds no login
            // for the old session, so a test sees a lost session rather than an unreachable host.
            host.Abort();
            host = AppServer.Program.Host(Host, port);
        }

        [Fact]
        public void LoginReturnsTheServersCodeAndData()
        {
            Assert.Equal(0, Login("ana"));
            Assert.Equal(new object[] { "ana" }, (object[])dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void RefusedLoginReturnsOneWithTheServersText()
        {
            Assert.Equal(1, Login(""));
            Assert.Contains("refused", error);
        }

        [Fact]
        public void LoginAndProcesarReturnZeroWithTheTextWhenTheHostHasStopped()
        {
            // Under Mono only the first call on a lost channel sees the loss as it happens, so each
            // call goes through a bridge of its own.
            var other = new KNmIndac();
            other.Set_Appserver(Host, port);
            Login("ana");
            other.ProgramLogin(new object[] { "ana" }, out dataOut, out error);
            // Unlike LoseConnection, the host stays down, so both calls meet an unreachable
            // server; they return 0 and put the failure text in error instead of throwing.
            host.Abort();
            Assert.Equal(0, Login("ana"));
            Assert.NotEmpty(error);
            Assert.Equal(0, other.Procesar(new object[] { 1 }, out dataOut, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void SetAppserverAgainReplacesTheChannel()
        {
            Login("ana");
            server.Set_Appserver(Host, port);
            var fault = Assert.Throws<COMException>(() => server.GenerarRMT(new object[] { 1 }));
            Assert.Contains("No session is open", fault.Message);
        }

        [Fact]
        public void BusinessCallsReachTheServer()
        {
            Login("ana");
            Assert.Equal(2, server.Generic(new object[] { "a", 1 }, out dataOut));
            Assert.Equal(new object[] { "a", 1 }, (object[])dataOut);
            Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            server.ActualizarSalidas("NM001");
            server.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "p=1", "A", "ana", out dataOut);
            Assert.Equal(new object[] { "NM001 p=1", "NM002 p=1" }, (object[])dataOut);
            Assert.Equal(3, server.GenerarRMT(new object[] { 1, 2, 3 }));
            server.AsignaEmpresa(new object[] { "E1" });
            Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            // This reply carries the user from the login and the company from AsignaEmpresa, so it
            // proves both calls ran in the same session.
            Assert.Equal(new object[] { "SELECT 1", "ana", "E1" }, (object[])dataOut);
            Assert.Equal(2, server.Procesar(new object[] { "x", "y" }, out dataOut, out error));
            Assert.Equal(new object[] { "x", "y" }, (object[])dataOut);
            // progreso returns the count of Procesar calls in this session: the one above gives 1,
            // both as the result and in dataOut.
            Assert.Equal(1, server.progreso(new object[] { "" }, out dataOut, out error));
            Assert.Equal(new object[] { 1 }, (object[])dataOut);
        }

        [Fact]
        public void ProviderCallsReachTheServer()
        {
            Login("ana");
            int count;
            object parameters = new object[] { 1, 2 };
            // The two-element parameter array gives a length of 2 in the packet, and count echoes
            // the requested 10.
            var packet = server.AS_GetRecords("dspData", 10, out count, 0, "SELECT 1", ref parameters, ref ownerData);
            Assert.Equal("dspData|SELECT 1|2", Encoding.UTF8.GetString((byte[])packet));
            Assert.Equal(10, count);
            Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("dspData", new byte[] { 1 }, -1, out count, ref ownerData));
            Assert.Equal(0, count);
            Assert.Equal(2, server.AS_DataRequest("dspData", new object[] { 1, 2 }));
            Assert.Equal("dspData", server.AS_GetProviderNames());
            Assert.Equal("dspData", Encoding.UTF8.GetString((byte[])server.AS_GetParams("dspData", ref ownerData)));
            Assert.Equal("dspData|7", Encoding.UTF8.GetString((byte[])server.AS_RowRequest("dspData", 7, 0, ref ownerData)));
            server.AS_Execute("dspData", "DELETE FROM T", ref parameters, ref ownerData);
        }

        [Fact]
        public void NullAndDBNullAreConvertedBeforeTheyTravel()
        {
            Login("ana");
            // DBNull as input reaches the server as a one-element array holding "", so the count
            // is 1 and dataOut is that array.
            Assert.Equal(1, server.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, (object[])dataOut);
            Assert.Equal(1, server.AS_DataRequest("dspData", DBNull.Value));
            int count;
            object parameters = DBNull.Value;
            // A null command text leaves the packet's middle field empty; DBNull parameters arrive
            // as one element, giving 1, and read back as "" after the call.
            var packet = server.AS_GetRecords("dspData", 1, out count, 0, null, ref parameters, ref ownerData);
            Assert.Equal("dspData||1", Encoding.UTF8.GetString((byte[])packet));
            Assert.Equal("", parameters);
        }

        [Fact]
        public void ServerFaultReachesTheCallerAsCOMExceptionWithItsText()
        {
            Login("ana");
            var fault = Assert.Throws<COMException>(() => server.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Equal("Empty SQL text", fault.Message);
        }

        [Fact]
        public void AS_ApplyUpdatesAndEjecutarSQLAreNotSentAgainAfterATimeout()
        {
            // The timed-out call may have reached the server. Under Mono a lost session shows as a
            // timeout on the first call on the channel only, so each call has a bridge of its own.
            var other = new KNmIndac();
            other.Set_Appserver(Host, port);
            Login("ana");
            other.ProgramLogin(new object[] { "ana" }, out dataOut, out error);
            LoseConnection();
            int count;
            // Both calls fail with a message naming TimeoutException, rather than being repeated
            // after a new login.
            var lost = Assert.Throws<COMException>(() => server.AS_ApplyUpdates("dspData", new byte[] { 1 }, -1, out count, ref ownerData));
            Assert.Contains("TimeoutException", lost.Message);
            lost = Assert.Throws<COMException>(() => other.EjecutarSQL(new object[] { "UPDATE T SET A = 1" }, out dataOut, out error));
            Assert.Contains("TimeoutException", lost.Message);
        }

        [Fact]
        public void AS_GetRecordsLogsInAgainAfterALostConnection()
        {
            Login("ana");
            LoseConnection();
            int count;
            object parameters = "x";
            var packet = server.AS_GetRecords("dspData", 1, out count, 0, "SELECT 1", ref parameters, ref ownerData);
            Assert.Equal("dspData|SELECT 1|1", Encoding.UTF8.GetString((byte[])packet));
        }

        [Fact]
        public void AS_ExecuteThrowsAfterALostConnection()
        {
            Login("ana");
            LoseConnection();
            object parameters = "";
            // Unlike AS_GetRecords, AS_Execute is not repeated after the loss and surfaces a
            // COMException.
            Assert.Throws<COMException>(() => server.AS_Execute("dspData", "DELETE FROM T", ref parameters, ref ownerData));
        }

        [Fact]
        public void GenericThrowsTheInactivityMessageAfterALostConnection()
        {
            Login("ana");
            LoseConnection();
            var lost = Assert.Throws<COMException>(() => server.Generic(new object[] { 1 }, out dataOut));
            // After the loss, Generic fails with a COMException that carries this fixed message.
            Assert.Contains("El tiempo de inactividad ha sido superado", lost.Message);
        }

        [Fact]
        public void CallsAfterDisposeThrowCOMException()
        {
            Login("ana");
            server.Dispose();
            Assert.Throws<COMException>(() => server.BuscarFechaServidor());
        }
    }
}
