namespace AppServerGateway.Tests
{
    using System;
    using Xunit;

    public class SessionTests : ServerTest
    {
        [Fact]
        public void ProgramLoginAnswersTheHeaderOrTheErrorText()
        {
            object dataOut;
            string error;
            // An empty user name gets code 1 and the error text. On success the reply is user,
            // session id, then the remaining inputs, so clave sits at index 2.
            Assert.Equal(1, this.proxy.ProgramLogin(new object[] { "" }, out dataOut, out error));
            Assert.Equal("Usuario no informado", error);
            Assert.Equal(0, this.proxy.ProgramLogin(new object[] { "usuario", "clave" }, out dataOut, out error));
            Assert.Equal("usuario", ((object[]) dataOut)[0]);
            Assert.Equal("clave", ((object[]) dataOut)[2]);
        }

        [Fact]
        public void GenericSendsTheArrayOrAnEmptyStringForDBNull()
        {
            this.Login();
            object dataOut;
            // Generic returns the number of items sent and echoes them after the logged-in user.
            Assert.Equal(2, this.proxy.Generic(new object[] { "a", "b" }, out dataOut));
            Assert.Equal(new object[] { "usuario", "a", "b" }, (object[]) dataOut);
            // DBNull goes out as a one-item array holding an empty string, hence 1 and [usuario,
            // ""].
            Assert.Equal(1, this.proxy.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "usuario", "" }, (object[]) dataOut);
        }

        [Fact]
        public void BuscarFechaServidorAnswersTheServersDate()
        {
            this.Login();
            Assert.InRange(this.proxy.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidasIsCountedByGenerarRMT()
        {
            this.Login();
            // GenerarRMT adds the recorded programs to the input's length: 0 + 1 before
            // ActualizarSalidas, 1 + 1 after.
            Assert.Equal(1, this.proxy.GenerarRMT(new object[] { "x" }));
            this.proxy.ActualizarSalidas("NM001");
            Assert.Equal(2, this.proxy.GenerarRMT(new object[] { "x" }));
        }

        [Fact]
        public void AsignaEmpresaReachesBuscarPathProgramaArregloAndEjecutarSQL()
        {
            this.Login();
            this.proxy.AsignaEmpresa(new object[] { "EMP" });
            object dataOut;
            string error;
            this.proxy.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "/p", "A", "usuario", out dataOut);
            Assert.Equal(new object[] { "EMP\\A\\usuario\\NM001.exe /p", "EMP\\A\\usuario\\NM002.exe /p" }, (object[]) dataOut);
            Assert.Equal(0, this.proxy.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "EMP", "select 1" }, (object[]) dataOut);
            Assert.Equal("", error);
        }
    }
}
