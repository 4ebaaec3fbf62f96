/*
 * Checks how the proxy reports failures. A server fault reaches the caller as a COMException
 * carrying the fault text. After the server restarts, EjecutarSQL logs in again and runs, while
 * Generic fails with a message ending in the asserted text. A call on a disposed proxy gives a
 * COMException whose message starts with the ObjectDisposedException type name.
 */
namespace AppServerGateway.Tests
{
    using System;
    using System.Runtime.InteropServices;
    using Xunit;

    public class FailureTests : ServerTest
    {
        [Fact]
        public void CallBeforeLoginReachesTheCallerWithTheFaultText()
        {
            COMException error = Assert.Throws<COMException>(() => this.proxy.BuscarFechaServidor());
            Assert.Equal("Sesion sin ingreso: ejecute ProgramLogin", error.Message);
        }

        [Fact]
        public void AfterARestartEjecutarSQLLogsInAgainAndRuns()
        {
            this.Login();
            this.proxy.AsignaEmpresa(new object[] { "EMP" });
            // Closing the host and reopening it on the same address ends the session the proxy's
            // channel belonged to.
            this.host.Close();
            this.StartServer();
            object dataOut;
            string error;
            Assert.Equal(0, this.proxy.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            // The company belonged to the old session.
            Assert.Equal(new object[] { "", "select 1" }, (object[]) dataOut);
        }

        [Fact]
        public void AfterARestartGenericReportsTheSessionMessage()
        {
            this.Login();
            this.host.Close();
            this.StartServer();
            object dataOut;
            COMException error = Assert.Throws<COMException>(() => this.proxy.Generic(new object[] { "a" }, out dataOut));
            Assert.EndsWith("ingrese nuevamente", error.Message);
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            this.Login();
            this.proxy.Dispose();
            object dataOut;
            COMException error = Assert.Throws<COMException>(() => this.proxy.Generic(new object[] { "a" }, out dataOut));
            // The COMException message starts with the exception's type name, so the assert checks
            // only that prefix.
            Assert.StartsWith(typeof(ObjectDisposedException).FullName, error.Message);
        }
    }
}
